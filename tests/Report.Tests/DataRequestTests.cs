/*
 * Runs SQL and posts through DataRequest. Each test either tags the rows it adds or removes them
 * again. Reports are added or updated through Post, which builds the JSON body those endpoints
 * take, and they are read back one column at a time through Column.
 */
using DataAccess;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// The application server as the screens use it, through DataRequest and the stand-in.
    /// </summary>
    public class DataRequestTests
    {
        [Fact]
        public void SqlTheServerCannotRunThrowsWithItsMessage()
        {
            // A server error surfaces as an exception whose message still contains the database's
            // own text.
            Exception error = Assert.ThrowsAny<Exception>(() => DataRequest.Query("select * from t_missing"));
            Assert.Contains("no such table: t_missing", error.Message);
        }

        [Fact]
        public void AQueryWithNoRowKeepsItsColumns()
        {
            // Column names come back in upper case even though the SQL writes them in lower case.
            // An id of -1 matches no row, yet the columns are still there.
            DataTable roles = DataRequest.Query("select t.id, t.name from t_role t where t.id = ?", new object[] { -1 }, false);
            Assert.Equal(new[] { "ID", "NAME" }, roles.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Empty(roles.Rows);

            // With no matching row, QueryDictionary still returns one key per column, each mapped
            // to null.
            Dictionary<string, object> organization = DataRequest.QueryDictionary("select o.id, o.name from t_organization o where o.id = ?", new object[] { null }, true);
            Assert.Equal(new[] { "ID", "NAME" }, organization.Keys);
            Assert.All(organization.Values, Assert.Null);
        }

        [Fact]
        public void ReportsAreStoredWithTheirVariablesInOrderAndTheirRoles()
        {
            // Role "1" and the variables b then a. Post numbers the variables by their position,
            // and the test expects display_index to keep b before a.
            int id = AddReport(0, "Sales", "1", "b", "a");
            Assert.Equal(new object[] { "b", "a" }, Column("select t.variable from t_report_variable t where t.report_id = ? order by t.display_index", id));
            Assert.Equal(new object[] { 1 }, Column("select t.role_id from t_report_role t where t.report_id = ?", id));

            // An empty roleId, as ReportManagementViewModel.Clear posts, removes every role.
            Assert.Equal("success", Post("/report/update", id, 0, "Sales", "", "a").Status);
            // Update replaces the variable list instead of adding to it, so only a remains.
            Assert.Equal(new object[] { "a" }, Column("select t.variable from t_report_variable t where t.report_id = ?", id));
            Assert.Empty(Column("select t.role_id from t_report_role t where t.report_id = ?", id));

            // Delete takes only the id and removes the report together with its variables.
            Assert.Equal("success", DataRequest.Post<int?>("/report/delete", JsonConvert.SerializeObject(new { id = id }), 300000).Status);
            Assert.Empty(Column("select t.id from t_report t where t.id = ?", id));
            Assert.Empty(Column("select t.id from t_report_variable t where t.report_id = ?", id));

            // Updating an id that no longer exists gives a status other than success, and the
            // message names the id.
            Result<int?> missing = Post("/report/update", id, 0, "Sales", "");
            Assert.NotEqual("success", missing.Status);
            Assert.Contains("no report with id " + id, missing.Message);
        }

        [Fact]
        public void HierarchicalQueriesReturnTheMatchesAndTheirAncestorsOnce()
        {
            // The GUID tag keeps the names unique, so only the reports added by this test can
            // match the pattern.
            string tag = Guid.NewGuid().ToString("N");
            int top = AddReport(0, "Top " + tag, "");
            int middle = AddReport(top, "Middle " + tag, "");
            int first = AddReport(middle, "First " + tag, "1");
            int second = AddReport(middle, "Second " + tag, "1");
            AddReport(top, "Other " + tag, "");

            // As ReportManagementViewModel.Search asks: the matching reports and their ancestors.
            DataTable found = DataRequest.Query("select t.id, t.parent_id, t.name, t.report_sql from t_report t start with  t.name like ? connect by prior parent_id = id", new object[] { "%t " + tag }, true);
            // Of the five names, only "First" plus the tag ends in "t " plus the tag. The walk up
            // the parent links then adds middle and top, and leaves second and the other child of
            // top out.
            Assert.Equal(new[] { top, middle, first }.OrderBy(i => i), found.AsEnumerable().Select(r => (int)r["ID"]).OrderBy(i => i));

            // As ReportRunViewModel.Query asks: the reports the account's roles allow, and their ancestors.
            DataTable allowed = DataRequest.Query(@"select distinct * from t_report r start with r.id in (select report_id from t_report_role
                where role_id in (select role_id from t_user_role ur left join t_user u on u.id = ur.user_id where u.account = 'admin'))
                connect by r.id = prior r.parent_id order by r.parent_id");
            List<int> ids = allowed.AsEnumerable().Select(r => (int)r["ID"]).ToList();
            Assert.Subset(new HashSet<int>(ids), new HashSet<int> { top, middle, first, second });
            // Both first and second hang under middle, so the upward walk reaches middle twice.
            // The checks require that every id, middle included, appears only once.
            Assert.Equal(ids.Distinct().Count(), ids.Count);
            Assert.Equal(1, ids.Count(i => i == middle));
        }

        /// <summary>
        /// Adds a report with the given parent, name, role and variables, and returns the new id
        /// the server sends back in Data.
        /// </summary>
        private static int AddReport(int parentId, string name, string roleId, params string[] variables)
        {
            return Post("/report/add", null, parentId, name, roleId, variables).Data.Value;
        }

        /// <summary>
        /// Posts a report the way ReportManagementViewModel.Save builds it.
        /// </summary>
        private static Result<int?> Post(string url, int? id, int parentId, string name, string roleId, params string[] variables)
        {
            // The property names become the JSON keys. Each variable carries its position as
            // Index, the report id, and its text as both Name and Variable.
            var report = new
            {
                id = id,
                parentId = parentId,
                name = name,
                sql = "select 1",
                memo = "",
                roleId = roleId,
                variables = variables.Select((v, i) => new { Index = i, Id = id, Name = v, Variable = v, InputType = "Text", IsDisplay = 1, IsEditable = 1, IsRequire = 0 })
            };
            return DataRequest.Post<int?>(url, JsonConvert.SerializeObject(report), 300000);
        }

        private static object[] Column(string sql, int id)
        {
            // Returns the first column of every row, so one column can be compared as a plain
            // array.
            return DataRequest.Query(sql, new object[] { id }, true).AsEnumerable().Select(r => r[0]).ToArray();
        }
    }
}
