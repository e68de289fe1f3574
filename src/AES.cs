/*
 * Encrypts and decrypts strings with AES-128 in CBC mode and PKCS7 padding, and carries the
 * ciphertext as Base64. Both methods use the UTF-8 bytes of the key string as the key and also as
 * the IV. Each method builds its own Rijndael instance, so text round-trips only when the same key
 * string is used on both sides.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class AES
{

    /// <summary>
    /// AES加密
    /// </summary>
    /// <param name="plainText">需要加密的明文</param>
    /// <param name="key">加密的key</param>
    /// <returns>编码后的Base64格式密文</returns>
    public static string AESEncrypt(string plainText, string key)
    {
        var rijndaelManaged = Rijndael.Create();
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        rijndaelManaged.Mode = CipherMode.CBC;

        // 将字符串转成数组
        Byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(plainText);
        // Assigning Key below changes KeySize to match that key's length. The same bytes also
        // become the IV, which must be 16 bytes for a 128-bit block, so the key string must encode
        // to exactly 16 UTF-8 bytes or the IV assignment throws.
        rijndaelManaged.KeySize = 128;
        rijndaelManaged.BlockSize = 128;
        // 获取密钥
        byte[] key_byte = System.Text.Encoding.UTF8.GetBytes(key);
        rijndaelManaged.Key = key_byte;
        rijndaelManaged.IV = key_byte;
        // 对字符串进行加密
        Byte[] encryptedBytes = null;
        using (MemoryStream mStream = new MemoryStream())
        {
            using (CryptoStream encryptStream = new CryptoStream(mStream, rijndaelManaged.CreateEncryptor(), CryptoStreamMode.Write))
            {
                encryptStream.Write(toEncryptArray, 0, toEncryptArray.Length);
                // FlushFinalBlock writes the last PKCS7-padded block, so the output is always
                // whole 16-byte blocks. For example, 5 plaintext bytes become 16 ciphertext bytes
                // and a 24-character Base64 string.
                encryptStream.FlushFinalBlock();
                // 一定要放在里面，不然会出错
                encryptedBytes = mStream.ToArray();
                encryptStream.Close();
                mStream.Close();
            }
        }

        // 将加密后的字符串转成字符串
        return Convert.ToBase64String(encryptedBytes);
    }

    /// <summary>
    /// AES解密
    /// </summary>
    /// <param name="encryptStr">需要解密的Base64格式密文</param>
    /// <param name="key">密钥</param>
    public static string AESDecrypt(string encryptStr, string key)
    {
        // The empty string is the result whenever decryption fails.
        String rStr = "";
        var rijndaelManaged = Rijndael.Create();

        // Any failure is swallowed here, such as invalid Base64, a key of the wrong length, or a
        // padding check that fails under a wrong key, and the method then returns an empty string.
        try
        {
            // 密匙
            byte[] key_bytes = System.Text.Encoding.UTF8.GetBytes(key);
            // 向量
            byte[] iv_bytes = System.Text.Encoding.UTF8.GetBytes(key);
            byte[] toDecryptArray = Convert.FromBase64String(encryptStr);
            rijndaelManaged.KeySize = 128;
            rijndaelManaged.BlockSize = 128;
            rijndaelManaged.Padding = PaddingMode.PKCS7;
            rijndaelManaged.Mode = CipherMode.CBC;
          
            using (MemoryStream mStream = new MemoryStream())
            {
                using (CryptoStream decryptStream = new CryptoStream(mStream, rijndaelManaged.CreateDecryptor(key_bytes, iv_bytes), CryptoStreamMode.Write))
                {
                    decryptStream.Write(toDecryptArray, 0, toDecryptArray.Length);
                    decryptStream.FlushFinalBlock();

                    rStr = System.Text.Encoding.UTF8.GetString(mStream.ToArray());
                }
            }
        }
        catch {

        }
        // Clear disposes the algorithm object and runs whether or not decryption succeeded.
        rijndaelManaged.Clear();
        return rStr;
    }

    public string secret = "YOUR_SECRET_HERE";
}
