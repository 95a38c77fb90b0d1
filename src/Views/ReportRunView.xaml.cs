/*
 * Forwards tree selection and search clicks to ReportRunViewModel the same way
 * ReportManagementView does, but it runs no QueryCommand at construction.
 */
using Report.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Report.Views
{
    public partial class ReportRunView : UserControl
    {
        public ReportRunView()
        {
            this.InitializeComponent();
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (this.DataContext as ReportRunViewModel).SelectedCommand.Execute(this.Tree);
        }

        /// <summary>
        /// The raw box text is passed as it is, which may be empty; checking it is left to
        /// SearchAction.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ReportRunViewModel).SearchAction(this.SearchText.Text);
        }
    }
}
