using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Common
{
    /// <summary>
    /// A list for XAML: the list that ProvideValue() builds is what XAML receives. Optional asks
    /// for a "none" entry in front.
    /// </summary>
    public abstract class CollectionMarkupExtension<T> : MarkupExtension
    {
        public bool Optional { get; set; }

        public abstract IList<T> ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this.ProvideValue();
        }
    }
}
