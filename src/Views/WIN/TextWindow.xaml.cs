/*
 * A window with a Text dependency property, so its markup can bind to text that a caller sets
 * before showing it.
 */
using System.Windows;

namespace Report.Views.WIN
{
    public partial class TextWindow : Window
    {
        /// <summary>
        /// Registered with no metadata, so the default value is null and a change runs no callback.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextWindow));

        public TextWindow()
        {
            this.InitializeComponent();
        }

        public string Text
        {
            get
            {
                return (string)this.GetValue(TextProperty);
            }
            set
            {
                this.SetValue(TextProperty, value);
            }
        }
    }
}
