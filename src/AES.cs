/*
 * AES-256 (CBC, PKCS7) of a string, as base64 text: the format of the save files DataIO writes.
 * A fresh IV is made for each encryption and kept in front of the cipher bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class AES
{
    private const string KEY = "DinoCardBattle-SaveData-Key-2018";

    private static Aes Create()
    {
        Aes aes = Aes.Create();
        aes.KeySize = 256;
        aes.Key = Encoding.UTF8.GetBytes(KEY);
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }

    public static string encryptAES256(string _plain)
    {
        using (Aes aes = Create())
        using (MemoryStream stream = new MemoryStream())
        {
            aes.GenerateIV();
            stream.Write(aes.IV, 0, aes.IV.Length);

            using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
            {
                byte[] plain = Encoding.UTF8.GetBytes(_plain);
                crypto.Write(plain, 0, plain.Length);
            }

            return Convert.ToBase64String(stream.ToArray());
        }
    }

    public static string decryptAES256(string _cipher)
    {
        byte[] data = Convert.FromBase64String(_cipher);

        using (Aes aes = Create())
        {
            byte[] iv = new byte[aes.BlockSize / 8];
            Array.Copy(data, iv, iv.Length);
            aes.IV = iv;

            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
