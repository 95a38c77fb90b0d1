/*
 * Runs fixed SELECT statements through DataRequest.Query and returns the resulting DataTables,
 * both ordered by id, for the organization and role lists.
 */
using Common.Utils;
using DataAccess;
using System.Data;

namespace Report.Data
{
    /// <summary>
    /// Loads the tables behind the Organization and Role lists.
    /// </summary>
    public static class DataProvider
    {
        public static DataTable LoadOrganization()
        {
            return DataRequest.Query("select t.id, t.name, t.alias, t.type, t.address, t.contact, t.phone, t.create_user, t.create_date, t.modify_user, t.modify_date, t.status, t.memo from t_organization t order by t.id");
        }

        public static DataTable LoadRole()
        {
            // Unlike LoadOrganization, this passes DataColumnUtils.IsSelectedDefaultFalse to Query
            // as a second argument.
            return DataRequest.Query("select t.id, t.name from t_role t order by t.id", DataColumnUtils.IsSelectedDefaultFalse);
        }
    }
}
