/*
 * Encrypts a string with AES, deriving both the key and the IV from the "EncryptionKey" app
 * setting, and returns the ciphertext as Base64.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    /// <summary>
    /// 加密类（可逆加密，密钥取自 appSettings "EncryptionKey"）
    /// </summary>
    public class DoEncryption
    {
        /// <summary>
        /// 加密文本，返回Base64串
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string EnCode(string text)
        {
            byte[] key = Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["EncryptionKey"] ?? "");
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            using (MD5 md5 = MD5.Create())
            {
                // SHA-256 gives 32 bytes, so the cipher always runs as AES-256 whatever the
                // setting's length.
                aes.Key = sha.ComputeHash(key);
                // MD5 gives 16 bytes, the AES block size an IV must have.
                aes.IV = md5.ComputeHash(key);
                byte[] plain = Encoding.UTF8.GetBytes(text ?? "");
                // With the default CBC mode and PKCS7 padding, 5 UTF-8 bytes pad to 16, which
                // gives 24 Base64 characters.
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
