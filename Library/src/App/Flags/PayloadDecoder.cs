/*
 * Turns a stream into bytes, using its first byte as flags. Bit 1 means the rest is DES-encrypted,
 * with the IV and key stored in its first 16 bytes. Bit 2 means the result is then
 * deflate-compressed, and both steps run in that order.
 */
namespace App.Flags
{
	class PayloadDecoder
	{
		public PayloadDecoder()
		{
		}

		internal static byte[] DecodePayload(System.IO.Stream stream)
		{
			byte flags = (byte)stream.ReadByte();
			byte[] data = new byte[stream.Length - 1];
			int readCount = stream.Read(data, 0, data.Length);
			if ((flags & 1) != 0)
			{
				System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				System.Buffer.BlockCopy(data, 0, iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				System.Buffer.BlockCopy(data, 8, key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte value in key)
				{
					if (value != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// An all-zero stored key is replaced by the executing assembly's public key token.
				if (keyIsEmpty)
				{
					key = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
				}
				des.Key = key;
				// Only the bytes after the 16-byte IV and key header are decrypted.
				data = des.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16);
			}
			if ((flags & 2) != 0)
			{
				// If inflating throws, the exception is swallowed and data is returned as it stood
				// before decompression.
				try
				{
					System.IO.MemoryStream input = new System.IO.MemoryStream(data);
					System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(input, System.IO.Compression.CompressionMode.Decompress);
					System.IO.MemoryStream output = new System.IO.MemoryStream((int)input.Length * 2);
					int bufferSize = 0x3E8;
					byte[] buffer = new byte[bufferSize];
					int count;
					do
					{
						count = inflater.Read(buffer, 0, bufferSize);
						if (count > 0)
						{
							output.Write(buffer, 0, count);
						}
					}
					while (count >= bufferSize);
					data = output.ToArray();
				}
				catch (System.Exception)
				{
				}
			}
			return data;
		}
	}
}
