// Stand-in for the native component's blobs (MemBlob, FileBlob, StreamBlob, Blob), which are not
// on this machine: one class serves all four kinds, keeping its bytes in memory with a position.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace SolnoVia.Stubs
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public class BlobStandIn : MemBlob, FileBlob, StreamBlob, Blob
	{
		private readonly MemoryStream data = new MemoryStream();

		private void Set(byte[] bytes)
		{
			data.SetLength(0);
			data.Write(bytes, 0, bytes.Length);
			data.Position = 0;
		}

		public string ToBase64()
		{
			return Convert.ToBase64String(data.ToArray());
		}

		public string ToHex()
		{
			return BitConverter.ToString(data.ToArray()).Replace("-", "");
		}

		public void FromBase64(string Data)
		{
			Set(Convert.FromBase64String(Data));
		}

		public void FromHex(string Data)
		{
			if (Data.Length % 2 != 0)
			{
				throw new FormatException("A hex string has an even number of digits.");
			}
			byte[] bytes = new byte[Data.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = Convert.ToByte(Data.Substring(2 * i, 2), 16);
			}
			Set(bytes);
		}

		public Array ToArray()
		{
			return data.ToArray();
		}

		public void FromArray(ref Array DataArray)
		{
			Set((byte[])DataArray.Clone());
		}

		public void FromFile(string Filename)
		{
			Set(File.ReadAllBytes(Filename));
		}

		public void ToFile(string Filename)
		{
			File.WriteAllBytes(Filename, data.ToArray());
		}

		public void FromFilePart(string Filename, int Start, int Length)
		{
			using (FileStream file = File.OpenRead(Filename))
			{
				file.Position = Start;
				byte[] bytes = new byte[Length];
				Array.Resize(ref bytes, file.Read(bytes, 0, Length));
				Set(bytes);
			}
		}

		public void FromStream(IStream Stream)
		{
			var bytes = new MemoryStream();
			while (true)
			{
				Stream.RemoteRead(out byte b, 1, out uint read);
				if (read == 0)
				{
					break;
				}
				bytes.WriteByte(b);
			}
			Set(bytes.ToArray());
		}

		public void ToStream(IStream Stream)
		{
			foreach (byte b in data.ToArray())
			{
				byte one = b;
				Stream.RemoteWrite(ref one, 1, out _);
			}
		}

		public Array Read(int ReadCount)
		{
			byte[] bytes = new byte[Math.Min(ReadCount, data.Length - data.Position)];
			data.Read(bytes, 0, bytes.Length);
			return bytes;
		}

		public void Write(ref Array DataArray)
		{
			data.Write((byte[])DataArray, 0, DataArray.Length);
		}

		public int Seek(int Offset, int Origin)
		{
			return (int)data.Seek(Offset, (SeekOrigin)Origin);
		}

		public void SetSize(int Size)
		{
			data.SetLength(Size);
		}
	}
}
