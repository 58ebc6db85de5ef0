// Stand-in for the native component's registration, which is not on this machine: it registers
// the stand-in classes of this folder under the component's CLSIDs, and does the CLR's part of
// its events, which Mono lacks.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SolnoVia.Stubs
{
	public static class Component
	{
		[ComImport]
		[Guid("00000001-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IClassFactory
		{
			[PreserveSig]
			int CreateInstance(IntPtr outer, ref Guid iid, out IntPtr instance);

			[PreserveSig]
			int LockServer(bool lockServer);
		}

		[ComVisible(true)]
		[ClassInterface(ClassInterfaceType.None)]
		private class Factory : IClassFactory
		{
			private readonly Type type;

			public Factory(Type type)
			{
				this.type = type;
			}

			public int CreateInstance(IntPtr outer, ref Guid iid, out IntPtr instance)
			{
				IntPtr unknown = Marshal.GetIUnknownForObject(Activator.CreateInstance(type));
				int hr = Marshal.QueryInterface(unknown, ref iid, out instance);
				Marshal.Release(unknown);
				return hr;
			}

			public int LockServer(bool lockServer)
			{
				return 0;
			}
		}

		[DllImport("ole32.dll")]
		private static extern int CoRegisterClassObject(ref Guid clsid, IClassFactory factory, int context, int flags, out int register);

		/// <summary>
		/// Call once before the first `new` of a class of the component.
		/// </summary>
		public static void Register()
		{
			Register(typeof(solmenixCryptComClass), typeof(CryptStandIn));
			foreach (Type blob in new[] { typeof(MemBlobClass), typeof(FileBlobClass), typeof(StreamBlobClass), typeof(BlobClass) })
			{
				Register(blob, typeof(BlobStandIn));
			}
		}

		private static void Register(Type coclass, Type standIn)
		{
			Guid clsid = coclass.GUID;
			Marshal.ThrowExceptionForHR(CoRegisterClassObject(ref clsid, new Factory(standIn), 4, 1, out _));
		}

		/// <summary>
		/// The CLR's part of `crypt.Progress += handler`, which crashes Mono: the event provider that
		/// ComEventInterfaceAttribute names, over the crypt object. Add and remove handlers on it.
		/// </summary>
		public static _IwodCryptCOMEvents_Event Events(object crypt)
		{
			var events = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(_IwodCryptCOMEvents_Event), typeof(ComEventInterfaceAttribute));
			return (_IwodCryptCOMEvents_Event)Activator.CreateInstance(events.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { crypt }, null);
		}
	}
}
