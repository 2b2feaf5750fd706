// Replacement for easy.Crypto: AES-GCM with the 32-character key as a 256-bit key; the random nonce
// and the tag are kept before the ciphertext, so a wrong key or foreign bytes throw.
using System;
using System.Security.Cryptography;
using System.Text;

namespace easy
{
    public static class Crypto
    {
        public static byte[] encrypt(string text, string key)
        {
            var plain = Encoding.UTF8.GetBytes(text);
            var data = new byte[28 + plain.Length];
            RandomNumberGenerator.Fill(data.AsSpan(0, 12));
            using (var aes = new AesGcm(Encoding.UTF8.GetBytes(key), 16))
                aes.Encrypt(data.AsSpan(0, 12), plain, data.AsSpan(28), data.AsSpan(12, 16));
            return data;
        }

        public static string decrypt(byte[] data, string key)
        {
            var plain = new byte[data.Length - 28];
            using (var aes = new AesGcm(Encoding.UTF8.GetBytes(key), 16))
                aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(28), data.AsSpan(12, 16), plain);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
