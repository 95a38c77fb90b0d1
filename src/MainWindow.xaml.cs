/*
 * Main window whose Organization button opens ReportPermissionWindow as a modal dialog owned by
 * this window, which blocks until the dialog closes.
 */
using Report.Views;
using System.Windows;

namespace Report
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }

        private void Organization_Click(object sender, RoutedEventArgs e)
        {
            new ReportPermissionWindow() { Owner = this }.ShowDialog();
        }
    }
}
