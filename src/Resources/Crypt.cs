/*
 * Hashes text with SHA-256 and returns the hash as hex.
 */
using System.Security.Cryptography;
using System.Text;

namespace medicine.Resources
{
    public static class Crypt
    {
        /// <summary>
        /// Lowercase hex SHA-256 of the UTF-8 text.
        /// </summary>
        public static string sha256(string text)
        {
            // The hash object is disposed after use.
            using (var sha = SHA256.Create())
            {
                var sb = new StringBuilder();
                // Two hex digits per byte, so the 32-byte hash gives 64 characters.
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
