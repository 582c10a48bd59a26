// Stand-in for easy.Crypto: AES-256 (CBC, PKCS7) with the 32-character key's UTF-8 bytes as the
// key; the cipher text is a random 16-byte IV followed by the encrypted UTF-8 text. This is the
// save export's file format.
using System;
using System.Security.Cryptography;
using System.Text;

namespace easy
{
	public static class Crypto
	{
		public static byte[] encrypt(string plainText, string key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(key);
				aes.GenerateIV();
				byte[] iv = aes.IV;
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv, PaddingMode.PKCS7);
				byte[] result = new byte[iv.Length + cipher.Length];
				Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
				Buffer.BlockCopy(cipher, 0, result, iv.Length, cipher.Length);
				return result;
			}
		}

		public static string decrypt(byte[] cipher, string key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(key);
				int ivLength = aes.BlockSize / 8;
				byte[] iv = new byte[ivLength];
				Buffer.BlockCopy(cipher, 0, iv, 0, ivLength);
				byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(cipher, ivLength, cipher.Length - ivLength), iv, PaddingMode.PKCS7);
				return Encoding.UTF8.GetString(plain);
			}
		}
	}
}
