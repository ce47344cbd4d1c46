// Stand-in for the Bing Maps Silverlight control: the map's view, layers and events on a fixed 800x600 viewport; no tiles are fetched.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Maps.MapControl.Core;

namespace Microsoft.Maps.MapControl.Core
{
	public class MapMode { }
	public class MercatorMode : MapMode { }
}

namespace Microsoft.Maps.MapControl
{
	public class RoadMode : MapMode { }

	public class Location
	{
		public Location() { }
		public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "{0:0.#####},{1:0.#####}", Latitude, Longitude); }
	}

	public class LocationRect
	{
		public LocationRect(Location northwest, Location southeast) { Northwest = northwest; Southeast = southeast; }
		public Location Northwest { get; private set; }
		public Location Southeast { get; private set; }
	}

	public class Credentials
	{
		public string ApplicationId { get; set; }
		public string Token { get; set; }
	}

	// Made from the key written in XAML; the key is handed on, never checked.
	public class CredentialsProvider
	{
		private readonly string applicationId;
		public CredentialsProvider(string applicationId) { this.applicationId = applicationId; }
		public void GetCredentials(Action<Credentials> callback) { callback(new Credentials { ApplicationId = applicationId }); }
	}

	public class MapEventArgs : EventArgs { }
	public class MapMouseEventArgs : MapEventArgs
	{
		public MapMouseEventArgs(Point viewportPoint) { ViewportPoint = viewportPoint; }
		public Point ViewportPoint { get; private set; }
		public bool Handled { get; set; }
	}

	public class MapLayer : FrameworkElement
	{
		public MapLayer() { Children = new UIElementCollection(this); }
		public UIElementCollection Children { get; private set; }
	}

	public abstract class TileSource
	{
		protected TileSource(string uriFormat) { UriFormat = uriFormat; }
		public string UriFormat { get; set; }
		public abstract Uri GetUri(int x, int y, int zoomLevel);
	}

	public class MapTileLayer : FrameworkElement
	{
		public List<TileSource> TileSources { get; } = new List<TileSource>();
	}

	public class MapPolygon : FrameworkElement { }

	public class Pushpin : FrameworkElement
	{
		public Location Location { get; set; }
	}

	public class Map : Control
	{
		public Map()
		{
			Children = new UIElementCollection(this);
			// The viewport is fixed at 800 by 600 in this stub, so BoundingRectangle spans that
			// size; the real control takes its size from layout.
			Width = 800;
			Height = 600;
		}
		public event EventHandler<MapMouseEventArgs> MouseClick;
		public event EventHandler<MapMouseEventArgs> MouseDoubleClick;
		public event EventHandler<MapEventArgs> ViewChangeStart;
		public event EventHandler<MapEventArgs> ViewChangeEnd;
		public UIElementCollection Children { get; private set; }
		public MapMode Mode { get; set; } = new RoadMode();
		/// <summary>
		/// Center and ZoomLevel change only through SetView in this stub; the real control lets
		/// both be set directly.
		/// </summary>
		public Location Center { get; private set; } = new Location();
		public double ZoomLevel { get; private set; } = 1;
		public string Culture { get; set; } = "en-US";
		public CredentialsProvider CredentialsProvider { get; set; }
		public LocationRect BoundingRectangle
		{
			get { return new LocationRect(ViewportPointToLocation(new Point(0, 0)), ViewportPointToLocation(new Point(Width, Height))); }
		}

		public void SetView(Location center, double zoomLevel)
		{
			// Both view events fire at once, before SetView returns, and the view jumps; the real
			// control animates and raises ViewChangeEnd when the move ends.
			ViewChangeStart?.Invoke(this, new MapEventArgs());
			Center = center;
			ZoomLevel = zoomLevel;
			ViewChangeEnd?.Invoke(this, new MapEventArgs());
		}

		// Web Mercator: the world is 256 * 2^zoom pixels wide, the viewport centred on Center.
		public Location ViewportPointToLocation(Point viewportPoint)
		{
			double worldSize = 256 * Math.Pow(2, ZoomLevel);
			double sinLatitude = Math.Sin(Center.Latitude * Math.PI / 180);
			double x = (Center.Longitude + 180) / 360 * worldSize + viewportPoint.X - Width / 2;
			double y = (0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI)) * worldSize + viewportPoint.Y - Height / 2;
			return new Location(90 - 360 * Math.Atan(Math.Exp((y / worldSize - 0.5) * 2 * Math.PI)) / Math.PI, x / worldSize * 360 - 180);
		}
	}
}
