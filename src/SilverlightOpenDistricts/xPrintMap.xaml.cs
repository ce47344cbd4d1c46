using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Maps.MapControl;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xPrintMap : UserControl
	{
		public xPrintMap()
		{
			InitializeComponent();
		}
	}
}
