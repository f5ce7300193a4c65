/*
 * Formats one fixed moment three ways; only the log time keeps its 7 milliseconds, written as
 * three digits after a colon and followed by a space.
 */
using System;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtDateTimeTests
    {
        [Fact]
        public void FormatsDatesForLogsAndIso()
        {
            var dt = new DateTime(2020, 1, 2, 3, 4, 5, 7);
            Assert.Equal("2020-01-02T03:04:05", dt.AsIsoDate());
            Assert.Equal("2020-01-02T03:04:05Z", dt.AsUTCDate());
            Assert.Equal(dt.ToLongTimeString() + ":007 ", dt.AsLogTime());
        }
    }
}
