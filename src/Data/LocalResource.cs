/*
 * Reads values from Resource.xaml in the Report assembly, which the first constructor call loads
 * into a static dictionary. ProvideValue returns the stored value, or the key text itself when the
 * key is absent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;

namespace Report.Data
{
    public class LocalResource : MarkupExtension
    {
        private string _key;
        private static ResourceDictionary _resource;

        public LocalResource(string key)
        {
            this._key = key;

            if (_resource == null)
            {
                ResourceDictionary dict = new ResourceDictionary();
                dict.Source = new Uri("pack://application:,,,/Report;component/Resource.xaml");
                _resource = dict;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_resource.Contains(this._key))
            {
                return _resource[this._key];
            }
            else
            {
                return this._key;
            }
        }


        /// <summary>
        /// Only the constructor loads the dictionary, so a LocalResource must exist first. Unlike
        /// ProvideValue, this does not fall back to the key.
        /// </summary>
        public static object FindResource(string key)
        {
            return _resource[key];
        }
    }
}
