/*
 * Canvas panel that holds an address ID, layer, region and map location, and on OK hides itself
 * and raises a static event carrying those values; Cancel only hides it. Callers must set the
 * public fields before the user confirms, because OK reads them at click time.
 */
using Microsoft.Maps.MapControl;
using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xAddressLocationCorrection : Canvas
	{
		#region "Variables"
		public Location location = new Location();
		public int addressID;
		public int layerID;
		public int regionID;
		#endregion "Variables"
		public xAddressLocationCorrection()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Static, so every subscriber hears corrections from any instance of this panel.
		/// </summary>
		public static event AddressCorrectionEventHandler AddressCorrection;

		protected void SendAddressCorrection(object sender, AddressCorrectionEventArgs addressCorrectionArgs)
		{
			if (AddressCorrection != null)
			{
				AddressCorrection(sender, addressCorrectionArgs);
			}
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			this.Visibility = Visibility.Collapsed;
			AddressCorrectionEventArgs addressCorrectionArgs = new AddressCorrectionEventArgs(addressID, location.Latitude,
				location.Longitude, layerID, regionID);
			SendAddressCorrection(this, addressCorrectionArgs);
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Visibility = Visibility.Collapsed;
		}
	}
}
