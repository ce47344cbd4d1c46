/*
 * Child dialog for non-contiguous districts whose working handler is Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xDistrictNonContiguous : ChildWindow
	{
		public xDistrictNonContiguous()
		{
			InitializeComponent();
		}

		private void btn_SelectNonContiguousdistrict_Click(object sender, RoutedEventArgs e)
		{
			
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			// A false DialogResult tells whoever opened the child window that the user declined.
			this.DialogResult = false;
			this.Visibility = Visibility.Collapsed;
		}
	}
}
