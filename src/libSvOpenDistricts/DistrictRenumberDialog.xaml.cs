// The dialog in which the user renumbers the plan's districts.
using System.Windows.Controls;

namespace PelvoZa.libSvOpenDistricts
{
	public partial class DistrictRenumberDialog : ChildWindow
	{
		public DistrictRenumberDialog()
		{
			// Builds the renumber dialog from its XAML markup.
			InitializeComponent();
		}
	}
}
