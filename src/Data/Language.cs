/*
 * Looks up localized text by key in one LanguageResource built from the executing assembly. In
 * XAML the extension takes a key and returns its text. Code calls the static Get overloads, which
 * pack up to three arguments into an array for the resource's key-and-arguments indexer.
 */
using Common;
using Report;
using System;
using System.Windows.Markup;

namespace Report.Data
{
    public class Language : MarkupExtension
    {
        /// <summary>
        /// Static, so it is built once, when the class is first used, and every instance and every
        /// Get call read from it.
        /// </summary>
        private static LanguageResource _languageResource = new LanguageResource(System.Reflection.Assembly.GetExecutingAssembly());

        private string _key;
        public Language(string key)
        {
            this._key = key;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _languageResource[_key];
        }

        public static string Get(string key)
        {
            return _languageResource[key];
        }
        public static string Get(string key, string arg)
        {
            return _languageResource[key, new string[] { arg }];
        }
        public static string Get(string key, string arg1, string arg2)
        {
            return _languageResource[key, new string[] { arg1, arg2 }];
        }
        public static string Get(string key, string arg1, string arg2, string arg3)
        {
            return _languageResource[key, new string[] { arg1, arg2, arg3 }];
        }
        public string Get(string key, string[] args)
        {
            return _languageResource[key, args];
        }
    }
}
