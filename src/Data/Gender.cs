/*
 * Builds the two gender choices, values 0 and 1, each with a localized name, and puts a "None"
 * entry first when Optional is set.
 */
using Common;
using Common.Models;
using Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Report.Data
{
    public class Gender : Common.CollectionMarkupExtension<IntEntry>
    {
        public override IList<IntEntry> ProvideValue()
        {
            IntEntry[] values = new IntEntry[]
            {
                new IntEntry(){ Value=0, Name=Language.Get("Lang.Enum.Gender.0") },
                new IntEntry(){ Value=1, Name=Language.Get("Lang.Enum.Gender.1") }
            };
            var types = values.ToList();
            if (base.Optional)
            {
                // The None entry sets only Name and goes to index 0, so the list 0, 1 becomes
                // None, 0, 1.
                types.Insert(0, new IntEntry() { Name = Language.Get("Lang.None") });
            }
            return types;
        }
    }
}
