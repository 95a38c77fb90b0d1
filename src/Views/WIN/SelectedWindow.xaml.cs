/*
 * Selection window that only loads its markup through InitializeComponent.
 */
using System.Windows;

namespace Report.Views.WIN
{
    public partial class SelectedWindow : Window
    {
        public SelectedWindow()
        {
            this.InitializeComponent();
        }
    }
}
