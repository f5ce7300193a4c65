/*
 * Expects the random color to be one of the named known colors.
 */
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtColorTests
    {
        [Fact]
        public void PicksAKnownColor()
        {
            Assert.True(ExtColor.GetRandomColor().IsKnownColor);
        }
    }
}
