using Report.ViewModels.Report;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    /// <summary>
    /// 机构编辑. It opens on a new organization; picking one from the list loads it.
    /// </summary>
    public partial class ReportPermissionWindow : Window
    {
        public ReportPermissionWindow()
        {
            this.InitializeComponent();
            (this.DataContext as ReportPermissionViewModel).QueryCommand.Execute();
        }

        private void Organization_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as ReportPermissionViewModel).QueryCommand.Execute();
        }
    }
}
