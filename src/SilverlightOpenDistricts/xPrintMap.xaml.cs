/*
 * Print-map user control whose code only loads its XAML layout.
 */
using System.Windows.Controls;
using System.Windows;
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
