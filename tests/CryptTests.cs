/*
 * Tests the component's blob and crypt objects with xUnit after Component.Register has set up
 * their classes. The blob tests move bytes between hex, Base64, whole files, file parts and a
 * caller's IStream. The crypt tests cover an AES round trip and its failure on bad input, a
 * SHA-256 digest, per-object HMAC keys, and signatures checked by Verify and VerifyEXE. Tests
 * across the assembly run one at a time, so nothing else runs while AboutNamesTheStandIn has the
 * process-wide Console.Out swapped.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SolnoVia;
using SolnoVia.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class CryptTests
	{
		/// <summary>
		/// Each crypt object makes its own RSA key pair, so the signature tests sign and verify on
		/// this one shared object.
		/// </summary>
		private static readonly solmenixCryptCom signer;

		static CryptTests()
		{
			Component.Register();
			signer = new solmenixCryptCom();
		}

		/// <summary>
		/// Two hex digits give one byte; an odd-length string throws FormatException before the
		/// blob changes.
		/// </summary>
		private static MemBlob Hex(string hex)
		{
			MemBlob blob = new MemBlob();
			blob.FromHex(hex);
			return blob;
		}

		/// <summary>A caller's IStream over a MemoryStream, one byte a call.</summary>
		private class CallerStream : IStream
		{
			public readonly MemoryStream Bytes = new MemoryStream();

			/// <summary>
			/// Hands out one byte a call, whatever cb asks for. At the end ReadByte gives -1, so pv
			/// becomes 0 and pcbRead 0, which is how FromStream knows to stop.
			/// </summary>
			public void RemoteRead(out byte pv, uint cb, out uint pcbRead)
			{
				int b = Bytes.ReadByte();
				pv = (byte)Math.Max(b, 0);
				pcbRead = b < 0 ? 0u : 1u;
			}

			public void RemoteWrite(ref byte pv, uint cb, out uint pcbWritten)
			{
				Bytes.WriteByte(pv);
				pcbWritten = 1;
			}

			/// <summary>
			/// FromStream and ToStream call only RemoteRead and RemoteWrite, so the other members
			/// just throw.
			/// </summary>
			public void RemoteSeek(_LARGE_INTEGER dlibMove, uint dwOrigin, out _ULARGE_INTEGER plibNewPosition) => throw new NotImplementedException();
			public void SetSize(_ULARGE_INTEGER libNewSize) => throw new NotImplementedException();
			public void RemoteCopyTo(IStream pstm, _ULARGE_INTEGER cb, out _ULARGE_INTEGER pcbRead, out _ULARGE_INTEGER pcbWritten) => throw new NotImplementedException();
			public void Commit(uint grfCommitFlags) => throw new NotImplementedException();
			public void Revert() => throw new NotImplementedException();
			public void LockRegion(_ULARGE_INTEGER libOffset, _ULARGE_INTEGER cb, uint dwLockType) => throw new NotImplementedException();
			public void UnlockRegion(_ULARGE_INTEGER libOffset, _ULARGE_INTEGER cb, uint dwLockType) => throw new NotImplementedException();
			public void Stat(out tagSTATSTG pstatstg, uint grfStatFlag) => throw new NotImplementedException();
			public void Clone(out IStream ppstm) => throw new NotImplementedException();
		}

		[Fact]
		public void MemBlobReadsBackHexBase64AndFiles()
		{
			MemBlob blob = Hex("48656C6C6F");
			Assert.Equal("SGVsbG8=", blob.ToBase64());
			blob.FromBase64("AQIDBAU=");
			Assert.Equal("0102030405", blob.ToHex());
			string file = Path.GetTempFileName();
			blob.ToFile(file);
			// From the file 01 02 03 04 05, start 1 and length 3 take the bytes at offsets 1 to 3,
			// giving 020304.
			blob.FromFilePart(file, 1, 3);
			Assert.Equal("020304", blob.ToHex());
			// Start 3 with length 10 runs past the end: Read returns only the 2 bytes left, and
			// the array is cut to them, giving 0405.
			blob.FromFilePart(file, 3, 10);
			Assert.Equal("0405", blob.ToHex());
			blob.FromFile(file);
			Assert.Equal("0102030405", blob.ToHex());
		}

		[Fact]
		public void FileStreamAndPlainBlobsAnswer()
		{
			CallerStream input = new CallerStream();
			input.Bytes.Write(new byte[] { 9, 8, 7 }, 0, 3);
			input.Bytes.Position = 0;
			FileBlob file = new FileBlob();
			file.FromStream(input);
			CallerStream output = new CallerStream();
			file.ToStream(output);
			Assert.Equal(new byte[] { 9, 8, 7 }, output.Bytes.ToArray());

			StreamBlob stream = new StreamBlob();
			// Base-16 parsing accepts either case, so 0a0B is the bytes 0A 0B.
			stream.FromHex("0a0B");
			Assert.Equal("Cgs=", stream.ToBase64());

			Blob blob = (Blob)Hex("010203");
			// Seek returns the new position, and moving to the end of 3 bytes gives 3.
			Assert.Equal(3, blob.Seek(0, (int)SeekOrigin.End));
			// MemoryStream.SetLength pulls a position past the new end back to it, so Current then
			// reports 1.
			blob.SetSize(1);
			Assert.Equal(1, blob.Seek(0, (int)SeekOrigin.Current));
		}

		[Fact]
		public void BadHexOrBase64FailsWithFormatException()
		{
			MemBlob blob = new MemBlob();
			// 123 fails the even-length check, zz passes it but is not base 16, and @@ is not
			// Base64.
			Assert.Throws<FormatException>(() => blob.FromHex("123"));
			Assert.Throws<FormatException>(() => blob.FromHex("zz"));
			Assert.Throws<FormatException>(() => blob.FromBase64("@@"));
		}

		[Fact]
		public void EncryptThenDecryptGivesTheInputBack()
		{
			solmenixCryptCom crypt = new solmenixCryptCom();
			// decrypted starts as FF so the test sees Decrypt replace earlier content.
			MemBlob data = Hex("000102030405060708090A0B0C0D0E0F10"), encrypted = new MemBlob(), decrypted = Hex("FF");
			crypt.Encrypt((Blob)data, (Blob)encrypted);
			// 16 bytes of IV, then 17 bytes padded to two 16-byte AES blocks, 32, for 48 bytes in
			// all.
			Assert.Equal(16 + 32, encrypted.ToHex().Length / 2);
			crypt.Decrypt((Blob)encrypted, (Blob)decrypted);
			Assert.Equal(data.ToHex(), decrypted.ToHex());
		}

		[Fact]
		public void DecryptOfDataThatWasNotEncryptedFails()
		{
			MemBlob decrypted = Hex("FF");
			// Forty zero digits are 20 bytes: a 16-byte IV and 4 bytes that are not a whole AES
			// block. The decryptor throws before Put runs, so decrypted keeps FF.
			Assert.ThrowsAny<Exception>(() => new solmenixCryptCom().Decrypt((Blob)Hex(new string('0', 40)), (Blob)decrypted));
			Assert.Equal("FF", decrypted.ToHex());
		}

		[Fact]
		public void DigestIsSha256()
		{
			MemBlob digest = new MemBlob();
			new solmenixCryptCom().Digest((Blob)Hex("616263"), (Blob)digest);
			Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", digest.ToHex());
		}

		[Fact]
		public void HmacUsesTheObjectsOwnKey()
		{
			// HMACSHA256 made without a key draws a random one per object. The same input thus
			// gives equal 32-byte tags from one object and, all but surely, a different tag from
			// another.
			solmenixCryptCom crypt = new solmenixCryptCom();
			MemBlob first = new MemBlob(), second = new MemBlob(), other = new MemBlob();
			crypt.HMAC((Blob)Hex("616263"), (Blob)first);
			crypt.HMAC((Blob)Hex("616263"), (Blob)second);
			new solmenixCryptCom().HMAC((Blob)Hex("616263"), (Blob)other);
			Assert.Equal(32, first.ToHex().Length / 2);
			Assert.Equal(first.ToHex(), second.ToHex());
			Assert.NotEqual(first.ToHex(), other.ToHex());
		}

		[Fact]
		public void VerifyAcceptsTheSignatureAndRefusesAChangedByte()
		{
			MemBlob signature = new MemBlob();
			signer.Sign((Blob)Hex("616263"), (Blob)signature);
			Assert.True(signer.Verify((Blob)Hex("616263"), (Blob)signature));
			// One changed byte of input makes the same signature fail.
			Assert.False(signer.Verify((Blob)Hex("616264"), (Blob)signature));
		}

		[Fact]
		public void VerifyExeGivesACertificateOnlyForSignedData()
		{
			MemBlob signed = new MemBlob();
			// The signature, 256 bytes for the 2048-bit key, is appended after the input, so the
			// output starts with the input.
			signer.SignEXE((Blob)Hex("4D5A9000"), (Blob)signed);
			Assert.StartsWith("4D5A9000", signed.ToHex());
			Assert.NotNull(signer.VerifyEXE((Blob)signed));
			// For 4 unsigned bytes, 4 minus 256 is below zero, so null comes back without a check.
			// A new object has another key pair, so the signed data fails there.
			Assert.Null(signer.VerifyEXE((Blob)Hex("4D5A9000")));
			Assert.Null(new solmenixCryptCom().VerifyEXE((Blob)signed));
		}

		[Fact]
		public void AboutNamesTheStandIn()
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			try
			{
				new solmenixCryptCom().About();
			}
			finally
			{
				// Console.Out is process-wide, so it is put back even if About throws.
				Console.SetOut(console);
			}
			Assert.Contains("stand-in", output.ToString());
		}
	}
}
