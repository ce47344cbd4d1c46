// The map layer on which geocoded addresses are pinned.
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.Geocode
{
	public class MapGeocodeLayer : MapLayer
	{
		public MapGeocodeLayer(Map map)
		{
			map.Children.Add(this);
		}

		public void AddPin(Location location)
		{
			Children.Add(new Pushpin { Location = location });
		}
	}
}
