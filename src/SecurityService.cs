using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the bodies exchanged with the game server, both ways. Scheme: AES-256-CBC with PKCS7
/// padding; the AES key is the SHA-256 of the UTF-8 bytes of the key string; every message gets a
/// random 16-byte IV, sent in front of the cipher text; the wire form is Base64 of IV + cipher text.
/// Text that does not decrypt with the key gives an empty string, which the callers treat as no
/// reply.
/// </summary>
public static class SecurityService
{
    public static string EncryptStringToBase64(string plain, string key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            byte[] iv = RandomNumberGenerator.GetBytes(16);
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), iv);
            byte[] wire = new byte[iv.Length + cipher.Length];
            iv.CopyTo(wire, 0);
            cipher.CopyTo(wire, iv.Length);
            return Convert.ToBase64String(wire);
        }
    }

    public static string DecryptStringFromBase64(string cipher, string key)
    {
        try
        {
            byte[] wire = Convert.FromBase64String(cipher);
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
                byte[] plain = aes.DecryptCbc(wire.AsSpan(16), wire.AsSpan(0, 16));
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException)
        {
            return string.Empty;
        }
    }
}
