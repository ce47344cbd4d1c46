/*
 * Save-as user control that pushes the file-name text box into its binding source on every key
 * release, rather than waiting until focus leaves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xFileSaveAs : UserControl
	{
		public xFileSaveAs()
		{
			InitializeComponent();
		}

		private void txtBx_districtPlanFileName_KeyUp(object sender, KeyEventArgs e)
		{
			BindingExpression binding = this.txtBx_districtPlanFileName.GetBindingExpression(TextBox.TextProperty);
			binding.UpdateSource();
		}

	}
}
