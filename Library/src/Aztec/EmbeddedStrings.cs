/*
 * Returns strings from a byte payload that is loaded on the first call from a manifest resource,
 * whose name is the assembly name written twice, and passed through
 * ResourceDecryptor.DecryptPayload. The offset points at a length prefix, followed by that many
 * bytes holding UTF-16 characters low byte first. Each result is interned.
 */
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Aztec
{
    internal class EmbeddedStrings
    {
        internal static byte[] Payload;

        public EmbeddedStrings()
        {
        }

        internal static string ReadString(int offset)
        {
            string result;
            if (Payload == null)
            {
                var executingAssembly = Assembly.GetExecutingAssembly();
                Stream stream = executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + executingAssembly.GetName().Name);
                Payload = ResourceDecryptor.DecryptPayload(stream);
            }
            int length = 0;
            // The top bits choose the prefix form: 0xxxxxxx is a one-byte length up to 127,
            // 10xxxxxx a two-byte length of 14 bits, and 11xxxxxx a four-byte length of 30 bits.
            // E.g. bytes 0x81 0x02 give (1 << 8) | 2 = 258.
            if ((Payload[offset] & 128) == 0)
            {
                length = (int)Payload[offset];
                offset++;
            }
            else
            {
                if ((Payload[offset] & 64) == 0)
                {
                    length = (int)(Payload[offset] & unchecked((byte)~128)) << 8;
                    length |= (int)Payload[offset + 1];
                    offset += 2;
                }
                else
                {
                    length = (int)(Payload[offset] & unchecked((byte)~192)) << 24;
                    length |= (int)Payload[offset + 1] << 16;
                    length |= (int)Payload[offset + 2] << 8;
                    length |= (int)Payload[offset + 3];
                    offset += 4;
                }
            }
            // The length counts bytes, so length / 2 characters are built, two bytes each.
            if (length < 1)
            {
                result = string.Empty;
            }
            else
            {
                char[] chars = new char[length / 2];
                int index = 0;
                for (int i = offset; i < offset + length; i += 2)
                {
                    chars[index++] = (char)(Payload[i] | Payload[i + 1] << 8);
                }
                var text = new string(chars);
                result = string.Intern(text);
            }
            return result;
        }
    }
}
