/*
 * Offers the three organization types, values 1 to 3, with localized names, and a leading "None"
 * entry when Optional is set.
 */
using Common;
using Common.Models;
using Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Report.Data
{
    public class OrganizationType : Common.CollectionMarkupExtension<IntEntry>
    {
        public override IList<IntEntry> ProvideValue()
        {
            // These values start at 1, while Gender and Status start at 0.
            IntEntry[] values = new IntEntry[]
            {
                new IntEntry(){ Value=1, Name=Language.Get("Lang.Enum.OrganizationType.1")},
                new IntEntry(){ Value=2, Name=Language.Get("Lang.Enum.OrganizationType.2")},
                new IntEntry(){ Value=3, Name=Language.Get("Lang.Enum.OrganizationType.3")}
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
