/*
 * Lists the seven input types a report variable can take. Each pairs a fixed Value string with a
 * localized Name, and a "None" entry with no Value set goes first when Optional is set.
 */
using Common;
using Common.Models;
using Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Report.Data
{
    public class InputDataType : Common.CollectionMarkupExtension<StringEntry>
    {
        public override IList<StringEntry> ProvideValue()
        {
            // Only Name goes through Language, so the Value strings stay the same in every
            // language. The order here is the order returned, with None, when present, ahead of
            // Date.
            StringEntry[] values = new StringEntry[]
            {
                new StringEntry(){Value="Date",Name=Language.Get("Lang.Enum.InputType.Date") },
                new StringEntry(){Value="Dictionary",Name=Language.Get("Lang.Enum.InputType.Dictionary") },
                new StringEntry(){Value="Enum",Name=Language.Get("Lang.Enum.InputType.Enum") },
                new StringEntry(){Value="In",Name=Language.Get("Lang.Enum.InputType.In") },
                new StringEntry(){Value="MultipleChoice",Name=Language.Get("Lang.Enum.InputType.MultipleChoice") },
                new StringEntry(){Value="Number",Name=Language.Get("Lang.Enum.InputType.Number") },
                new StringEntry(){Value="Text",Name=Language.Get("Lang.Enum.InputType.Text") }
            };
            var types = values.ToList();
            if (base.Optional)
            {
                types.Insert(0, new StringEntry() { Name = Language.Get("Lang.None") });
            }
            return types;
        }
    }
}
