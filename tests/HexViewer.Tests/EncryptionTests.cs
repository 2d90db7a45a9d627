/*
 * Encrypts a seeded random 5000-byte file with AES, then decrypts it with a fresh instance and the
 * same password. It checks that the encrypted file differs from the input and that the decrypted
 * file matches it byte for byte.
 */
using System.IO;
using SyveNor;
using Xunit;

namespace HexViewer.Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void AesEncryptThenDecryptRestoresTheFile()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string plain = Path.Combine(dir, "plain.bin"), enc = Path.Combine(dir, "plain.enc"), dec = Path.Combine(dir, "plain.dec");
            byte[] data = new byte[5000];
            new System.Random(7).NextBytes(data);
            File.WriteAllBytes(plain, data);

            AES.Create().Encrypt(plain, enc, "secret");
            AES.Create().Decrypt(enc, dec, "secret");

            Assert.NotEqual(data, File.ReadAllBytes(enc));
            Assert.Equal(data, File.ReadAllBytes(dec));
        }
    }
}
