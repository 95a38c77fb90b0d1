using System.Data;

namespace Common.Utils
{
    public static class DataColumnUtils
    {
        /// <summary>
        /// A new bool IsSelected column, false by default, for a query to append as its last column.
        /// </summary>
        public static DataColumn IsSelectedDefaultFalse
        {
            get
            {
                return new DataColumn("IsSelected", typeof(bool)) { DefaultValue = false };
            }
        }
    }
}
