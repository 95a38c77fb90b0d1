/*
 * Checks Converter.Convert and DateUtils.GetTime on edge-case inputs.
 */
using Common.Utils;
using System;
using Xunit;

namespace Report.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ConverterGivesTheDefaultForNullAndUnconvertibleValues()
        {
            Assert.Null(Converter.Convert<int?>(DBNull.Value));
            // Null and a non-numeric string both give the type's default, 0 for int, instead of
            // throwing.
            Assert.Equal(0, Converter.Convert<int>(null));
            Assert.Equal(0, Converter.Convert<int>("abc"));
            Assert.Equal(5, Converter.Convert<int?>(5L));
            Assert.Equal((short)2, Converter.Convert<short>(2));
            // Booleans convert to and from numbers: 1 gives true, 0 gives false, and true gives 1.
            Assert.True(Converter.Convert<bool>(1));
            Assert.False(Converter.Convert<bool?>(0).Value);
            Assert.Equal(1, Converter.Convert<int>(true));
        }

        [Fact]
        public void GetTimeReadsOnlyTheFormat()
        {
            Assert.Equal(new DateTime(2026, 3, 4), DateUtils.GetTime("2026-03-04", "yyyy-MM-dd"));
            // GetTime gives null for empty text, and also for text that does not match the format,
            // even a valid date written another way.
            Assert.Null(DateUtils.GetTime("", "yyyy-MM-dd"));
            Assert.Null(DateUtils.GetTime("04/03/2026", "yyyy-MM-dd"));
        }
    }
}
