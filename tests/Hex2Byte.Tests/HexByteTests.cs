/*
 * Checks each HexByte helper against fixed expected output: slicing, hex conversion, 7-bit
 * packing, and the name, number and ADN record fields.
 */
using Xunit;

namespace Hex2Byte.Tests
{
    public class HexByteTests
    {
        [Fact]
        public void MakeArray_SlicesAndPadsWithZeros()
        {
            Assert.Equal(new byte[] { 2, 3, 4 }, HexByte.MakeArray(new byte[] { 1, 2, 3, 4, 5 }, 1, 3));
            Assert.Equal(new byte[] { 2, 3, 0, 0, 0 }, HexByte.MakeArray(new byte[] { 1, 2, 3 }, 1, 5));
            // A negative start reads from index 0, so the three source bytes fill the front and
            // one zero pads the end.
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, HexByte.MakeArray(new byte[] { 1, 2, 3 }, -1, 4));
            Assert.Equal(new byte[] { 0, 0, 0 }, HexByte.MakeArray(null, 0, 3));
        }

        [Fact]
        public void BytesToHex_AllOverloadsGiveUpperCaseHex()
        {
            byte[] ba = { 0xAB, 0x01, 0xFF };
            Assert.Equal("AB01FF", HexByte.BytesToHex(ba));
            Assert.Equal("AB01", HexByte.BytesToHex(ba, 2));
            Assert.Equal("01FF", HexByte.BytesToHex(ba, 1, 2));
        }

        [Fact]
        public void HexToBytes_DropsSeparatorsAndOddTrailingDigit()
        {
            // Separators are skipped, so "0 1" becomes 0x01, and the lone trailing '2' is dropped.
            Assert.Equal(new byte[] { 0xAB, 0xCD, 0x01 }, HexByte.HexToBytes("ab:CD-0 1 2"));
        }

        [Fact]
        public void Encode7bitAndDecode7bit_PackAndUnpack()
        {
            Assert.Equal("E8329BFD06", HexByte.BytesToHex(HexByte.Encode7bit("hello")));
            Assert.Equal("hello", HexByte.Decode7bit(HexByte.HexToBytes("E8329BFD06"), 0, 5));
            // A start of 1 skips the leading 00 byte before unpacking.
            Assert.Equal("hello", HexByte.Decode7bit(HexByte.HexToBytes("00E8329BFD06"), 1, 5));
            Assert.Equal("1234567", HexByte.Decode7bit(HexByte.Encode7bit("1234567"), 0, 7));
        }

        [Fact]
        public void ComposeName_PadsCutsAndMarksUcs2()
        {
            Assert.Equal("4A6F686E" + new string('F', 24), HexByte.ComposeName("John"));
            Assert.Equal("4142434445464748494A4B4C4D4E4F50", HexByte.ComposeName("ABCDEFGHIJKLMNOPQ"));
            // A non-ASCII character makes the field 0x80 plus big-endian UCS-2: 1 + 7×2 = 15
            // bytes, padded with one FF to 16.
            Assert.Equal("8003A9006D00650067006100310032FF", HexByte.ComposeName("\u03A9mega123"));
        }

        [Fact]
        public void ComposeNumber_InternationalAndNational()
        {
            // 08 counts the 0x91 type byte plus seven digit bytes; digit pairs are nibble-swapped
            // (86→68), and the odd final digit takes an F.
            Assert.Equal("0891683108108300F0FFFFFFFFFF", HexByte.ComposeNumber("+8613800138000"));
            // Without '+', the type byte is 0x81; '*' and '#' pack as A and B, and only 20 digits
            // are kept (length 0B).
            Assert.Equal("0B81BA214365870921436587FFFF", HexByte.ComposeNumber("*#12345678901234567890"));
        }

        [Fact]
        public void ComposeADN_JoinsNameAndNumber()
        {
            Assert.Equal("4A6F686EFFFFFFFFFFFFFFFFFFFFFFFF038121F3FFFFFFFFFFFFFFFFFFFF", HexByte.ComposeADN("John", "123"));
        }
    }
}
