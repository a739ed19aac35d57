using System;
using System.Linq;
using System.Text;

/**
 *
 * This is a holding place for hashing methods.
 * Hashes a password
 * 
 * 
 */
using System.Security.Cryptography;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    /// <summary>
    /// Password hash: the input is interleaved with a fixed string, then MD5 is applied twice,
    /// giving 32 lowercase hex characters.
    /// </summary>
    public class ValtelixHash
    {
        static string tempHolder = "HASH_PEPPER_PLACEHOLDER";
        public static string md5(string s)
        {
            //Remove any newline or carriage returns that might have been added by the APIs.
            s = s.Replace(Environment.NewLine, "");
            // Line breaks are stripped before merging, so "abc\r\n" and "abc" hash the same. A
            // null input throws here.
            s = s.Replace("\n", "");
            s = s.Replace("\r", "");
            // Both rounds use this local, which hides the static field of the same name.
            string tempHolder = "HASH_PEPPER_PLACEHOLDER";
            char[] tempArray1 = s.ToCharArray();
            char[] tempArray2 = tempHolder.ToCharArray();
            string tempMerger = "";
            int tempSourceCounter = 0;//The position in tempArray1
            int tempParameterCounter = 0;//The position in tempArray2

            // This takes one fixed character, then one input character while any remain, and
            // appends leftover input afterwards. With "XYZ" as the fixed string, "ab" gives
            // "XaYbZ" and "abcd" gives "XaYbZcd".
            for (int i = 0; i < tempArray2.Length; ++i)
            {
                tempMerger = tempMerger + tempArray2[i];
                if (tempArray1.Length >= (tempSourceCounter + 1))//If there is more of the passwordHash to come from
                {
                    tempMerger = tempMerger + tempArray1[tempSourceCounter];
                    ++tempSourceCounter;
                }

                ++tempParameterCounter;
            }
            for (int k = tempSourceCounter; k < tempArray1.Length; ++k)//Add the remaining source
            {
                tempMerger = tempMerger + tempArray1[k];
            }

            String output = "UNABLE TO HASH PASSWORD ATTEMPT";
            try
            {
                output = GetMd5Hash(tempMerger);
                // The second round hashes the hex digest with the fixed string appended.
                output = GetMd5Hash(output + tempHolder);
            }
            catch (Exception ex)
            {
                // The error is logged to the console and rethrown, so callers get the exception,
                // not the fallback text.
                Console.WriteLine(ex.ToString());
                throw;
            }
            return output;
        }

        private static string GetMd5Hash(string input)
        {
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase hex digits per byte, so 16 bytes always yield 32
                // characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }
    }
}
