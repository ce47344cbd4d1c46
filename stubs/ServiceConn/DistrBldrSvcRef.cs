// Stand-in for the District Builder data service reference: a proxy-shaped client answering in-process from Regions.csv.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PelvoZa.ServiceConn.DistrBldrSvcRef
{
	public class LatLonDTO
	{
		public double latitude;
		public double longitude;
	}

	public class BoundingBoxDTO
	{
		public LatLonDTO northWest;
		public LatLonDTO southEast;
	}

	public class RegionDTO
	{
		public int layerID;
		public string layerName;
		public int regionID;
		public string name;
		public int population;
		public int districtID;
		public BoundingBoxDTO boundingBox;
	}

	public class RegionDataDTO
	{
		public string name { get; set; }
		public string value { get; set; }
	}

	public class ServiceCompletedEventArgs<T> : AsyncCompletedEventArgs
	{
		private readonly T result;
		public ServiceCompletedEventArgs(T result, Exception error, object userState = null) : base(error, false, userState) { this.result = result; }
		public T Result
		{
			get { RaiseExceptionIfNecessary(); return result; }
		}
	}

	public class DistrBldrSvcClient
	{
		private static readonly RegionDTO[] regions = ReadRegions();

		public event EventHandler<ServiceCompletedEventArgs<ObservableCollection<RegionDTO>>> GetPlanRegionsCompleted;
		public event EventHandler<ServiceCompletedEventArgs<ObservableCollection<RegionDataDTO>>> GetRegionDataCompleted;

		// only the endpoint configured for the application is known, as in its ServiceReferences.ClientConfig
		public DistrBldrSvcClient(string endpointConfigurationName)
		{
			if (endpointConfigurationName != "BasicHttpBindingRelativeBinding")
			{
				throw new InvalidOperationException("Could not find endpoint element with name '" + endpointConfigurationName + "'.");
			}
		}

		public void GetPlanRegionsAsync()
		{
			// Completed is raised before the call returns, here and in GetRegionDataAsync; a
			// generated proxy returns first and raises it once the service replies.
			GetPlanRegionsCompleted?.Invoke(this, new ServiceCompletedEventArgs<ObservableCollection<RegionDTO>>(new ObservableCollection<RegionDTO>(regions), null));
		}

		public void GetRegionDataAsync(int layerID, int regionID)
		{
			RegionDTO region = regions.FirstOrDefault(r => r.layerID == layerID && r.regionID == regionID);
			var rows = region == null ? null : new ObservableCollection<RegionDataDTO>
			{
				new RegionDataDTO { name = "Name", value = region.name },
				new RegionDataDTO { name = "Population", value = region.population.ToString() },
				new RegionDataDTO { name = "District", value = region.districtID.ToString() }
			};
			Exception error = region == null ? new InvalidOperationException("Region " + regionID + " of layer " + layerID + " is unknown.") : null;
			GetRegionDataCompleted?.Invoke(this, new ServiceCompletedEventArgs<ObservableCollection<RegionDataDTO>>(rows, error));
		}

		private static RegionDTO[] ReadRegions()
		{
			return DataFile.Read("Regions.csv").Select(f => new RegionDTO
			{
				layerID = int.Parse(f[0]),
				layerName = f[1],
				regionID = int.Parse(f[2]),
				name = f[3],
				population = int.Parse(f[4]),
				districtID = int.Parse(f[5]),
				boundingBox = new BoundingBoxDTO
				{
					northWest = new LatLonDTO { latitude = DataFile.Number(f[6]), longitude = DataFile.Number(f[7]) },
					southEast = new LatLonDTO { latitude = DataFile.Number(f[8]), longitude = DataFile.Number(f[9]) }
				}
			}).ToArray();
		}
	}

	// Reads the comma-separated data files embedded beside the service stand-ins.
	internal static class DataFile
	{
		// the rows' fields, header line left out
		public static string[][] Read(string name)
		{
			using (var reader = new StreamReader(typeof(DataFile).Assembly.GetManifestResourceStream(name)))
			{
				return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(line => line.Split(',')).ToArray();
			}
		}

		public static double Number(string text)
		{
			return double.Parse(text, CultureInfo.InvariantCulture);
		}
	}
}
