/*
 * Checks the lookup sources the screens bind to: Language text, the fixed value lists, the role
 * table and the organization list read from the server. Each is checked both without and with a
 * leading (None) entry.
 */
using Common.Models;
using DataAccess;
using Newtonsoft.Json;
using Report.Data;
using Report.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace Report.Tests
{
    public class DataTests
    {
        [Fact]
        public void LanguageReadsTheTableAndFormatsKeysAsArgs()
        {
            Assert.Equal("Name", Language.Get("Lang.Name"));
            // Extra arguments are keys as well: Lang.Name is looked up to "Name" and placed into
            // the Required text.
            Assert.Equal("Name is required.", Language.Get("Lang.Alert.Required", "Lang.Name"));
            // With no arguments the format keeps its placeholder, so string.Format can fill in
            // plain text later.
            Assert.Equal("Count is required.", string.Format(Language.Get("Lang.Alert.Required"), "Count"));
            // A key that is not found comes back unchanged instead of failing.
            Assert.Equal("Lang.Missing", Language.Get("Lang.Missing"));
        }

        [Fact]
        public void ListsGiveTheirValuesWithLabelsAndANoneEntryFirstWhenOptional()
        {
            // Value holds the stored code and Name holds the label shown; for example, Status
            // lists Disabled, then Normal.
            Assert.Equal(new int?[] { 0, 1 }, new Gender().ProvideValue().Select(e => e.Value));
            Assert.Equal(new[] { "Disabled", "Normal" }, new Status().ProvideValue().Select(e => e.Name));
            Assert.Equal(new int?[] { 1, 2, 3 }, new OrganizationType().ProvideValue().Select(e => e.Value));
            IList<StringEntry> types = new InputDataType().ProvideValue();
            // The input types come in this order, and a label can differ from its value, as
            // MultipleChoice shows.
            Assert.Equal(new[] { "Date", "Dictionary", "Enum", "In", "MultipleChoice", "Number", "Text" }, types.Select(e => e.Value));
            Assert.Equal("Multiple choice", types.Single(e => e.Value == "MultipleChoice").Name);

            // Optional puts a (None) entry with a null value first, so the three OrganizationType
            // codes become four entries.
            IList<IntEntry> optional = new OrganizationType() { Optional = true }.ProvideValue();
            Assert.Equal(4, optional.Count);
            Assert.Null(optional[0].Value);
            Assert.Equal("(None)", optional[0].Name);
            Assert.Null(new InputDataType() { Optional = true }.ProvideValue()[0].Value);
        }

        [Fact]
        public void RoleListsTheStoredRolesUnselected()
        {
            // Role gives a DataTable instead of entries: the stored roles plus a last IsSelected
            // column that is false on every row.
            DataTable roles = new Role().ProvideValue();
            Assert.Contains(roles.AsEnumerable(), r => (string)r["NAME"] == "Administrators" && (int)r["ID"] == 1);
            Assert.All(roles.AsEnumerable(), r => Assert.False((bool)r["IsSelected"]));
            Assert.Equal("IsSelected", roles.Columns[roles.Columns.Count - 1].ColumnName);

            // Optional adds a (None) row first, with a null ID and IsSelected false.
            DataTable optional = new Role() { Optional = true }.ProvideValue();
            Assert.Equal("(None)", optional.Rows[0]["NAME"]);
            Assert.True(optional.Rows[0].IsNull("ID"));
            Assert.False((bool)optional.Rows[0]["IsSelected"]);
        }

        [Fact]
        public void OrganizationListsAnAddedOrganizationWithItsFields()
        {
            // The GUID makes the name unique, so Single finds exactly the organization added here.
            string name = "Org " + Guid.NewGuid();
            var org = new { name = name, alias = "A1", type = "2", address = "1 Road", contact = "Lee", phone = "555", memo = "m" };
            Result<int?> added = DataRequest.Post<int?>("/organization/add", JsonConvert.SerializeObject(org), 300000);
            Assert.Equal("success", added.Status);

            OrganizationModel model = new Organization().ProvideValue().Single(o => o.Name == name);
            Assert.Equal(added.Data, model.Id);
            Assert.Equal("A1", model.Alias);
            // Type is posted as the text "2" and read back as a short. Status and create date are
            // not posted, so the values checked below, status 1 and today's date, come from the
            // server.
            Assert.Equal((short)2, model.Type);
            Assert.Equal("1 Road", model.Address);
            Assert.Equal("Lee", model.Contact);
            Assert.Equal("555", model.Phone);
            Assert.Equal((short)1, model.Status);
            Assert.Equal(DateTime.Today, model.CreateDate.Value.Date);

            OrganizationModel none = new Organization() { Optional = true }.ProvideValue()[0];
            Assert.Equal("(None)", none.Name);
            Assert.Null(none.Id);
        }
    }
}
