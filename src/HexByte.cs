/*
 * Converts between byte arrays and hex strings, packs and unpacks 7-bit characters in octets, and
 * builds fixed-width hex fields from a name and a number. Every BytesToHex overload goes through
 * MakeArray, which clamps the requested range before converting. ComposeADN joins the hex from
 * ComposeName and ComposeNumber. All methods are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Hex2Byte
{
    public class HexByte
    {
        /// <summary>
        /// Always returns a new array of exactly length bytes after clamping negative start or
        /// length to 0; only the part overlapping by is copied, so the rest stays zero. For
        /// example, 3 bytes with start 2 and length 4 give [by[2],0,0,0], and a null by gives all
        /// zeros.
        /// </summary>
        public static byte[] MakeArray(byte[] by, int start, int length)
        {
            byte[] barray;

            if (start < 0)
                start = 0;
            if (length < 0)
                length = 0;

            barray = new byte[length];
            if (by != null)
            {
                if ((length > 0) && (start < by.Length))
                    Array.Copy(by, start, barray, 0, Math.Min(length, by.Length - start));
            }

            return barray;
        }

        public static string BytesToHex(byte[] ba, int start, int length)
        {
            byte[] barray = MakeArray(ba, start, length);

            return string.Join("", Array.ConvertAll(barray, b => b.ToString("X2")));
        }

        public static string BytesToHex(byte[] ba, int length)
        {
            return BytesToHex(ba, 0, length);
        }
        public static string BytesToHex(byte[] ba)
        {
            return BytesToHex(ba, 0, ba.Length);
        }

        public static byte[] HexToBytes(string hex)
        {
            // Runs of non-alphanumeric characters are stripped, then the text is read in pairs, so
            // "0A:1b-c" gives 0x0A, 0x1B and the unpaired 'c' is dropped. Letters past F pass the
            // pattern but make Convert.ToByte throw.
            MatchCollection matches = Regex.Matches(Regex.Replace(hex, @"[^a-zA-Z0-9]+", ""), @"([a-zA-Z0-9]{2})");
            byte[] bytes = new byte[matches.Count];

            for (int i=0; i < matches.Count;i++)
            {
                bytes[i] = Convert.ToByte(matches[i].Value, 16);
            }

            return bytes;
        }

        public static string Decode7bit(byte[] bytes, int pos, int len)
        {
            string s = string.Empty;
            int iByte = 0;
            int iBits = 0;
            int value;
            int p;
            for (p = 0; s.Length < len; p++)
            {
                // Byte p is shifted left by p%7 and ORed with the bits carried from earlier bytes;
                // the low 7 bits form one character and the rest carry into iByte. A first byte
                // 0xC1 yields 'A' and carries 1.
                iByte = (value = iByte | bytes[p + pos] << (iBits = p % 7)) >> 7;
                s += char.ConvertFromUtf32(0x7f & value);
                // After every 7 bytes the carried bits form a complete eighth character, so 7
                // bytes yield 8 characters; it is added only while fewer than len characters have
                // been read, so bytes must hold enough data from pos for len characters.
                if (6== iBits && s.Length < len)
                {
                    s += char.ConvertFromUtf32(iByte);
                    iByte = 0;
                }
            }
            return s;
        }

        public static byte[] Encode7bit(string val){
           // The size is only an initial capacity; the stack holds one byte per output octet.
           var buff = new Stack<byte>((int)Math.Ceiling(0.875 * val.Length));
           int c = 0, length=0, position=0;
           while (position < val.Length)
           {
               c = val[position];
               // For every character but the first of each group of 8, its low `length` bits fill
               // the top of the previous octet. For "AB", 'B' (0x42) adds 0 to 0x41 and pushes
               // 0x21, giving 41 21.
               if (0 != (length = position & 7)) buff.Push((byte)(buff.Pop() | ((c & ~(-1 << length)) << (8 - length))));
               if (7 != length)
                   buff.Push((byte)(c >> length));
               position++;
           }
           byte[] result = buff.ToArray();
           // Stack.ToArray lists the last pushed byte first, so the array is reversed into write
           // order.
           Array.Reverse(result);
           return result;
       }

        public static string ComposeADN(string name, string number)
        {
                return  ComposeName(name) + ComposeNumber(number); 
        }


        public static string ComposeName(string name)
        {
            StringBuilder strBuild = new StringBuilder();
            char[] allChar = name.ToCharArray();
            // Either branch yields 32 hex digits: ASCII is cut to 16 bytes, while UTF-16 is cut to
            // 14 bytes (7 characters) behind the 80 prefix.
            if (Array.TrueForAll<char>(allChar, c => c < 128))
            {
                while (Encoding.ASCII.GetByteCount(name) > 16) name = name.Substring(0, name.Length - 1);

                strBuild.Append(BytesToHex(Encoding.ASCII.GetBytes(name)).PadRight(32, 'F')); 
            }
            else
            {
                strBuild.Append("80");
                while (Encoding.BigEndianUnicode.GetByteCount(name) > 15) name = name.Substring(0, name.Length - 1);

                strBuild.Append(BytesToHex(Encoding.BigEndianUnicode.GetBytes(name)).PadRight(30,'F')); 
            }


            return strBuild.ToString();
        }

        public static string ComposeNumber(string number)
        {
            var queue = new Queue<char>(number.ToCharArray());
            // An empty number makes Peek throw.
            var first = queue.Peek();
            if (first == '+')
            {
                queue.Dequeue(); // remove +
            }
            // BCD digits, '*' as A and '#' as B, cut to the 20 that the field holds.
            string digits = new string(queue.ToArray()).Replace('*', 'A').Replace('#', 'B');
            if (digits.Length > 20) digits = digits.Substring(0, 20);
            digits = digits.PadRight(digits.Length + digits.Length % 2, 'F');

            StringBuilder strBuild = new StringBuilder();
            // The count covers the digit bytes plus the type byte; for "+12345" the digits become
            // "12345F", so the count is 04, the type is 91, and the result is "04912143F5" padded
            // to 28.
            strBuild.Append((digits.Length / 2 + 1).ToString("X2"));
            strBuild.Append(first == '+' ? "91" : "81");
            for (int i = 0; i < digits.Length; i += 2)
            {
                // Each pair is written low digit first.
                strBuild.Append(digits[i + 1]).Append(digits[i]);
            }

            // Unused BCD bytes, then the capability/configuration and extension1 identifiers, are FF.
            return strBuild.ToString().PadRight(28, 'F');
        
        }

    }
}
