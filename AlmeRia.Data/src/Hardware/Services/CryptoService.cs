using System.Security.Cryptography;
using System.Text;

namespace AlmeRia.Data.Hardware.Services
{
    public static class CryptoService
    {
        // Chave fixa codificada (16, 24 ou 32 bytes para uso com AES)
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER!"); // 16 caracteres para AES-128

        /// <summary>
        /// Criptografa o texto usando AES com a chave fixa.
        /// </summary>
        /// <param name="plainText">Texto a ser criptografado.</param>
        /// <returns>Texto criptografado em Base64.</returns>
        public static string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                // A fresh IV per call makes equal inputs give different outputs; the reader must
                // take the first 16 bytes as the IV.
                aes.GenerateIV(); // Gera um IV aleatório para cada criptografia

                using (var ms = new MemoryStream())
                {
                    // Escreve o IV no início do fluxo
                    ms.Write(aes.IV, 0, aes.IV.Length);

                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    using (var sw = new StreamWriter(cs))
                    {
                        // The writer must be disposed before ms.ToArray() so the CryptoStream
                        // flushes its final padded block.
                        sw.Write(plainText);
                    }

                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
    }
}
