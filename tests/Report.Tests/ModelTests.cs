/*
 * Checks the sort order of Column and the empty-date rule of ReportVariable.
 */
using Report.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Report.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ColumnsSortByDisplayIndex()
        {
            List<Column> columns = new List<Column>()
            {
                new Column() { Path = "C", DisplayIndex = 3 },
                new Column() { Path = "A", DisplayIndex = 1 },
                new Column() { Path = "B", DisplayIndex = 2 }
            };
            // List.Sort uses Column's own comparison by DisplayIndex, so the order C, A, B becomes
            // A, B, C.
            columns.Sort();
            Assert.Equal(new[] { "A", "B", "C" }, columns.Select(c => c.Path));
        }

        [Fact]
        public void ReportVariableTakesTheDefaultDateAsNoDate()
        {
            // The smallest DateTime, which is also default(DateTime), is stored as no value, so
            // reading gives null; any other date is kept.
            ReportVariable variable = new ReportVariable() { DateTimeValue = new DateTime(1, 1, 1) };
            Assert.Null(variable.DateTimeValue);
            variable.DateTimeValue = new DateTime(2026, 1, 1);
            Assert.Equal(new DateTime(2026, 1, 1), variable.DateTimeValue);
        }
    }
}
