/*
 * Pins how an int becomes bytes and hex text. The bytes are big-endian unless the first flag is
 * true, and they can be cut to a given length. Hex text drops leading zero bytes but always keeps
 * at least one.
 */
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtIntTests
    {
        [Fact]
        public void IntToBytesAndHexInEitherOrder()
        {
            Assert.Equal(new byte[] { 0, 1, 0x23, 0x45 }, 0x12345.AsBytes(false));
            Assert.Equal(new byte[] { 0x01, 0x23, 0x45 }, 0x12345.AsBytes(false, 3));
            Assert.Equal(new byte[] { 0x45, 0x23, 0x01 }, 0x12345.AsBytes(true, 3));
            // A length of 1 keeps only the lowest byte, so cutting drops the high-order bytes.
            Assert.Equal(new byte[] { 0x45 }, 0x12345.AsBytes(false, 1));
            Assert.Equal("01-23-45", 0x12345.AsHex(false));
            Assert.Equal("452301", 0x12345.AsHex(true, true));
        }

        [Fact]
        public void HexDropsLeadingZeroBytesButKeepsTheLast()
        {
            Assert.Equal("00", 0.AsHex(false));
            Assert.Equal("01-00", 0x100.AsHex(false));
            Assert.Equal("12-34-56-78", 0x12345678.AsHex(false));
        }
    }
}
