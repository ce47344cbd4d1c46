// Map tiles from OpenStreetMap, addressed by zoom level, x and y.
using System;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapTileLayers
{
	public class OpenStreetMapsTileSource : TileSource
	{
		public OpenStreetMapsTileSource() : base("http://tile.openstreetmap.org/{2}/{0}/{1}.png")
		{
		}

		public override Uri GetUri(int x, int y, int zoomLevel)
		{
			return new Uri(string.Format(UriFormat, x, y, zoomLevel));
		}
	}
}
