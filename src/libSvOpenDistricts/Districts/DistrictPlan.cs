// The district plan: its districts with population and deviation from the ideal, the active and the current district.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PelvoZa.ServiceConn.DistrBldrSvcRef;

namespace PelvoZa.libSvOpenDistricts.Districts
{
	public class District
	{
		public int districtID { get; set; }
		public int population { get; set; }
		public double deviation { get; set; }
		public BoundingBoxDTO boundingBox;
	}

	// A piece of a district's shape.
	public class DistrictSubShapeMetadata
	{
		public BoundingBoxDTO boundingBox;
	}

	// The district colours in use, by palette name; the controls' bindings are not in this front end.
	public class DistrictColors
	{
		public static DistrictColors districtColorsInstance;

		public DistrictColors(string paletteName)
		{
			districtColorsInstance = this;
		}
	}

	public class DistrictPlan
	{
		private List<RegionDTO> regions = new List<RegionDTO>();

		public ObservableCollection<District> districts { get; } = new ObservableCollection<District>();
		// display options of the district fill and labels: the controls' bindings are not in this front end
		public object districtFill { get; } = new object();
		public object districtLabel { get; } = new object();
		public string currentDistrict { get; set; }
		public BoundingBoxDTO selectedDistrictBoundingBox { get; private set; }

		// the ideal population of a district is the plan's total over the number of districts
		public void Load(IEnumerable<RegionDTO> planRegions)
		{
			regions = planRegions.ToList();
			var districtRegions = regions.Where(r => r.districtID > 0).GroupBy(r => r.districtID).OrderBy(g => g.Key).ToList();
			double idealPopulation = (double)regions.Sum(r => r.population) / districtRegions.Count;
			foreach (var members in districtRegions)
			{
				int population = members.Sum(r => r.population);
				districts.Add(new District
				{
					districtID = members.Key,
					population = population,
					deviation = population - idealPopulation,
					boundingBox = new BoundingBoxDTO
					{
						northWest = new LatLonDTO { latitude = members.Max(r => r.boundingBox.northWest.latitude), longitude = members.Min(r => r.boundingBox.northWest.longitude) },
						southEast = new LatLonDTO { latitude = members.Min(r => r.boundingBox.southEast.latitude), longitude = members.Max(r => r.boundingBox.southEast.longitude) }
					}
				});
			}
		}

		public void SetActiveDistrict(int districtID)
		{
			selectedDistrictBoundingBox = districts.FirstOrDefault(d => d.districtID == districtID)?.boundingBox;
		}

		public string GetDistrictFromRegionID(int layerID, int regionID)
		{
			RegionDTO region = regions.FirstOrDefault(r => r.layerID == layerID && r.regionID == regionID);
			return region != null && region.districtID > 0 ? region.districtID.ToString() : "Unassigned";
		}
	}
}
