/*
 * Tests the Progress and Done events through the provider that Component.Events builds over a
 * crypt object. xUnit makes a new instance per test, so each test starts with a fresh object and
 * provider. Encrypt clears seen, encrypts 2600 bytes and returns what the handlers recorded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SolnoVia;
using SolnoVia.Stubs;
using Xunit;

namespace Tests
{
	public class EventTests
	{
		private readonly solmenixCryptCom crypt;

		private readonly _IwodCryptCOMEvents_Event events;

		private readonly MemBlob data = new MemBlob(), output = new MemBlob();

		private readonly List<string> seen = new List<string>();

		static EventTests()
		{
			Component.Register();
		}

		public EventTests()
		{
			crypt = new solmenixCryptCom();
			events = Component.Events(crypt);
			// 5200 hex digits give 2600 bytes, read in 1024-byte pieces, so Progress comes at
			// 1024, 2048 and 2600.
			data.FromHex(new string('a', 2 * 2600));
		}

		private void Progress(int position, int total)
		{
			seen.Add(position + "/" + total);
		}

		private void Done()
		{
			seen.Add("done");
		}

		private List<string> Encrypt()
		{
			seen.Clear();
			crypt.Encrypt((Blob)data, (Blob)output);
			return seen;
		}

		[Fact]
		public void ProgressAndDoneReachTheirHandlers()
		{
			events.Progress += Progress;
			events.Done += Done;
			Assert.Equal(new[] { "1024/2600", "2048/2600", "2600/2600", "done" }, Encrypt());
		}

		[Fact]
		public void RemoveTakesOneHandlerAtATime()
		{
			// Removing a handler that was never added is allowed. With Done added twice, one
			// removal leaves one, so one done is seen.
			events.Progress -= Progress;
			events.Done += Done;
			events.Done += Done;
			events.Progress += Progress;
			events.Progress -= Progress;
			events.Done -= Done;
			Assert.Equal(new[] { "done" }, Encrypt());
			events.Done -= Done;
			Assert.Empty(Encrypt());
			events.Done += Done;
			Assert.Equal(new[] { "done" }, Encrypt());
		}

		[Fact]
		public void DisposeDetachesEveryHandler()
		{
			events.Progress += Progress;
			events.Done += Done;
			((IDisposable)events).Dispose();
			Assert.Empty(Encrypt());
		}

		[Fact]
		public void AbortFromProgressEndsTheOperation()
		{
			output.FromHex("FF");
			// Abort in the first Progress makes Read throw E_ABORT on its next pass, before Done
			// or Put, so seen stays empty and output keeps FF.
			_IwodCryptCOMEvents_ProgressEventHandler abort = (position, total) => crypt.Abort();
			events.Progress += abort;
			events.Done += Done;
			COMException error = Assert.Throws<COMException>(() => Encrypt());
			Assert.Equal(unchecked((int)0x80004004), error.ErrorCode);
			Assert.Empty(seen);
			Assert.Equal("FF", output.ToHex());
			events.Progress -= abort;
			// Run clears the abort flag first, so this operation finishes and raises Done.
			crypt.Digest((Blob)data, (Blob)output);
			Assert.Equal(new[] { "done" }, seen);
		}
	}
}
