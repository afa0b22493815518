/*
 * Encrypts and decrypts cookie text with DES in the provider's default CBC mode, using a fixed key
 * and IV. Encrypt turns the UTF-8 bytes into uppercase hex, two characters per byte. Decrypt
 * reverses those steps, so only text produced by Encrypt decodes back.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace QCHAT_Code
{
    /// <summary>
    /// COOKIE值的DES加密解密；密文为十六进制文本，可直接作为Cookie值
    /// </summary>
    public class des
    {
        private static byte[] Key = Encoding.ASCII.GetBytes("QcHaT#10");
        private static byte[] IV = Encoding.ASCII.GetBytes("qChAt$20");

        public des()
        {
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="str">明文</param>
        /// <returns>密文</returns>
        public string Encrypt(string str)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            byte[] input = Encoding.UTF8.GetBytes(str);
            // PKCS7 padding rounds the output up to whole 8-byte blocks. For example, a 5-byte
            // input becomes 8 bytes and 16 hex characters, and an empty string still gives one
            // full block.
            byte[] output = provider.CreateEncryptor(Key, IV).TransformFinalBlock(input, 0, input.Length);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in output)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="str">密文</param>
        /// <returns>明文</returns>
        public string Decrypt(string str)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            byte[] input = new byte[str.Length / 2];
            for (int i = 0; i < input.Length; i++)
            {
                // Each byte comes from two hex characters, so a non-hex pair throws
                // FormatException.
                input[i] = Convert.ToByte(str.Substring(i * 2, 2), 16);
            }
            byte[] output = provider.CreateDecryptor(Key, IV).TransformFinalBlock(input, 0, input.Length);
            return Encoding.UTF8.GetString(output);
        }
    }
}
