using System.Configuration;
using System.Windows;

namespace Report
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The Account setting stands in for the product's sign-in.
            this.Properties["Account"] = ConfigurationManager.AppSettings["Account"];
            base.OnStartup(e);
        }
    }
}
