using System;
using ToolControlReports;
using Xunit;

namespace ToolControlReports.Tests
{
    public class FormatHelperTests
    {
        [Fact]
        public void FilteredByFormattedGetterHidesTheLabelOnlyWhenAskedAndUnfiltered()
        {
            Assert.Equal("Filtered by: ", FormatHelper.FilteredByFormattedGetter("", false));
            Assert.Equal(string.Empty, FormatHelper.FilteredByFormattedGetter("", true));
            Assert.Equal("Filtered by: Location = Plant", FormatHelper.FilteredByFormattedGetter("Location = Plant", true));
        }
    }
}
