/*
 * Address search box that sends its text to the root page's geocoder when the Find button is
 * clicked or Enter is pressed. It also has a clear button and selects all text on focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xFind : UserControl
	{
		public xFind()
		{
			InitializeComponent();
		}

		private void btn_AddressFind_Click(object sender, RoutedEventArgs e)
		{
			((MainPage)Application.Current.RootVisual).GeocodeAddress(txtBx_Address.Text);
		}

		private void btn_ComboClear_Click(object sender, RoutedEventArgs e)
		{
			txtBx_Address.Text = "";
		}

		private void txtBx_Address_GotFocus(object sender, RoutedEventArgs e)
		{
			txtBx_Address.SelectAll();
		}

		private void txtBx_Address_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				btn_AddressFind_Click(btn_AddressFind, new RoutedEventArgs());
			}
			else
			{
				// Other keys are marked handled so they stop bubbling to parent elements.
				e.Handled = true;
			}
		}
	}
}
