/*
 * Encrypts and decrypts files with RC2, using a 16-byte key and a 16-byte IV derived from a
 * password. One lazily created instance wraps a single framework RC2 object. Each call builds a
 * new transform from the password given to that call. The base class then does the file streaming,
 * either synchronously or asynchronously with progress reporting, cancellation and a returned
 * elapsed time. The size properties pass on the wrapped object's values.
 */
using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace SyveNor
{
	public class Rc2 : BaseEncryption
	{
		/// <summary>
		/// Create hands this same instance to every caller, so the RC2 object below is shared as
		/// well.
		/// </summary>
		static Rc2 mInstance;
		RC2 m_CryptoAgent = RC2.Create();

		private Rc2() : base() { }
		public static Rc2 Create()
		{
			if (mInstance == null)
			{
				mInstance = new Rc2();
			}
			return mInstance;
		}

		public override KeySizes[] LegalKeySizes
		{
			get
			{
				return m_CryptoAgent.LegalKeySizes;
			}
		}
		public override KeySizes[] LegalBlockSizes
		{
			get
			{
				return m_CryptoAgent.LegalBlockSizes;
			}
		}
		public override int BlockSize
		{
			get
			{
				return m_CryptoAgent.BlockSize;
			}
		}
		/// <summary>
		/// This is the wrapped object's key-size setting, not the length of the key that GetKey
		/// supplies to each transform.
		/// </summary>
		public override int KeySize
		{
			get
			{
				return m_CryptoAgent.KeySize;
			}
		}

		public override void Encrypt(string inputFilePath, string outputFilePath, string password)
		{
			// A new transform is built on each call, so the key and IV always come from this
			// call's password.
			ICryptoTransform ict = m_CryptoAgent.CreateEncryptor(GetKey(password), GetIV(password));
			PerformEncryption(ict, inputFilePath, outputFilePath);
		}
		public override void Decrypt(string inputFilePath, string outputFilePath, string password)
		{
			ICryptoTransform ict = m_CryptoAgent.CreateDecryptor(GetKey(password), GetIV(password));
			PerformDecryption(ict, inputFilePath, outputFilePath);
		}
		public override async Task<TimeSpan> EncryptAsync(string inputFilePath, string outputFilePath, string password,
			IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
		{
			ICryptoTransform ict = m_CryptoAgent.CreateEncryptor(GetKey(password), GetIV(password));
			return await PerformEncryptionAsync(ict, inputFilePath, outputFilePath, progress, token);
		}
		public override async Task<TimeSpan> DecryptAsync(string inputFilePath, string outputFilePath, string password,
			IProgress<Tuple<int, TimeSpan>> progress, CancellationToken token)
		{
			ICryptoTransform ict = m_CryptoAgent.CreateDecryptor(GetKey(password), GetIV(password));
			return await PerformDecryptionAsync(ict, inputFilePath, outputFilePath, progress, token);
		}

		/// <summary>
		/// 16 bytes gives a 128-bit RC2 key.
		/// </summary>
		private byte[] GetKey(string password)
		{
			return GetKey(password, 16);
		}
		private byte[] GetIV(string password)
		{
			return GetIV(password, 16);
		}
	}
}
