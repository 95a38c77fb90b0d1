/*
 * Role selection window that only loads its markup through InitializeComponent.
 */
using System.Windows;

namespace Report.Views.CF
{
    public partial class SelectRoleWindow : Window
    {
        public SelectRoleWindow()
        {
            this.InitializeComponent();
        }
    }
}
