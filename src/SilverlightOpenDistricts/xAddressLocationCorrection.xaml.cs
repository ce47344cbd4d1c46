using Microsoft.Maps.MapControl;
using System;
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

		private static AddressCorrectionEventHandler AddressCorrectionEvent;
		public static event AddressCorrectionEventHandler AddressCorrection
		{
			add
			{
				AddressCorrectionEventHandler _event = AddressCorrectionEvent;
				AddressCorrectionEventHandler savedEventHandler;
				do
				{
					savedEventHandler = _event;
					AddressCorrectionEventHandler newEventHandler = (AddressCorrectionEventHandler)Delegate.Combine(savedEventHandler, value);
					_event = System.Threading.Interlocked.CompareExchange(ref AddressCorrectionEvent, newEventHandler, savedEventHandler);
				}
				while (_event != savedEventHandler);
			}
			remove
			{
				AddressCorrectionEventHandler _event = AddressCorrectionEvent;
				AddressCorrectionEventHandler savedEventHandler;
				do
				{
					savedEventHandler = _event;
					AddressCorrectionEventHandler newEventHandler = (AddressCorrectionEventHandler)Delegate.Remove(savedEventHandler, value);
					_event = System.Threading.Interlocked.CompareExchange(ref AddressCorrectionEvent, newEventHandler, savedEventHandler);
				}
				while (_event != savedEventHandler);

			}
		}

		protected void SendAddressCorrection(object sender, AddressCorrectionEventArgs addressCorrectionArgs)
		{
			if (AddressCorrectionEvent != null)
			{
				AddressCorrectionEvent(sender, addressCorrectionArgs);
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
