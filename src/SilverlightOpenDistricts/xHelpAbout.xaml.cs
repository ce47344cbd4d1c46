/*
 * About panel user control whose code only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;


namespace PelvoZa.SilverlightOpenDistricts
{
    public partial class xHelpAbout : UserControl
    {
        public xHelpAbout()
        {
            InitializeComponent();
        }
    }
}
