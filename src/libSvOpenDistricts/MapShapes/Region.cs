// A region's shape on a map layer; mouse events on any region reach the page through Region's static events.
using System;
using System.Windows.Input;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvOpenDistricts.MapShapes
{
	public delegate void RegionMouseEnterEventHandler(object sender, EventArgs e);
	public delegate void RegionMouseLeaveEventHander(object sender, EventArgs e);
	public delegate void RegionMouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e);

	/// <summary>
	/// Its name and id never change after construction; Region builds its element name from the
	/// name.
	/// </summary>
	public class RegionLayer : MapLayer
	{
		public RegionLayer(string layerName, int layerID)
		{
			this.layerName = layerName;
			this.layerID = layerID;
		}

		public string layerName { get; private set; }
		public int layerID { get; private set; }
	}

	public class Region : MapPolygon
	{
		public static event RegionMouseEnterEventHandler RegionMouseEnter;
		public static event RegionMouseLeaveEventHander RegionMouseLeave;
		public static event RegionMouseLeftButtonUpEventHandler RegionMouseLeftButtonUp;

		public Region(RegionLayer layer, int regionID)
		{
			this.layer = layer;
			this.regionID = regionID;
			// The element name joins layer name and region id, so region 7 on a layer named Tracts
			// is called Tracts7.
			Name = layer.layerName + regionID;
			// Each polygon's own mouse events are re-raised on the static events with the Region
			// as sender, so a page subscribes once for all regions and reads layer and regionID
			// from the sender.
			MouseEnter += (sender, e) => RegionMouseEnter?.Invoke(this, e);
			MouseLeave += (sender, e) => RegionMouseLeave?.Invoke(this, e);
			MouseLeftButtonUp += (sender, e) => RegionMouseLeftButtonUp?.Invoke(this, e);
		}

		public RegionLayer layer { get; private set; }
		public int regionID { get; private set; }
	}
}
