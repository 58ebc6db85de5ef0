// Stand-in for the native crypt component (solmenixCryptCom), which is not on this machine. Each
// object makes its own keys: AES-256-CBC with a random IV before the ciphertext, SHA-256, HMAC-SHA256
// and RSA PKCS#1 v1.5 signatures; SignEXE appends a signature instead of signing code. It raises
// Progress and Done on the sinks of its native connection point (ole32.c).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;

namespace SolnoVia.Stubs
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class Certificate : ICertificate
	{
	}

	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class CryptStandIn : IwodCryptCom, IConnectionPointContainer
	{
		private const int E_ABORT = unchecked((int)0x80004004);

		private const int Piece = 1024;

		private readonly Aes aes = Aes.Create();

		private readonly HMACSHA256 hmac = new HMACSHA256();

		private readonly RSA rsa = new RSACryptoServiceProvider(2048);

		private readonly IntPtr point = cp_new();

		private volatile bool aborted;

		[DllImport("ole32.dll")]
		private static extern IntPtr cp_new();

		[DllImport("ole32.dll")]
		private static extern int cp_sinks(IntPtr point, [Out] IntPtr[] sinks, int max);

		private void Raise(Action<_IwodCryptCOMEvents> call)
		{
			IntPtr[] sinks = new IntPtr[64];
			int count = cp_sinks(point, sinks, sinks.Length);
			for (int i = 0; i < count; i++)
			{
				call((_IwodCryptCOMEvents)Marshal.GetObjectForIUnknown(sinks[i]));
			}
		}

		/// <summary>
		/// Reads a blob whole, in pieces, with a Progress after each; Abort stops it at the next piece.
		/// </summary>
		private byte[] Read(Blob blob)
		{
			int total = blob.Seek(0, (int)SeekOrigin.End);
			blob.Seek(0, (int)SeekOrigin.Begin);
			var bytes = new MemoryStream();
			while (bytes.Length < total)
			{
				if (aborted)
				{
					throw new COMException("The operation was aborted.", E_ABORT);
				}
				byte[] piece = (byte[])blob.Read(Piece);
				bytes.Write(piece, 0, piece.Length);
				Raise(sink => sink.Progress((int)bytes.Length, total));
			}
			return bytes.ToArray();
		}

		private static bool Put(Blob blob, byte[] bytes)
		{
			blob.SetSize(0);
			Array array = bytes;
			blob.Write(ref array);
			return true;
		}

		/// <summary>
		/// One operation: reads Data, runs the operation on its bytes, then raises Done.
		/// </summary>
		private T Run<T>(Blob Data, Func<byte[], T> operation)
		{
			aborted = false;
			T result = operation(Read(Data));
			Raise(sink => sink.Done());
			return result;
		}

		private byte[] SignBytes(byte[] data)
		{
			return rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}

		private bool VerifyBytes(byte[] data, byte[] signature)
		{
			return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		}

		public void Encrypt(Blob Data, Blob OutBlob)
		{
			Run(Data, input =>
			{
				aes.GenerateIV();
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					return Put(OutBlob, aes.IV.Concat(encryptor.TransformFinalBlock(input, 0, input.Length)).ToArray());
				}
			});
		}

		public void Decrypt(Blob Data, Blob OutBlob)
		{
			Run(Data, input =>
			{
				using (ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, input.Take(16).ToArray()))
				{
					return Put(OutBlob, decryptor.TransformFinalBlock(input, 16, input.Length - 16));
				}
			});
		}

		public void Sign(Blob Data, Blob OutBlob)
		{
			Run(Data, input => Put(OutBlob, SignBytes(input)));
		}

		public bool Verify(Blob Data, Blob Signature)
		{
			return Run(Data, input => VerifyBytes(input, Read(Signature)));
		}

		public void Digest(Blob Data, Blob OutBlob)
		{
			Run(Data, input => Put(OutBlob, SHA256.Create().ComputeHash(input)));
		}

		public void About()
		{
			Console.WriteLine("SolnoVia crypt stand-in (stubs/), not the native component");
		}

		public void Abort()
		{
			aborted = true;
		}

		public void HMAC(Blob Data, Blob OutBlob)
		{
			Run(Data, input => Put(OutBlob, hmac.ComputeHash(input)));
		}

		public ICertificate VerifyEXE(Blob Data)
		{
			return Run(Data, input =>
			{
				int length = input.Length - rsa.KeySize / 8;
				bool signed = length >= 0 && VerifyBytes(input.Take(length).ToArray(), input.Skip(length).ToArray());
				return signed ? new Certificate() : null;
			});
		}

		public void SignEXE(Blob Data, Blob OutBlob, object TimestampURL, object Description, object URL)
		{
			Run(Data, input => Put(OutBlob, input.Concat(SignBytes(input)).ToArray()));
		}

		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
		{
			throw new NotImplementedException();
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			if (riid != typeof(_IwodCryptCOMEvents).GUID)
			{
				throw new COMException("No such connection point.", unchecked((int)0x80040200));
			}
			ppCP = (IConnectionPoint)Marshal.GetObjectForIUnknown(point);
		}
	}
}
