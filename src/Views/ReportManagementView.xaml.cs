/*
 * Passes UI events to ReportManagementViewModel. It queries once at construction, hands the tree
 * control itself to SelectedCommand on each selection change, and sends the search box text to
 * SearchAction on click.
 */
using Report.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    public partial class ReportManagementView : UserControl
    {
        public ReportManagementView()
        {
            this.InitializeComponent();
            (this.DataContext as ReportManagementViewModel).QueryCommand.Execute();
        }

        /// <summary>
        /// The tree control is passed instead of e.NewValue, so the view model reads the selected
        /// item from the control itself.
        /// </summary>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (this.DataContext as ReportManagementViewModel).SelectedCommand.Execute(this.Tree);
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ReportManagementViewModel).SearchAction(this.SearchText.Text);
        }
    }
}
