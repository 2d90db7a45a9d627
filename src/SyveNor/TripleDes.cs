using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace SyveNor
{
    /// <summary>
    /// Provides Triple Data Encryption Standard (3DES) encryption and decryption methods.
    /// </summary>
    public class TripleDes : BaseEncryption
    {
        private static TripleDes mInstance;
        /// <summary>
        /// The one agent is shared by every caller of Create(). Keys and IVs are passed per call,
        /// so its own Key and IV are never set here.
        /// </summary>
        private TripleDES m_CryptoAgent = TripleDES.Create();

        /// <summary>
        /// The constructor is private, so instances come only from Create().
        /// </summary>
        private TripleDes() { }

        /// <summary>
        /// Provides a Singleton interface to this object. 
        /// <para>Use this method to obtain an instance of this object.</para>
        /// </summary>
        /// <returns></returns>
        public static TripleDes Create()
        {
            // The instance is built on first use and the same object is returned after that.
            if (mInstance == null)
            {
                mInstance = new TripleDes();
            }

            return mInstance;
        }

        /// <summary>
        /// Gets an array that is the legal key sizes in bits for the 3DES algorithm.
        /// </summary>
        public override KeySizes[] LegalKeySizes => m_CryptoAgent.LegalKeySizes;

        /// <summary>
        /// Gets an array that is the legal block sizes in bits for the 3DES algorithm.
        /// </summary>
        public override KeySizes[] LegalBlockSizes => m_CryptoAgent.LegalBlockSizes;

        /// <summary>
        /// Gets an int that is the length in bits of a block. 
        /// </summary>
        public override int BlockSize => m_CryptoAgent.BlockSize;

        /// <summary>
        /// Gets an int that is the size, in bits, of the key used in the 3DES algorithm.
        /// </summary>
        public override int KeySize => m_CryptoAgent.KeySize;


        /// <summary>
        /// Encrypts a file, and writes the results to a file.
        /// </summary>
        /// <param name="inputFilePath">File to encrypt.</param>
        /// <param name="outputFilePath">Path to output file.</param>
        /// <param name="password">Unique password used to drive the encryption algorithm.</param>
        public override void Encrypt(string inputFilePath, string outputFilePath, string password)
        {
            // The key and IV both come from the password alone, so the same password always gives
            // the same key and IV. Decrypt rebuilds them the same way, so it needs the exact
            // password used here.
            ICryptoTransform encryptor = m_CryptoAgent.CreateEncryptor(GetKey(password), GetIV(password));

            PerformEncryption(encryptor, inputFilePath, outputFilePath);
        }

        /// <summary>
        /// Decrypts a file, and writes the results to a file.
        /// </summary>
        /// <param name="inputFilePath">The file to decrypt.</param>
        /// <param name="outputFilePath">The path to output the file.</param>
        /// <param name="password">Unique password used to drive the decryption algorithm.</param>
        public override void Decrypt(string inputFilePath, string outputFilePath, string password)
        {
            // This must derive the key and IV exactly as Encrypt does, or the output will not
            // match the original.
            ICryptoTransform decryptor = m_CryptoAgent.CreateDecryptor(GetKey(password), GetIV(password));

            PerformDecryption(decryptor, inputFilePath, outputFilePath);
        }

        /// <summary>
        /// Asynchrounously encrypts a file, and writes the results to a file.
        /// </summary>
        /// <param name="inputFilePath">The file to encrypt.</param>
        /// <param name="outputFilePath">The path to output the file.</param>
        /// <param name="password">Unique password used to drive the encryption algorithm.</param>
        /// <param name="progress">Used to report progress.</param>
        /// <param name="token">Used to cancel the operation.</param>
        /// <returns></returns>
        public async override Task<TimeSpan> EncryptAsync(string inputFilePath, string outputFilePath, string password,
                        IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
        {
            // The transform is built before the first await, so a bad key or IV throws before any
            // file work starts.
            ICryptoTransform encryptor = m_CryptoAgent.CreateEncryptor(GetKey(password), GetIV(password));

            return await PerformEncryptionAsync(encryptor, inputFilePath, outputFilePath, progress, token);
        }

        /// <summary>
        /// Aynchronously decrypts a file, and writes the results to a file.
        /// </summary>
        /// <param name="inputFilePath">The file to decrypt.</param>
        /// <param name="outputFilePath">The path to output the file.</param>
        /// <param name="password">Unique password used to drive the encryption algorithm.</param>
        /// <param name="progress">Used to report progress.</param>
        /// <param name="token">Used to cancel the operation.</param>
        /// <returns></returns>
        public async override Task<TimeSpan> DecryptAsync(string inputFilePath, string outputFilePath, string password,
                        IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
        {
            ICryptoTransform decryptor = m_CryptoAgent.CreateDecryptor(GetKey(password), GetIV(password));

            return await PerformDecryptionAsync(decryptor, inputFilePath, outputFilePath, progress, token);
        }

        /// <summary>
        /// 3 * sizeof(Int64) = 3 * 8 = 24 bytes = 192 bits, the three-key 3DES size.
        /// </summary>
        private byte[] GetKey(string password) => GetKey(password, 3 * sizeof(Int64));

        /// <summary>
        /// 8 bytes = 64 bits, which matches the 3DES block size the IV must equal.
        /// </summary>
        private byte[] GetIV(string password) => GetIV(password, 8);
    }
}
