/*
 * Runs the view model's QueryCommand once at construction, then its SelectedCommand each time the
 * list selection changes.
 */
using Report.ViewModels;
using System.Windows.Controls;

namespace Report.Views
{
    public partial class ReportDictionaryView : UserControl
    {
        public ReportDictionaryView()
        {
            // After InitializeComponent the DataContext must be a ReportDictionaryViewModel, or
            // the cast yields null and this call throws.
            this.InitializeComponent();
            (this.DataContext as ReportDictionaryViewModel).QueryCommand.Execute();
        }

        private void Data_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as ReportDictionaryViewModel).SelectedCommand.Execute();
        }
    }
}
