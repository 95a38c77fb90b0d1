/*
 * Offers the two status choices, 0 and 1, with localized names, and puts a "None" entry first when
 * Optional is set.
 */
using Common;
using Common.Models;
using Common.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Report.Data
{
    /// <summary>
    /// 状态
    /// </summary>
    public class Status : Common.CollectionMarkupExtension<IntEntry>
    {
        public override IList<IntEntry> ProvideValue()
        {
            // These are the same 0 and 1 codes that OrganizationModel.Status holds.
            IntEntry[] values = new IntEntry[]
            {
                new IntEntry(){ Value=0, Name=Language.Get("Lang.Status.Default.0")},
                new IntEntry(){Value=1, Name=Language.Get("Lang.Status.Default.1") },
            };
            var types = values.ToList();
            if (base.Optional)
            {
                types.Insert(0, new IntEntry() { Name = Language.Get("Lang.None") });
            }
            return types;
        }
    }
}
