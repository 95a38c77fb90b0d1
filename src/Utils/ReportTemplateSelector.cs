/*
 * Picks the input template for a ReportVariable by using its InputType as a resource key, searched
 * from the container upward.
 */
using Report.Models;
using System.Windows;
using System.Windows.Controls;

namespace Report.Utils
{
    public class ReportTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// 报表DataTemplateSelector
        /// </summary>
        /// <param name="item"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Returns null when the item is not a ReportVariable, the container is not a
            // FrameworkElement, or the found resource is not a DataTemplate. FindResource throws
            // when no resource has that key, so every InputType in use needs a matching template.
            FrameworkElement host = container as FrameworkElement;
            ReportVariable variable = item as ReportVariable;
            DataTemplate template = null;
            if (variable != null && host != null)
            {
                template = host.FindResource(variable.InputType) as DataTemplate;
            }
            return template;
        }
    }
}
