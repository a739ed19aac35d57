using System;
using System.Linq;
using System.Text;

using System.IO;
using System.Security.Cryptography;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Define cryptography methods.
    /// </summary>
    public class ValtelixCrypto
    {
        #region Private constants

        // key bytes must match on both sides (placeholder, supply the shared key)
        private static byte[] key = new byte[32];

        // salt bytes must match on both sides (placeholder, supply the shared salt)
        private static byte[] saltValue = new byte[32];

        // initialization vector (you'll want to randomize this)
        private static byte[] initVector = new byte[] 
            {
                125,176,197,121,31,178,168,52,161,94,254,166,9,220,162,163
            };

        // hashing strength
        private static string hashAlgorithm = "SHA1";
        private static int passwordIterations = 2;

        // encryption strength
        private static int keySize = 256;


        #endregion

        /// <summary>
        /// Define a standard Encrypt method for simplified use.
        /// </summary>
        /// <param name="plainText">The text to be encrypted.</param>
        /// <returns>The encrypted data.</returns>
        public static string EncryptString(string plainText)
        {
            // Returns Base64 text. Both sides must use identical key, salt, IV, hash name,
            // iteration count and key size, and changing any constant here makes earlier
            // ciphertext unreadable.
            return Encrypt(plainText,
                key,
                saltValue,
                hashAlgorithm,
                passwordIterations,
                initVector,
                keySize);
        }

        /// <summary>
        /// Define a standard Decrypt method for simplified use.
        /// </summary>
        /// <param name="cipherText">The text to be decrypted.</param>
        /// <returns>The decrypted data.</returns>
        public static string DecryptString(string cipherText)
        {
            // Takes exactly the Base64 text produced by EncryptString with the same constants.
            return Decrypt(cipherText,
                key,
                saltValue,
                hashAlgorithm,
                passwordIterations,
                initVector,
                keySize);
        }

        #region Core methods

        /// <summary>
        /// keySize / 8 gives a 32-byte derived key. The 16-byte IV matches the default 128-bit
        /// block, and the default PKCS7 padding rounds up to whole blocks: 5 UTF-8 bytes become 16
        /// cipher bytes, or 24 Base64 characters. Null plainText throws.
        /// </summary>
        private static string Encrypt(string plainText,
            byte[] key, byte[] saltValue, string hashAlgorithm,
            int passwordIterations, byte[] initVector, int keySize)
        {
            // get a byte array from the text to be encrypted
            byte[] plainTextBytes = UTF8Encoding.UTF8.GetBytes(plainText);

            // construct a key used for encryption according to our settings
            PasswordDeriveBytes password = new PasswordDeriveBytes(key,
                saltValue, hashAlgorithm, passwordIterations);

            // construct the encryption key
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // instantiate the cryptography object. We're using the 
            // RijndaelManaged object
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // set the cipher mode
            symmetricKey.Mode = CipherMode.CBC;

            // create an automatic transform that can be used 
            // to encrypt our data
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(
                keyBytes, initVector);

            // used to house our encrypted value
            MemoryStream memoryStream = new MemoryStream();

            // this is the stream used for the encryption
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                encryptor, CryptoStreamMode.Write);

            // encrypt the data
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

            // needed to encrypt the data
            cryptoStream.FlushFinalBlock();
            // This read must follow FlushFinalBlock, or the last padded block is missing from the
            // output.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // close and release the open objects
            memoryStream.Close();
            // The final block is already flushed, so closing cryptoStream after the memory stream
            // writes nothing more.
            cryptoStream.Close();

            // return the encrypted value as a base64 encoded string
            string cipherText = Convert.ToBase64String(cipherTextBytes);
            return cipherText;
        }

        /// <summary>
        /// Text that is not Base64 throws FormatException; a mismatched key or altered data usually
        /// throws CryptographicException on the padding check.
        /// </summary>
        private static string Decrypt(string cipherText,
            byte[] key, byte[] saltValue, string hashAlgorithm,
            int passwordIterations, byte[] initVector, int keySize)
        {
            // get a byte array from the text to be decrypted
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // construct a key used for encryption according to our settings
            PasswordDeriveBytes password = new PasswordDeriveBytes(key,
                saltValue, hashAlgorithm, passwordIterations);

            // construct the encryption key
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // instantiate the cryptography object. We're using the 
            // RijndaelManaged object
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // set the cipher mode
            symmetricKey.Mode = CipherMode.CBC;

            // create an automatic transform that can be used 
            // to decrypt our data
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(
                keyBytes, initVector);

            // used to house our encrypted value
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

            // this is the stream used for the decryption
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                decryptor, CryptoStreamMode.Read);

            // decrypt the data
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            // Plaintext is never longer than the ciphertext, so the buffer is large enough. Only
            // the first decryptedByteCount bytes are decoded.
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0,
                plainTextBytes.Length);

            // close and release the open objects
            memoryStream.Close();
            cryptoStream.Close();
            // return the decrypted value as a string
            return UTF8Encoding.UTF8.GetString(plainTextBytes, 0,
                decryptedByteCount);
        }
        #endregion
    }
}
