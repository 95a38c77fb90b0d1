/*
 * Loads the role table and, when Optional is set, inserts a row at the top whose NAME is the
 * localized "None" text.
 */
using Common;
using System.Data;

namespace Report.Data
{
    public class Role : Common.DataTableMarkupExtension
    {
        public override DataTable ProvideValue()
        {
            DataTable dt = DataProvider.LoadRole();
            if (base.Optional)
            {
                DataRow dr = dt.NewRow();
                dr["NAME"] = Language.Get("Lang.None");
                dt.Rows.InsertAt(dr, 0);
            }
            return dt;
        }
    }
}
