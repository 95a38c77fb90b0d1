/*
 * Turns DataProvider's organization table into OrganizationModel objects, one per row and in row
 * order, for binding. Each column is read by its upper-case name and passed through
 * Converter.Convert. When Optional is set, a model holding only the localized "None" name goes to
 * index 0.
 */
using Common.Utils;
using Report.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Report.Data
{
    /// <summary>
    /// 机构
    /// </summary>
    public class Organization : Common.CollectionMarkupExtension<OrganizationModel>
    {
        public override IList<OrganizationModel> ProvideValue()
        {
            DataTable dt = DataProvider.LoadOrganization();
            // The array is sized from the row count, so an empty table gives an empty list, or a
            // list holding only the None entry.
            OrganizationModel[] values = new OrganizationModel[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each named column must exist in the table. Id and both dates convert to nullable
                // types, while Type and Status convert to short and so always hold a value on
                // loaded models.
                values[i] = new OrganizationModel()
                {
                    Id = Converter.Convert<int?>(dt.Rows[i]["ID"]),
                    Name = Converter.Convert<string>(dt.Rows[i]["NAME"]),
                    Alias = Converter.Convert<string>(dt.Rows[i]["ALIAS"]),
                    Type = Converter.Convert<short>(dt.Rows[i]["TYPE"]),
                    Address = Converter.Convert<string>(dt.Rows[i]["ADDRESS"]),
                    Contact = Converter.Convert<string>(dt.Rows[i]["CONTACT"]),
                    Phone = Converter.Convert<string>(dt.Rows[i]["PHONE"]),
                    CreateUser = Converter.Convert<string>(dt.Rows[i]["CREATE_USER"]),
                    CreateDate = Converter.Convert<DateTime?>(dt.Rows[i]["CREATE_DATE"]),
                    ModifyUser = Converter.Convert<string>(dt.Rows[i]["MODIFY_USER"]),
                    ModifyDate = Converter.Convert<DateTime?>(dt.Rows[i]["MODIFY_DATE"]),
                    Status = Converter.Convert<short>(dt.Rows[i]["STATUS"]),
                    Memo = Converter.Convert<string>(dt.Rows[i]["MEMO"])
                };
            }
            var types = values.ToList();
            //根据是否添加None，进行添加 
            if (base.Optional)
            {
                types.Insert(0, new OrganizationModel() { Name = Language.Get("Lang.None") });
            }
            return types;
        }
    }
}
