/*
 * Checks that ReplaceFirstOccurance changes only the first match: in "a-b-a" the leading "a"
 * becomes "x" and the last one stays.
 */
using Infra.Helper.Common;
using Xunit;

namespace Infra.Tests
{
    public class StringHelperTests
    {
        [Fact]
        public void ReplaceFirstOccuranceReplacesOnlyTheFirst()
        {
            Assert.Equal("x-b-a", "a-b-a".ReplaceFirstOccurance("a", "x"));
        }
    }
}
