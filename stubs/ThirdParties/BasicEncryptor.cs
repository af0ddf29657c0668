// Stand-in for the third-party text encryptor, written from MathRunServer: a deterministic AES
// encryption of the text under a fixed key, returned as base64. Nothing decrypts.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ThirdParties
{
    public static class BasicEncryptor
    {
        // 32 characters, so its bytes are an AES-256 key as they are.
        private const string Passphrase = "MathRun server request key 2016!";

        // useHashing: the key is the SHA-256 hash of the passphrase instead of its bytes.
        public static string Encrypt(string text, bool useHashing)
        {
            byte[] passphrase = Encoding.UTF8.GetBytes(Passphrase);
            using (var aes = Aes.Create())
            {
                aes.Key = useHashing ? SHA256.HashData(passphrase) : passphrase;
                return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7));
            }
        }
    }
}
