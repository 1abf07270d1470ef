/*
 * Reads a flag byte and then the rest of the stream, sizing the buffer from stream.Length. When
 * flag bit 0 is set, bytes 0–7 are the DES IV and bytes 8–15 the key, and everything after them is
 * decrypted with the provider's default CBC mode and PKCS7 padding. Otherwise the bytes are
 * returned as read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace Aztec
{
    internal class ResourceDecryptor
    {
        public ResourceDecryptor()
        {
        }

        internal static byte[] DecryptPayload(Stream stream)
        {
            byte flags = (byte)stream.ReadByte();
            byte[] data = new byte[stream.Length - 1L];
            stream.Read(data, 0, data.Length);
            if ((flags & 1) != 0)
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                Buffer.BlockCopy(data, 0, iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                Buffer.BlockCopy(data, 8, key, 0, 8);
                bool keyIsEmpty = true;
                foreach (byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }
                // When all eight key bytes are zero, the assembly's public key token is used as
                // the key instead.
                if (keyIsEmpty)
                {
                    key = Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
                }
                des.Key = key;
                data = des.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
            }
            return data;
        }
    }
}
