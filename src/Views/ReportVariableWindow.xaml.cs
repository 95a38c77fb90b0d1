/*
 * Report variable window that only loads its markup through InitializeComponent.
 */
using System.Windows;

namespace Report.Views
{
    public partial class ReportVariableWindow : Window
    {
        public ReportVariableWindow()
        {
            this.InitializeComponent();
        }
    }
}
