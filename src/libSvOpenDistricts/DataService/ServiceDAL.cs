// Data access to the District Builder data service; region data is handed on to whoever listens.
using System;
using System.Collections.ObjectModel;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.DataService
{
	public class ServiceDAL
	{
		/// <summary>
		/// Static: one subscription hears replies to every ServiceDAL instance.
		/// </summary>
		public static event EventHandler<ServiceCompletedEventArgs<ObservableCollection<RegionDataDTO>>> RegionDataReceived;

		private readonly DistrBldrSvcClient client;

		public ServiceDAL(string bindingName)
		{
			client = new DistrBldrSvcClient(bindingName);
			// The lambda passes this ServiceDAL, not the client, as sender and hands on the event
			// args unchanged, error included.
			client.GetRegionDataCompleted += (sender, e) => RegionDataReceived?.Invoke(this, e);
		}

		/// <summary>
		/// No result is returned; the rows reach listeners through RegionDataReceived, wired in the
		/// constructor.
		/// </summary>
		public void GetRegionData(int layerID, int regionID)
		{
			client.GetRegionDataAsync(layerID, regionID);
		}

		public void GetPlanRegions(EventHandler<ServiceCompletedEventArgs<ObservableCollection<RegionDTO>>> completed)
		{
			client.GetPlanRegionsCompleted += completed;
			client.GetPlanRegionsAsync();
		}
	}
}
