// The dialog that prints the district plan.
using System.Windows.Controls;

namespace PelvoZa.SilverlightOpenDistricts
{
	public partial class xFilePrint : ChildWindow
	{
		public xFilePrint()
		{
			// Builds the print dialog from its XAML markup.
			InitializeComponent();
		}
	}
}
