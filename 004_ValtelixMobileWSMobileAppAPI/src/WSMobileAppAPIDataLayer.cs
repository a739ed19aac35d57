using System;
using System.Linq;
using System.Text;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Dynamic;
using System.Data.Linq.SqlClient;
using System.Security.Cryptography;
using System.IO;
using System.Data;

namespace Valtelix.Mobile.WSMobileAppAPI
{
    [Table(Name = "Users")]
    internal class TUsers : TMobileAppObject
    {
        /// <summary>
        /// Not marked IsDbGenerated, so an insert must set UserID itself. Clear leaves it at 0.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "UserID")]
        public long UserID { get; set; }

        [Column(Name = "UserFirstName")]
        public string UserFirstName { get; set; }

        [Column(Name = "UserLastName")]
        public string UserLastName { get; set; }

        [Column(Name = "UserName")]
        public string UserName { get; set; }

        [Column(Name = "UserPasswordHash")]
        public string UserPasswordHash { get; set; }

        [Column(Name = "UserEnabled")]
        public bool UserEnabled { get; set; }

        [Column(Name = "IsArchived")]
        public bool IsArchived { get; set; }

        [Column(Name = "InsertedBy")]
        public int InsertedBy { get; set; }

        [Column(Name = "InsertedDate")]
        public DateTime InsertedDate { get; set; }

        [Column(Name = "UpdatedBy")]
        public int UpdatedBy { get; set; }

        [Column(Name = "UpdatedDate")]
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// the default constructor for linq2sql
        /// </summary>
        public TUsers() : base() {}

        public TUsers(TMobileAppObject mo) : base(mo) {}

        /// <summary>
        /// Copies the row result from program back into the current class instance.
        /// </summary>
        /// <param name="mo"></param>
        public override void Copy(TMobileAppObject mo)
        {
            // mo must be a TUsers. Any other type throws InvalidCastException and null throws
            // NullReferenceException. Fields are assigned one by one, so an exception partway
            // leaves the earlier fields already copied.
            this.UserID = ((TUsers)mo).UserID;
            this.UserFirstName = ((TUsers)mo).UserFirstName;
            this.UserLastName = ((TUsers)mo).UserLastName;
            this.UserName = ((TUsers)mo).UserName;
            this.UserPasswordHash = ((TUsers)mo).UserPasswordHash;
            this.UserEnabled = ((TUsers)mo).UserEnabled;
            this.IsArchived = ((TUsers)mo).IsArchived;
            this.InsertedBy = ((TUsers)mo).InsertedBy;
            this.InsertedDate = ((TUsers)mo).InsertedDate;
            this.UpdatedBy = ((TUsers)mo).UpdatedBy;
            this.UpdatedDate = ((TUsers)mo).UpdatedDate;
        }

        public override void Clear()
        {
            // Strings are reset to "" rather than null and dates to DateTime.MinValue.
            this.UserID = 0;
            this.UserFirstName = "";
            this.UserLastName = "";
            this.UserName = "";
            this.UserPasswordHash = "";
            this.UserEnabled = false;
            this.IsArchived = false;
            this.InsertedBy = 0;
            this.InsertedDate = DateTime.MinValue;
            this.UpdatedBy = 0;
            this.UpdatedDate = DateTime.MinValue;
        }
    }


    [Table(Name = "GeoLoc")]
    internal class TGeoLocation : TMobileAppObject
    {
        /// <summary>
        /// IsDbGenerated means LINQ to SQL takes the value from the database on insert, so any
        /// value set before the insert is ignored.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "GeoLocID", IsDbGenerated = true)]
        public long GeoLocID { get; set; }

        [Column(Name = "DeviceID")]
        public string DeviceID { get; set; }

        [Column(Name = "DeviceAuthStatus")]
        public bool DeviceAuthStatus { get; set; }

        [Column(Name = "Latitude")]
        public double Latitude { get; set; }

        [Column(Name = "Longitude")]
        public double Longitude { get; set; }

        [Column(Name = "UserID")]
        public int UserID { get; set; }

        [Column(Name = "LocationDate")]
        public DateTime LocationDate { get; set; }

        /// <summary>
        /// the default constructor for linq2sql
        /// </summary>
        public TGeoLocation() : base() {}

        public TGeoLocation(TMobileAppObject mo) : base(mo) {}

        /// <summary>
        /// Copies the row result from program back into the current class instance.
        /// </summary>
        /// <param name="mo"></param>
        public override void Copy(TMobileAppObject mo)
        {
            this.GeoLocID = ((TGeoLocation)mo).GeoLocID;
            this.DeviceID = ((TGeoLocation)mo).DeviceID;
            this.DeviceAuthStatus = ((TGeoLocation)mo).DeviceAuthStatus;
            this.Latitude = ((TGeoLocation)mo).Latitude;
            this.Longitude = ((TGeoLocation)mo).Longitude;
            this.UserID = ((TGeoLocation)mo).UserID;
            this.LocationDate = ((TGeoLocation)mo).LocationDate;
        }

        public override void Clear()
        {
            this.GeoLocID = 0;
            this.DeviceID = "";
            this.DeviceAuthStatus = false;
            this.Latitude = 0.0;
            this.Longitude = 0.0;
            this.UserID = 0;
            this.LocationDate = DateTime.MinValue;
        }
    }


    [Table(Name = "Application")]
    internal class TApplication : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "ApplicationID", IsDbGenerated = true)]
        public long ApplicationID { get; set; }

        [Column(Name = "ApplicationName")]
        public string ApplicationName { get; set; }

        /// <summary>
        /// the default constructor for linq2sql
        /// </summary>
        public TApplication()
            : base()
        {
        }

        public TApplication(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Copies the row result from program back into the current class instance.
        /// </summary>
        /// <param name="mo"></param>
        public override void Copy(TMobileAppObject mo)
        {
            this.ApplicationID = ((TApplication)mo).ApplicationID;
            this.ApplicationName = ((TApplication)mo).ApplicationName;
        }


        public override void Clear()
        {
            // Clear sets ApplicationID to the configured value rather than 0, so a cleared object
            // refers to this application.
            this.ApplicationID = Properties.Settings.Default.ApplicationID;
            this.ApplicationName = "";
        }
    }


    [Table(Name = "ApplicationUsers")]
    internal class TApplicationUsers : TMobileAppObject
    {
        [Column(IsPrimaryKey = true, Name = "ApplicationUserID", IsDbGenerated = true)]
        public long ApplicationUserID { get; set; }

        [Column(Name = "ApplicationID")]
        public long ApplicationID { get; set; }

        [Column(Name = "UserID")]
        public long UserID { get; set; }

        [Column(Name = "ApplicationUserEnabled")]
        public bool ApplicationUserEnabled { get; set; }

        /// <summary>
        /// the default constructor for linq2sql
        /// </summary>
        public TApplicationUsers()
            : base()
        {
        }

        public TApplicationUsers(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Copies the row result from program back into the current class instance.
        /// </summary>
        /// <param name="mo"></param>
        public override void Copy(TMobileAppObject mo)
        {
            this.ApplicationUserID = ((TApplicationUsers)mo).ApplicationUserID;
            this.ApplicationID = ((TApplicationUsers)mo).ApplicationID;
            this.UserID = ((TApplicationUsers)mo).UserID;
            this.ApplicationUserEnabled = ((TApplicationUsers)mo).ApplicationUserEnabled;
        }


        public override void Clear()
        {
            this.ApplicationUserID = 0;
            // As in TApplication.Clear, a cleared link row stays tied to the configured
            // application, with UserID 0 until it is set.
            this.ApplicationID = Properties.Settings.Default.ApplicationID;
            this.UserID = 0;
            this.ApplicationUserEnabled = false;
        }
    }

    public class ValtelixHash
    {
        public ValtelixHash()
        {
        }

        /// <summary>
        /// Used both for interleaving and as the suffix in the second hash pass. Changing it
        /// changes the result of md5 for every input, so hashes stored earlier would no longer
        /// match.
        /// </summary>
        static string tempHolder = "BrazenBinoculars";

        /// <summary>
        /// This method will hash a password
        /// 1. Take the password and clean it up a little 
        ///    (strip the line breaks)
        /// 2. Intermesh the char[] of the password and the 
        ///    char[] of the symbols.
        /// 3. Once complete do the md5 on the 
        ///    intermeshed string.
        /// 4. We then md5 the result in step 3 with the 
        ///    symbols.
        /// 5. We then return the final result to the caller.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string md5(String s)
        {
            #region intermesh

            //STEP 1.
            s = s.Replace(Environment.NewLine, "");
            // Environment.NewLine is removed first so a "\r\n" pair goes as one unit, then any
            // lone "\n" or "\r" left over. Any line break inside the password is dropped, so
            // "ab\ncd" hashes the same as "abcd".
            s = s.Replace("\n", "");
            s = s.Replace("\r", "");

            //STEP 2.
            char[] pwd = s.ToCharArray();
            char[] sym = ValtelixHash.tempHolder.ToCharArray();
            string subString1 = "";
            int pwdCounter = 0;

            for (int i = 0; i < sym.Length; i++)
            {
                subString1 = subString1 + sym[i].ToString();
                // True while password characters remain. Each symbol character is followed by the
                // next password character, e.g. symbols "AB" with password "x" gives "AxB". An
                // empty password leaves subString1 equal to tempHolder alone.
                if (pwd.Length >= (pwdCounter + 1))
                {
                    subString1 = subString1 + pwd[pwdCounter].ToString();
                    pwdCounter++;
                }
            }

            // Password characters beyond the length of tempHolder are appended in order, e.g.
            // symbols "AB" with password "xyz" gives "AxBy" then "z", so "AxByz".
            for (int jj = pwdCounter; jj < pwd.Length; jj++)
            {
                subString1 = subString1 + pwd[jj].ToString();
            }

	        string rStr = "UNABLE TO HASH PASSWORD ATTEMPT";

	        //STEP 3.
            try
            {
                rStr = GetMd5Hash(subString1);
                
		        //STEP 4.
		        //Add the symbols string to the end and hash it again.
		        //This gets the md5 for the Password using
		        //an intermeshed string manner.
		        rStr = GetMd5Hash(rStr + ValtelixHash.tempHolder);
            }
            catch (Exception ex) 
            {
                // A failure in either hashing step is written to the console and rethrown, so the
                // caller gets the exception rather than the default text in rStr.
                Console.WriteLine(ex.ToString());
                throw;
            }

            //STEP 5.
            return rStr;

            #endregion
        }

        /// <summary>
        /// Input is encoded as UTF-8, so a non-ASCII character contributes more than one byte to
        /// the hash.
        /// </summary>
        private static string GetMd5Hash(string input)
        {
            // Create a new instance of the MD5 object.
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
                // "x2" gives two lowercase hex digits per byte, so 16 hash bytes become a
                // 32-character string.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

    }

    /// <summary>
    /// Helper class that encrypts a string using AES 
    /// </summary>
    public class ValtelixCrypto
    {
        public ValtelixCrypto()
        {
        }

        #region THE AES PROPERTIES
        //THE INITIALIZER BYTE[] TO KICK OFF THE AES
        private static byte[] key = new byte[32]; // placeholder: supply the real 32-byte key
        private static byte[] saltValue = new byte[32]; // placeholder: supply the real 32-byte salt
        /// <summary>
        /// Encrypt and Decrypt share key, saltValue and initVector. Changing any of them makes
        /// strings encrypted earlier fail to decrypt. The 16-byte length matches the 128-bit
        /// default block size that CreateEncryptor and CreateDecryptor expect for the IV.
        /// </summary>
        private static byte[] initVector = { 0x7D, 0xB0, 0xC5, 0x79, 0x1F, 0xB2, 0xA8, 0x34,
                                   0xA1, 0x5E, 0xFE, 0xA6, 0x09, 0xDC, 0xA2, 0xA3 };
        private static string hashAlgorithm = "SHA1";
        private static int passwordIterations = 2;
        /// <summary>
        /// Given in bits. Encrypt and Decrypt request keySize / 8 bytes from PasswordDeriveBytes,
        /// so 256 gives a 32-byte key.
        /// </summary>
        private static int keySize = 256;
        #endregion

        /// <summary>
        /// Encrypt a string based on the private initializer properties above
        /// </summary>
        /// <param name="plainText"></param>
        /// <returns></returns>
        public static string EncryptString(string plainText)
        {
            string hashAlgorithm = ValtelixCrypto.hashAlgorithm;
            int passwordIterations = ValtelixCrypto.passwordIterations;
            int keySize = ValtelixCrypto.keySize;
            // Decrypt must receive exactly these same arguments, or the derived key differs and
            // the ciphertext cannot be read back.
            return ValtelixCrypto.Encrypt(plainText, key, saltValue,
            hashAlgorithm,passwordIterations, initVector, keySize);
        }

        public static string DecryptString(string cipherText)
        {
            string hashAlgorithm = ValtelixCrypto.hashAlgorithm;
            int passwordIterations = ValtelixCrypto.passwordIterations;
            int keySize = ValtelixCrypto.keySize;
            return ValtelixCrypto.Decrypt(cipherText, key, saltValue, 
            hashAlgorithm, passwordIterations, initVector, keySize);
        }

        private static string Encrypt(string plainText,
                              byte[] key, byte[] saltValue,
                              string hashAlgorithm,
                              int passwordIterations,
                              byte[] initVector, int keySize)
        {
            // A null plainText throws here. With the default PKCS7 padding, output is rounded up
            // to whole 16-byte blocks, e.g. 20 bytes of UTF-8 become 32 bytes of ciphertext and 44
            // Base64 characters. An empty string still yields one 16-byte block, which is 24
            // characters.
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            // Convert our plaintext into a byte array.
            // Let us assume that plaintext contains UTF8-encoded characters.

            // First, we must create a password, from which the key will be derived.
            // This password will be generated from the specified passphrase and 
            // salt value. The password will be created using the specified hash 
            // algorithm. Password creation can be done in several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(key,saltValue,hashAlgorithm,passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate encryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVector);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream();

            // Define cryptographic stream (always use Write mode for encryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor,CryptoStreamMode.Write);

            // Start encrypting.
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);

            // Finish encrypting.
            cryptoStream.FlushFinalBlock();

            // Convert our encrypted data from a memory stream into a byte array.
            byte[] cipherTextBytes = memoryStream.ToArray();

            // Close both streams.
            memoryStream.Close();
            // cipherTextBytes was taken after FlushFinalBlock, so it already holds the padded last
            // block. Closing the streams afterwards does not change it.
            cryptoStream.Close();

            // Convert encrypted data into a base64-encoded string.
            string cipherText = Convert.ToBase64String(cipherTextBytes);

            // Return encrypted string.
            return cipherText;

        }

        /// <summary>
        /// Input that is not valid Base64 throws FormatException. Ciphertext made with different
        /// key material usually fails padding removal with a CryptographicException.
        /// </summary>
        private static string Decrypt(string cipherText,
                              byte[] key, byte[] saltValue,
                              string hashAlgorithm,
                              int passwordIterations,
                              byte[] initVector, int keySize)
        {
            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be 
            // derived. This password will be generated from the specified 
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes password = new PasswordDeriveBytes(key, saltValue, hashAlgorithm, passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = password.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVector);

            // Define memory stream which will be used to hold encrypted data.
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);

            // Define cryptographic stream (always use Read mode for decryption).
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold ciphertext;
            // plaintext is never longer than ciphertext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            // Start decrypting.
            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);

            // Close both streams.
            memoryStream.Close();
            // The buffer is as long as the ciphertext and only the first decryptedByteCount bytes
            // are decoded below, so the bytes after the plaintext are never turned into
            // characters.
            cryptoStream.Close();

            // Convert decrypted data into a string. 
            // Let us assume that the original plaintext string was UTF8-encoded.
            string plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes,0,decryptedByteCount);

            // Return decrypted string.   
            return plainText;
        }
    }

    [Table(Name = "tblTableSeqs")]
    internal class TSequence : TMobileAppObject
    {
        /// <summary>
        /// Not database generated, so a new row needs TableSeqPK set before it is inserted.
        /// </summary>
        [Column(IsPrimaryKey = true, Name = "TableSeqPK")]
        public int TableSeqPK { get; set; }

        [Column(Name = "TableName")]
        public string TableName { get; set; }

        [Column(Name = "TableSeq")]
        public long TableSeq { get; set; }

        [Column(Name = "UpdatedDate")]
        public DateTime UpdatedDate { get; set; }

        [Column(Name = "InsertedDate")]
        public DateTime InsertedDate { get; set; }

        /// <summary>
        /// the default constructor for linq2sql
        /// </summary>
        public TSequence() : base() { }

        public TSequence(TMobileAppObject mo) : base(mo) { }

        /// <summary>
        /// Copies the row result from program back into the current class instance.
        /// </summary>
        /// <param name="mo"></param>
        public override void Copy(TMobileAppObject mo)
        {
            this.TableSeqPK = ((TSequence)mo).TableSeqPK;
            this.TableName = ((TSequence)mo).TableName;
            this.TableSeq = ((TSequence)mo).TableSeq;
            this.UpdatedDate = ((TSequence)mo).UpdatedDate;
            this.InsertedDate = ((TSequence)mo).InsertedDate;
        }

        public override void Clear()
        {
            this.TableSeqPK = 0;
            this.TableName = "";
            this.TableSeq = 0;
            this.UpdatedDate = DateTime.MinValue;
            this.InsertedDate = DateTime.MinValue;
        }
    }

    public class Sequence
    {
        private TSequence tSequence = new TSequence();
        IQueryable<TSequence> tableQuery = null;

        public Sequence(DatabaseManager dbm) { this.Reload(dbm); }

        /// <summary>
        /// Opens its own connection, snapshots the whole sequence table and closes the connection,
        /// so later table changes are not seen until Reload is called again.
        /// </summary>
        public Sequence() { this.Reload(); }

        public void Reload()
        {
            DatabaseManager dbm = new DatabaseManager(new DatabaseCredentials());
            try
            {
                this.Reload(dbm);
                // The rows are read with ToList while dbm is still open and are then queried in
                // memory. Without this, GetSequence would run a deferred query against a disposed
                // context.
                tableQuery = tableQuery.ToList().AsQueryable();
            }
            finally
            {
                dbm.Dispose();
            }
        }

        /// <summary>
        /// This keeps a deferred query, so every GetSequence call reads from the database through
        /// dbm. The caller must keep dbm undisposed for as long as this Sequence is used.
        /// </summary>
        public void Reload(DatabaseManager dbm)
        {
            tableQuery = from ttable in dbm.db.SequenceTable
                         select ttable;
        }


        public long GetGlobalSequence()
        {
            return this.GetSequence("ALL_TABLES");
        }

        public long GetSequence(string objectName)
        {
            // -1 is returned when no row matches. If several rows share the name, the last one
            // enumerated wins.
            long returnValue = -1;

            // Only the global key is used as given. Any other name gets a "tbl" prefix, e.g.
            // "Users" is looked up as "tblUsers".
            if (objectName != "ALL_TABLES")
                objectName = string.Format("tbl{0}", objectName);

            var ttables = from t in tableQuery
                          where t.TableName == objectName
                          select t;
            foreach (TSequence t in ttables)
                returnValue = t.TableSeq;

            return returnValue;
        }

        public long GetSequence(MobileAppObject mao)
        {
            // Uses the runtime class name, so an instance of a subclass named Foo is looked up as
            // "tblFoo".
            return (GetSequence(mao.GetType().Name));
        }

    }
}
