// A small overview map that the main page keeps centred on its own map.
using System.Windows.Controls;
using Microsoft.Maps.MapControl;

namespace PelvoZa.libSvUIControls
{
	public class MiniMap : UserControl
	{
		private readonly Map map = new Map();

		public MiniMap()
		{
			Content = map;
		}

		public Location Center
		{
			get { return map.Center; }
			set { map.SetView(value, map.ZoomLevel); }
		}
	}
}
