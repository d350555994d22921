/*
 * Reads a name and a number from the command line and prints their ADN hex record, the name's
 * 7-bit packing in hex, and that packing decoded back.
 */
using System;

namespace Hex2Byte
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string name = args[0];
            string number = args[1];
            byte[] packed = HexByte.Encode7bit(name);

            Console.WriteLine(HexByte.ComposeADN(name, number));
            Console.WriteLine(HexByte.BytesToHex(packed));
            Console.WriteLine(HexByte.Decode7bit(packed, 0, name.Length));
        }
    }
}
