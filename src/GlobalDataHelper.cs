/*
 * Returns an AES instance set to CBC mode with PKCS7 padding, whose key and IV are the ASCII bytes
 * of the two constants above.
 */
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 存档加密用的算法。每次返回新的对象，密钥和向量固定，所以上次写的存档下次还能读。
/// </summary>
public static class GlobalDataHelper
{
    // AES-256 的密钥（32 字节）和向量（16 字节）
    private const string DATA_KEY = "IdleRpgSaveData#Key@2018-Fantasy";
    private const string DATA_IV = "IdleRpgSave#IV16";

    public static SymmetricAlgorithm DataEncryptAlgorithm()
    {
        Aes aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        // ASCII gives one byte per character, so a string of another length makes this setter
        // throw.
        aes.Key = Encoding.ASCII.GetBytes(DATA_KEY);
        aes.IV = Encoding.ASCII.GetBytes(DATA_IV);
        return aes;
    }
}
