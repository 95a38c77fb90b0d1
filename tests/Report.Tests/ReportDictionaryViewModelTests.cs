/*
 * Adds a dictionary through the server, then checks that the view model's Query loads it into Data
 * and that Create inserts a blank row first.
 */
using DataAccess;
using Newtonsoft.Json;
using Report.Data;
using Report.ViewModels;
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace Report.Tests
{
    public class ReportDictionaryViewModelTests
    {
        [Fact]
        public void QueryListsTheStoredDictionariesAndCreateAddsOneOnTop()
        {
            string name = "Roles " + Guid.NewGuid();
            var dictionary = new { id = (int?)null, name = name, sql = "select id as value, name from t_role" };
            Assert.Equal("success", DataRequest.Post<int?>("/report/dictionary/add", JsonConvert.SerializeObject(dictionary), 300000).Status);

            ReportDictionaryViewModel viewModel = new ReportDictionaryViewModel();
            viewModel.Query();
            DataRow stored = viewModel.Data.AsEnumerable().Single(r => (string)r["NAME"] == name);
            Assert.Equal("select id as value, name from t_role", stored["SQL"]);

            int count = viewModel.Data.Rows.Count;
            // SelectedIndex is set away from 0 so the test can show that Create moves the
            // selection to the new top row.
            viewModel.SelectedIndex = 3;
            viewModel.Create();
            // Create adds exactly one row and puts it at index 0 instead of appending it. The new
            // row is named with the Lang.NewItem text and has no ID yet.
            Assert.Equal(count + 1, viewModel.Data.Rows.Count);
            Assert.Equal(Language.Get("Lang.NewItem"), viewModel.Data.Rows[0]["NAME"]);
            Assert.True(viewModel.Data.Rows[0].IsNull("ID"));
            Assert.Equal(0, viewModel.SelectedIndex);
        }
    }
}
