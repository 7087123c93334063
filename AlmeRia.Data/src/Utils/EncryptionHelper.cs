using System.Security.Cryptography;

namespace AlmeRia.Data.Utils;

public static class EncryptionHelper
{
    /// <summary>
    /// Input an HASH ID of a component and this method will return a 32-byte key as Base64 using the Rfc2898DeriveBytes
    /// </summary>
    /// <param name="hash"> An ID that this method will use to generate a key. </param>
    /// <returns> A 32-byte key encoded as Base64. </returns>
    public static string GenerateCryptoKey(string hash)
    {

        //Generate a key using the Rfc2898DeriveBytes class
        byte[] key = new byte[32]; // 32 bytes = 256 bits
        // The salt buffer is fixed and the iteration count is constant, so the same hash always
        // derives the same key on every machine and run.
        using (var generator = new Rfc2898DeriveBytes(hash, key, 10000))
        {
            // 32 derived bytes always encode to a 44-character Base64 string.
            return Convert.ToBase64String(generator.GetBytes(32));
        }
    }
}
