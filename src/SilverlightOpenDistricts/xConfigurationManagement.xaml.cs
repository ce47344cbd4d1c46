/*
 * User control whose code only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xConfigurationManagement : UserControl
	{
		public xConfigurationManagement()
		{
			InitializeComponent();
		}
	}
}
