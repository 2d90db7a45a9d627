using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SyveNor
{
    /// <summary>
    /// Base class for all algorithms provided by this library
    /// </summary>
    public abstract class BaseEncryption
    {
        // Our constructor.  Protected so only derived algorithms can create instances.
        protected BaseEncryption()
        {
        }

        #region Abstract Declarations...
        /// <summary>
        /// Encrypt a file.
        /// </summary>
        /// <param name="inputFilePath">The file to encrypt.</param>
        /// <param name="outputFilePath">Where to put the encrypted result.</param>
        /// <param name="password">The password to encrypt with.</param>
        public abstract void Encrypt(string inputFilePath, string outputFilePath, string password);

        /// <summary>
        /// Decrypts a file
        /// </summary>
        /// <param name="inputFilePath">The file to decrypt.</param>
        /// <param name="outputFilePath">Where to put the decrypted result.</param>
        /// <param name="password">The password to decrypt with.</param>
        public abstract void Decrypt(string inputFilePath, string outputFilePath, string password);

        /// <summary>
        /// Encrypts via an asynchronous method.
        /// </summary>
        /// <param name="inputFilePath">File to encrypt.</param>
        /// <param name="outputFilePath">Where to put the encrypted result.</param>
        /// <param name="password">Password to encrypt with.</param>
        /// <param name="progress">Relays progress as a tuple : progress percentage (1-100), estimate of time remaining.</param>
        /// <param name="token">Token to allow job cancellation.</param>
        /// <returns>The total elapsed time of the encryption job.</returns>
        public abstract Task<TimeSpan> EncryptAsync(string inputFilePath, string outputFilePath, string password, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token);

        /// <summary>
        /// Decrypts via an asynchronous method.
        /// </summary>
        /// <param name="inputFilePath">File to decrypt.</param>
        /// <param name="outputFilePath">Where to put the decrypted result.</param>
        /// <param name="password">Password to decrypt with.</param>
        /// <param name="progress">Relays progress as a tuple : progress percentage (1-100), estimate of time remaining.</param>
        /// <param name="token">Token to allow job cancellation.</param>
        /// <returns>The total elapsed time of the decryption job.</returns>
        public abstract Task<TimeSpan> DecryptAsync(string inputFilePath, string outputFilePath, string password, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token);

        /// <summary>
        /// Gets the legal sizes of the symmetric key
        /// </summary>
        public abstract KeySizes[] LegalKeySizes { get; }

        /// <summary>
        /// Gets the legal block sizes of the cryptographic operation, in bits.
        /// </summary>
        public abstract KeySizes[] LegalBlockSizes { get; }

        /// <summary>
        /// Gets the size of the block, in bits.
        /// </summary>
        public abstract int BlockSize { get; }

        /// <summary>
        /// Gets the key size, in bits.
        /// </summary>
        public abstract int KeySize { get; } 
        #endregion Abstract Declarations...

        /// <summary>
        /// Generates the appropriate key given a password. Resulting key is of type byte[]
        /// </summary>
        /// <param name="password">The password used to generate a key.</param>
        protected byte[] GetKey(string password, int keySize)
        {
            // Folds the password into keySize bytes by XOR. password must be non-null and
            // non-empty, because doubling an empty string never reaches keySize.
            var key = new byte[keySize];
            var x = 0;
            // Doubling until the char count reaches keySize gives at least 2 * keySize UTF-16
            // bytes, so every key byte is XORed at least twice. Example: keySize 32 turns "abc"
            // into 3, 6, 12, 24, then 48 chars, which is 96 bytes.
            while (password.Length < keySize)
            {
                password += password;
            }
            var passwordBytes = Encoding.Unicode.GetBytes(password);
            // Make the key from the password.
            for (var i = 0; i < passwordBytes.Length; i++)
            {
                key[x++] ^= passwordBytes[i];
                x %= keySize;
                if (x == 0)
                {
                    // On each wrap the index steps back one, so the byte that filled the last slot
                    // is also XORed into slot 0.
                    i = i - 1;
                }
            }

            return key;
        }

        /// <summary>
        /// Generates the appropriate initialization vector (IV) given a password.
        /// Return value is of type byte[]
        /// </summary>
        /// <param name="password">The password used to generate the IV.</param>
        protected byte[] GetIV(string password, int ivSize)
        {
            // Uses the same XOR fold as GetKey. The fixed suffix keeps the input non-empty, so the
            // doubling loop always ends. Example: ivSize 16 turns "abc" into 9 chars, then 18,
            // which is 36 bytes.
            var iv = new byte[ivSize];
            var x = 0;

            // IV = Password plus some other stuff, make sure that
            // it's long enough to cover all the bytes we need.
            // FIRST add some more to it so they won't be the same.
            password += "rkhqjw";
            while (password.Length < ivSize)
            {
                password += password;
            }

            // Get the bytes for the password.
            var passwordBytes = Encoding.Unicode.GetBytes(password);

            // Make the IV
            for (var i = 0; i < passwordBytes.Length; i++)
            {
                iv[x++] ^= passwordBytes[i];
                x %= ivSize;
                if (x == 0)
                {
                    // As in GetKey, the current byte is re-applied at slot 0 after each wrap.
                    i = i - 1;
                }
            }
            return iv;
        }

        protected void PerformEncryption(ICryptoTransform encryptor, string inputFilePath,
            string outputFilePath)
        {
            // setup the streams and the cryptography stream
            var fsIn = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read);
            var fsOut = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write);
            var cryptonStream = new CryptoStream(fsOut, encryptor, CryptoStreamMode.Write);
            var buffer = new byte[1024];
            var nBytes = 0;
            long currentPosition = 0;

            // while we haven't read it all, keep reading and writing
            while (currentPosition < fsIn.Length)
            {
                // Read may return fewer than 1024 bytes, so only nBytes are passed on and counted.
                nBytes = fsIn.Read(buffer, 0, 1024);
                cryptonStream.Write(buffer, 0, nBytes);
                currentPosition += nBytes;
            }

            // Closing the CryptoStream first writes the final padded block into fsOut, so fsOut
            // must still be open at this point.
            cryptonStream.Close();
            cryptonStream.Dispose();
            fsIn.Close();
            fsIn.Dispose();
            fsOut.Close();
            fsOut.Dispose();
        }

        protected void PerformDecryption(ICryptoTransform decryptor, string inputFilePath,
            string outputFilePath)
        {
            // setup the streams and the cryptography stream
            var fsIn = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read);
            var fsOut = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write);
            // Decryption also writes through the CryptoStream, so the same read loop serves both
            // directions.
            var cryptonStream = new CryptoStream(fsOut, decryptor, CryptoStreamMode.Write);
            var buffer = new byte[1024];
            var nBytes = 0;
            long currentPosition = 0;

            // while we haven't read it all, keep reading and writing
            while (currentPosition < fsIn.Length)
            {
                nBytes = fsIn.Read(buffer, 0, 1024);
                cryptonStream.Write(buffer, 0, nBytes);
                currentPosition += nBytes;
            }

            // Closing here flushes the last decrypted block and removes its padding before the
            // files are closed.
            cryptonStream.Close();
            cryptonStream.Dispose();
            fsIn.Close();
            fsIn.Dispose();
            fsOut.Close();
            fsOut.Dispose();
        }

        // implement a method for encryption that reports progress and cancellation via a task
        protected async Task<TimeSpan> PerformEncryptionAsync(ICryptoTransform encryptor, 
            string inputFilePath, string outputFilePath, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
        {
            // The Stopwatch times the whole job and feeds the estimate. start only throttles
            // progress reports.
            Stopwatch sw = Stopwatch.StartNew();

            // from SO - https://stackoverflow.com/questions/3596637/how-allow-permission-to-specific-network-path
            var filePerm = new FileIOPermission(FileIOPermissionAccess.Write, outputFilePath);
            filePerm.Assert();

            DateTime start = DateTime.Now;

            // setup the streams and the cryptography stream
            using (var fsIn = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read))
            using (var fsOut = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write))
            using (var cryptonStream = new CryptoStream(fsOut, encryptor, CryptoStreamMode.Write))
            {
                // 2**20 = 1 MB, 2**16 = 64 kB, 2**10 = 1kB, 2**8 = 256B
                var buffer = new byte[1048576];
                var nBytes = 0;
                long initialLength = fsIn.Length;
                long currentPosition = 0;
                long bytesLeft = initialLength;

                // while we haven't read it all, keep reading and writing
                while (currentPosition < fsIn.Length)
                {
                    // Cancellation is checked once per chunk, before each 1 MB read. Throwing
                    // leaves the output file holding only what was written so far.
                    token.ThrowIfCancellationRequested();

                    if (progress != null) {
                        DateTime current = DateTime.Now;
                        TimeSpan elapsed = current.Subtract(start);
                        // Reports at most once per 100 ms since the previous report, so a fast
                        // loop does not flood the progress handler.
                        if (elapsed.TotalMilliseconds > 100) {
                            // Remaining time = elapsed * bytes left / bytes done. Example: 2 s
                            // elapsed with 25 of 100 MB done gives 2 * 75 / 25 = 6 s.
                            TimeSpan estimate = new TimeSpan(0, 0, 0, 0, (int)(sw.Elapsed.TotalMilliseconds * ((double)bytesLeft / (initialLength - bytesLeft))));
                            // Computed before this chunk is read, so it lags one chunk and stays
                            // below 100 inside the loop. Example: 25 of 100 MB done gives 25.
                            int percentComplete = (int)(((initialLength - bytesLeft) / (double)initialLength) * 100);

                            progress.Report(new Tuple<int, TimeSpan>(percentComplete, estimate));
                            start = DateTime.Now;
                        }                            
                    }

                    nBytes = await fsIn.ReadAsync(buffer, 0, 1048576);
                    bytesLeft -= nBytes;
                    cryptonStream.Write(buffer, 0, nBytes);
                    currentPosition += nBytes;
                }
            }

            // Returned after the using block, so the time includes flushing the final block and
            // closing both files.
            return sw.Elapsed;
        }

        // implement a method for decryption that reports progress and cancellation via a task
        protected async Task<TimeSpan> PerformDecryptionAsync(ICryptoTransform decryptor,
            string inputFilePath, string outputFilePath, IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
        {
            // Follows the same flow as PerformEncryptionAsync, with the CryptoStream turning
            // ciphertext back into plaintext. Padding is handled when the using block disposes it.
            Stopwatch sw = Stopwatch.StartNew();

            // from SO - https://stackoverflow.com/questions/3596637/how-allow-permission-to-specific-network-path
            var filePerm = new FileIOPermission(FileIOPermissionAccess.Write, outputFilePath);
            filePerm.Assert();

            DateTime start = DateTime.Now;

            // setup the streams and the cryptography stream
            using (var fsIn = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read))
            using (var fsOut = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write))
            using (var cryptonStream = new CryptoStream(fsOut, decryptor, CryptoStreamMode.Write))
            {
                // 2**20 = 1 MB, 2**16 = 64 kB, 2**10 = 1kB, 2**8 = 256B
                var buffer = new byte[1048576];
                var nBytes = 0;
                long initialLength = fsIn.Length;
                long currentPosition = 0;
                long bytesLeft = initialLength;

                // while we haven't read it all, keep reading and writing
                while (currentPosition < fsIn.Length)
                {
                    token.ThrowIfCancellationRequested();

                    if (progress != null)
                    {
                        DateTime current = DateTime.Now;
                        TimeSpan elapsed = current.Subtract(start);
                        if (elapsed.TotalMilliseconds > 100)
                        {
                            TimeSpan estimate = new TimeSpan(0, 0, 0, 0, (int)(sw.Elapsed.TotalMilliseconds * ((double)bytesLeft / (initialLength - bytesLeft))));
                            int percentComplete = (int)(((initialLength - bytesLeft) / (double)initialLength) * 100);

                            progress.Report(new Tuple<int, TimeSpan>(percentComplete, estimate));
                            start = DateTime.Now;
                        }
                    }

                    nBytes = await fsIn.ReadAsync(buffer, 0, 1048576);
                    bytesLeft -= nBytes;
                    await cryptonStream.WriteAsync(buffer, 0, nBytes);
                    currentPosition += nBytes;
                }
            }

            return sw.Elapsed;
        }
    }
}
