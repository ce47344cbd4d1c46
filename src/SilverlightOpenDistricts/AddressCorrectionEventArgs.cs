// The corrected location of an address, sent when the user confirms it.
using System;

namespace PelvoZa.SilverlightOpenDistricts
{
	public delegate void AddressCorrectionEventHandler(object sender, AddressCorrectionEventArgs e);

	/// <summary>
	/// Every field is readonly, so each handler sees the values set at construction.
	/// </summary>
	public class AddressCorrectionEventArgs : EventArgs
	{
		public AddressCorrectionEventArgs(int addressID, double latitude, double longitude, int layerID, int regionID)
		{
			this.addressID = addressID;
			this.latitude = latitude;
			this.longitude = longitude;
			this.layerID = layerID;
			this.regionID = regionID;
		}

		public readonly int addressID;
		public readonly double latitude;
		public readonly double longitude;
		/// <summary>
		/// layerID and regionID together pick a region, the pair that
		/// DistrictPlan.GetDistrictFromRegionID matches on.
		/// </summary>
		public readonly int layerID;
		public readonly int regionID;
	}
}
