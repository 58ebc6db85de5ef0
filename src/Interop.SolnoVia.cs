/*
 * Declares the managed side of a COM component: option enums for cipher, mode, padding and
 * compression, imported interfaces and classes for in-memory and file data buffers, and the code
 * that turns the component's Progress and Done callbacks into .NET events. When a caller
 * subscribes to an event on the event provider, the provider looks up the _IwodCryptCOMEvents
 * connection point if it does not have one yet. It then advises one new sink helper per handler,
 * and the COM object calls that sink, which forwards to its single delegate. Unsubscribing
 * unadvises the matching sink, and removing the last remaining sink releases the connection point.
 * The Blob and FileBlob interfaces are tied to BlobClass and FileBlobClass through CoClass.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SolnoVia
{
	public enum CryptoCompression
	{
		NoCompression,
		ZlibCompression,
		GZipCompression
	}

	public enum CryptoModes
	{
		ECB,
		CBC,
		CFB,
		OFB
	}

	public enum CryptoPadding
	{
		PadNull,
		PadSpace,
		PadRandom,
		PadPKCS7
	}

	/// <summary>
	/// Explicit values start new ranges at 100, 1000 and 65535, so later members count on from them
	/// (SHA1 is 101, DSA is 1001); integers between the ranges map to no member.
	/// </summary>
	public enum CryptoTypes
	{
		DES,
		TripleDES,
		AES,
		AES192,
		AES256,
		Blowfish,
		Cast,
		RC2,
		RC4,
		RC5,
		UNIXcrypt,
		UNIXcrypt3,
		MD5 = 100,
		SHA1,
		SHA256,
		SHA512,
		RSA = 1000,
		DSA,
		None = 65535
	}

	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IwodCryptCOMEvents_SinkHelper : _IwodCryptCOMEvents
	{
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise; Unadvise needs this exact value to detach
		/// this sink.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// A helper carries only one of the two delegates, set by whichever event's add accessor
		/// created it; the other stays null.
		/// </summary>
		public _IwodCryptCOMEvents_ProgressEventHandler m_ProgressDelegate;

		public _IwodCryptCOMEvents_DoneEventHandler m_DoneDelegate;

		internal _IwodCryptCOMEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ProgressDelegate = null;
			m_DoneDelegate = null;
		}

		/// <summary>
		/// The null check matters because the add accessor advises the sink before assigning its
		/// delegate, so a callback can arrive while the delegate is still null.
		/// </summary>
		public void Progress(int Position, int Total)
		{
			if (m_ProgressDelegate != null)
			{
				m_ProgressDelegate(Position, Total);
			}
		}

		public void Done()
		{
			if (m_DoneDelegate != null)
			{
				m_DoneDelegate();
			}
		}
	}

	internal sealed partial class _IwodCryptCOMEvents_EventProvider : _IwodCryptCOMEvents_Event, IDisposable
	{
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

		private System.Collections.ArrayList m_aEventSinkHelpers;

		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Runs on the first add and again after the last handler is removed, because that removal
		/// nulls both the connection point and the helper list.
		/// </summary>
		private void Init()
		{
			Guid riid = typeof(_IwodCryptCOMEvents).GUID;
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out m_ConnectionPoint);
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public event _IwodCryptCOMEvents_ProgressEventHandler Progress
		{
			// Every subscription gets its own sink and its own Advise call, so adding the same
			// handler twice yields two independent callbacks.
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_IwodCryptCOMEvents_SinkHelper helper = new _IwodCryptCOMEvents_SinkHelper();
					m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
					helper.m_ProgressDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					// The list is null before any add and after the last removal, so removing a
					// handler then does nothing.
					if (m_aEventSinkHelpers != null)
					{
						// count is read before RemoveAt, so count <= 1 below means the list has
						// just become empty; with one Progress sink and one Done sink, count is 2
						// and the connection point is kept.
						int count = m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_IwodCryptCOMEvents_SinkHelper helper = (_IwodCryptCOMEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (helper.m_ProgressDelegate != null && helper.m_ProgressDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								// Only the first matching sink is removed, so a handler added
								// twice must be removed twice.
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirrors Progress; both events share one connection point and one helper list, told apart
		/// only by which delegate a helper holds.
		/// </summary>
		public event _IwodCryptCOMEvents_DoneEventHandler Done
		{
			add
			{
				lock (this)
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_IwodCryptCOMEvents_SinkHelper helper = new _IwodCryptCOMEvents_SinkHelper();
					m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
					helper.m_DoneDelegate = value;
					m_aEventSinkHelpers.Add(helper);
				}
			}
			remove
			{
				lock (this)
				{
					if (m_aEventSinkHelpers != null)
					{
						int count = m_aEventSinkHelpers.Count;
						for (int i = 0; i < count; i++)
						{
							_IwodCryptCOMEvents_SinkHelper helper = (_IwodCryptCOMEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (helper.m_DoneDelegate != null && helper.m_DoneDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(helper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if the object is not an IConnectionPointContainer;
		/// the connection point itself is not looked up until a handler is added.
		/// </summary>
		public _IwodCryptCOMEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
		}

		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Shares its GUID with IBlob; the CoClass attribute lets code write new Blob() and receive a
	/// BlobClass instance.
	/// </summary>
	[ComImport]
	[Guid("25066AD1-FAD5-452B-94EB-EE933E010692")]
	[CoClass(typeof(BlobClass))]
	public interface Blob : IBlob
	{
	}

	/// <summary>
	/// Converts the buffer's contents to and from Base64 text, hex text, arrays and IStream; the
	/// DispIds must match those of FileBlobClass for dispatch calls to reach the same members.
	/// </summary>
	[ComImport]
	[DefaultMember("Text")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("146C500D-27EF-4AE6-83D5-CA9921E803A7")]
	public interface IFileBlob
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ToBase64();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ToHex();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		void FromBase64([MarshalAs(UnmanagedType.BStr)] string Data);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		void FromHex([MarshalAs(UnmanagedType.BStr)] string Data);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		Array ToArray();

		/// <summary>
		/// The array is passed by reference in both directions, so the callee may replace the
		/// caller's Array variable.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		void FromArray([In][Out] ref Array DataArray);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		void FromStream([In][MarshalAs(UnmanagedType.Interface)] IStream Stream);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		void ToStream([In][MarshalAs(UnmanagedType.Interface)] IStream Stream);
	}

	/// <summary>
	/// Same GUID as IFileBlob; CoClass makes new FileBlob() create a FileBlobClass.
	/// </summary>
	[ComImport]
	[DefaultMember("Text")]
	[Guid("146C500D-27EF-4AE6-83D5-CA9921E803A7")]
	[CoClass(typeof(FileBlobClass))]
	public interface FileBlob : IFileBlob
	{
	}

	/// <summary>
	/// Creatable class whose extern members the runtime forwards to the COM object; its members and
	/// DispIds mirror IBlob one for one.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("CC75163E-4C2A-4BB4-97E2-AEA388010F95")]
	public class BlobClass : IBlob, Blob
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		public virtual extern Array Read([In] int ReadCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		public virtual extern void Write([In][Out] ref Array DataArray);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		public virtual extern int Seek([In] int Offset, [In] int Origin);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		public virtual extern void SetSize(int Size);
	}

	/// <summary>
	/// Its extern members match IFileBlob member for member, including DispIds, so calls through
	/// either interface reach the same COM methods.
	/// </summary>
	[ComImport]
	[DefaultMember("Text")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("0E7BFE67-E2C9-486A-ABD5-44852736E96A")]
	public class FileBlobClass : IFileBlob, FileBlob
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ToBase64();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string ToHex();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void FromBase64([MarshalAs(UnmanagedType.BStr)] string Data);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern void FromHex([MarshalAs(UnmanagedType.BStr)] string Data);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern Array ToArray();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern void FromArray([In][Out] ref Array DataArray);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern void FromStream([In][MarshalAs(UnmanagedType.Interface)] IStream Stream);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern void ToStream([In][MarshalAs(UnmanagedType.Interface)] IStream Stream);
	}

	/// <summary>
	/// Declares the buffer's read, write, seek and resize operations that BlobClass implements and
	/// Blob inherits.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("25066AD1-FAD5-452B-94EB-EE933E010692")]
	public interface IBlob
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		Array Read([In] int ReadCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		void Write([In][Out] ref Array DataArray);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		int Seek([In] int Offset, [In] int Origin);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		void SetSize(int Size);
	}
}
