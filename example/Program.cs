/*
 * Runs one crypt object over the file named by the first argument. It registers the component's
 * classes and hooks console handlers to the object's Progress and Done events. It then encrypts
 * and decrypts the file's bytes and compares the round trip by hex. Last, it prints a digest and
 * an HMAC, and whether Verify accepts a fresh signature.
 */
using System;
using SolnoVia;
using SolnoVia.Stubs;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// Register has to run before the first new of a component class, and that includes the
			// MemBlob objects below.
			Component.Register();
			solmenixCryptCom crypt = new solmenixCryptCom();
			_IwodCryptCOMEvents_Event events = Component.Events(crypt);
			events.Progress += (position, total) => Console.WriteLine("Progress: " + position + " of " + total);
			events.Done += () => Console.WriteLine("Done");

			MemBlob data = new MemBlob(), encrypted = new MemBlob(), decrypted = new MemBlob(), result = new MemBlob();
			data.FromFile(args[0]);
			crypt.Encrypt((Blob)data, (Blob)encrypted);
			Console.WriteLine("Encrypted (Base64): " + encrypted.ToBase64());
			crypt.Decrypt((Blob)encrypted, (Blob)decrypted);
			Console.WriteLine("Decrypt gives the input back: " + (decrypted.ToHex() == data.ToHex()));
			crypt.Digest((Blob)data, (Blob)result);
			Console.WriteLine("Digest: " + result.ToHex());
			crypt.HMAC((Blob)data, (Blob)result);
			Console.WriteLine("HMAC: " + result.ToHex());
			crypt.Sign((Blob)data, (Blob)result);
			Console.WriteLine("Verify accepts the signature: " + crypt.Verify((Blob)data, (Blob)result));
		}
	}
}
