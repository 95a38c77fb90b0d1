using System;
using System.Data;
using System.Windows.Markup;

namespace Common
{
    /// <summary>
    /// A table for XAML: the table that ProvideValue() builds is what XAML receives. Optional asks
    /// for a "none" row in front.
    /// </summary>
    public abstract class DataTableMarkupExtension : MarkupExtension
    {
        public bool Optional { get; set; }

        public abstract DataTable ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this.ProvideValue();
        }
    }
}
