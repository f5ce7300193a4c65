/*
 * IsPartOf is true when every element of the receiver occurs in the other list, whatever the order
 * or repeats, and always for an empty receiver.
 */
using System.Collections.Generic;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtListTests
    {
        [Fact]
        public void OneListIsPartOfAnother()
        {
            var l = new List<string> { "a", "b", "c" };
            Assert.True(new List<string> { "c", "a", "a" }.IsPartOf(l));
            Assert.False(new List<string> { "a", "x" }.IsPartOf(l));
            Assert.True(new List<string>().IsPartOf(l));
        }
    }
}
