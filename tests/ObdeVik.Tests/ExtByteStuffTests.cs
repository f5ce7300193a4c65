/*
 * Checks the byte array extensions against one array whose values 1 to 5 mirror their positions,
 * so each slice can be read off directly. It also checks that appending null or an empty array
 * returns the very same array object.
 */
using System.Text;
using Xunit;

namespace ObdeVik.Tests
{
    public class ExtByteStuffTests
    {
        [Fact]
        public void EditsAndConvertsByteArrays()
        {
            byte[] b = { 1, 2, 3, 4, 5 };
            // SubBytes(2) runs from index 2 to the end, SubBytes(1, 2) takes two bytes from index
            // 1, and RemoveBytes(1, 2) drops those same two.
            Assert.Equal(new byte[] { 3, 4, 5 }, b.SubBytes(2));
            Assert.Equal(new byte[] { 2, 3 }, b.SubBytes(1, 2));
            Assert.Equal(new byte[] { 1, 4, 5 }, b.RemoveBytes(1, 2));
            Assert.Equal(new byte[] { 9, 1, 2, 3, 4, 5 }, b.PrependBytes(new byte[] { 9 }));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 9 }, b.AppendBytes(new byte[] { 9 }));
            Assert.Equal("01-02-03-04-05", b.AsHex());
            Assert.Equal("0102030405", b.AsHex(true));
            Assert.Equal("AQIDBAU=", b.AsBase64());
            Assert.Equal("A", ((byte)10).AsHex());
            Assert.Equal("hi", new byte[] { 0x68, 0x69 }.AsString(Encoding.ASCII));
            Assert.Equal("A\u00e4", new byte[] { 0x41, 0xE4 }.AsString1252());
        }

        [Fact]
        public void NothingToAppendGivesTheSameArray()
        {
            byte[] b = { 1 };
            Assert.Same(b, b.AppendBytes(null));
            Assert.Same(b, b.AppendBytes(new byte[0]));
        }
    }
}
