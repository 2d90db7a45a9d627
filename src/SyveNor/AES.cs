/*
 * Encrypts and decrypts files with AES, using a key and IV derived only from the password. Each
 * call turns the password into a 32-byte key and a 16-byte IV through the base GetKey and GetIV
 * helpers. It then builds a transform from the shared Aes object and hands it to the base class,
 * which streams the input file through it into the output file. Because the derivation is
 * deterministic, Decrypt recreates the same key and IV that Encrypt used for that password.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace SyveNor
{
    public class AES : BaseEncryption
    {
        // static instance of our encryptor
        static AES mInstance;

        // Crypto object that will do the actual encrypting
        Aes m_CryptoAgent = Aes.Create();

        /// <summary>
        /// Builds the instance on the first call and returns that same object on every later call,
        /// so all callers share one m_CryptoAgent.
        /// </summary>
        public static AES Create()
        {
            if (mInstance == null) {
                mInstance = new AES();
            }

            return mInstance; 
        }

        /// <summary>
        /// Object constructor.
        /// </summary>
        AES() 
        {
        }

        /// <summary>
        /// These size properties pass straight through to the wrapped Aes object.
        /// </summary>
        public override KeySizes[] LegalKeySizes => m_CryptoAgent.LegalKeySizes;

        public override KeySizes[] LegalBlockSizes => m_CryptoAgent.LegalBlockSizes;

        public override int BlockSize => m_CryptoAgent.BlockSize;

        public override int KeySize => m_CryptoAgent.KeySize;

        /// <summary>
        /// The key and IV are rebuilt from the password on each call, so no key material is stored
        /// between calls.
        /// </summary>
        public override void Encrypt(string inputFilePath, string outputFilePath, string password)
        {
            // create a crypto transform
            ICryptoTransform encryptor = m_CryptoAgent.CreateEncryptor(GetKey(password), GetIV(password));

            base.PerformEncryption(encryptor, inputFilePath, outputFilePath);
        }

        public override void Decrypt(string inputFilePath, string outputFilePath, string password)
        {
            // create a crypto transform
            ICryptoTransform decryptor = m_CryptoAgent.CreateDecryptor(GetKey(password), GetIV(password));

            base.PerformDecryption(decryptor, inputFilePath, outputFilePath);
        }

        /// <summary>
        /// The progress reporter and token go unchanged to the base method, and the result is its
        /// measured elapsed time.
        /// </summary>
        public override async Task<TimeSpan> EncryptAsync(string inputFilePath, string outputFilePath, string password, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
        {
            ICryptoTransform encryptor = m_CryptoAgent.CreateEncryptor(GetKey(password), GetIV(password));

            var elapsed = await base.PerformEncryptionAsync(encryptor, inputFilePath, outputFilePath, progress, token);

            return elapsed;
        }

        public override async Task<TimeSpan> DecryptAsync(string inputFilePath, string outputFilePath, string password, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
        {
            // create a crypto transform
            ICryptoTransform decryptor = m_CryptoAgent.CreateDecryptor(GetKey(password), GetIV(password));

            var elapsed = await base.PerformDecryptionAsync(decryptor, inputFilePath, outputFilePath, progress, token);

            return elapsed;
        }

        private byte[] GetKey(string password)
        {
            // 256 / 8 gives 32 bytes, a 256-bit key.
            return GetKey(password, 256 / 8);
        }

        private byte[] GetIV(string password) 
        {
            // 128 / 8 gives 16 bytes, the size of one 128-bit AES block.
            return GetIV(password, 128 / 8);
        }
    }
}
