/*
 * Declares managed views of native COM types so C# can call a blob component and a crypt component
 * through the runtime's COM interop. The interfaces fix the vtable order and the dispatch ids, the
 * coclass interfaces let C# create the classes with new, and the structs carry IStream positions,
 * sizes and status. Blob contents move in and out as base64 text, hex text, arrays and files, and
 * MemBlob can also use IStream objects. The crypt interface takes its inputs and outputs as Blob
 * interface pointers. No member has a managed body: the runtime forwards each call to the native
 * object, so declaration order, signatures, GUIDs and DispIds must agree with the native type
 * library.
 */
namespace SolnoVia
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The runtime calls an imported interface through vtable slots in declaration order, after the
    /// three IUnknown slots. An imported interface does not inherit its base's slots, so the empty
    /// ISequentialStream base adds none, and RemoteRead and RemoteWrite are declared here to fill
    /// the first two. Moving any member shifts every later slot and sends calls to the wrong native
    /// method.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0000000C-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStream : ISequentialStream
    {
        
        /// <summary>
        /// pv is the first byte of the destination buffer, passed by reference. cb gives the buffer
        /// size in bytes, and pcbRead returns how many bytes were actually stored, which can be
        /// fewer than cb near the end of the stream.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void RemoteRead(out byte pv, [In()] uint cb, out uint pcbRead);
        
        /// <summary>
        /// pv is passed by reference as the first of cb bytes to write, and pcbWritten returns how
        /// many of them the stream accepted.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void RemoteWrite([In()] ref byte pv, [In()] uint cb, out uint pcbWritten);
        
        /// <summary>
        /// dlibMove is a signed offset applied from the origin chosen by dwOrigin, using the
        /// standard IStream values 0 for start, 1 for current position and 2 for end.
        /// plibNewPosition returns the absolute position afterward; for example, origin 2 with
        /// offset -10 on a 100-byte stream gives 90.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void RemoteSeek([In()] _LARGE_INTEGER dlibMove, [In()] uint dwOrigin, out _ULARGE_INTEGER plibNewPosition);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetSize([In()] _ULARGE_INTEGER libNewSize);
        
        /// <summary>
        /// pcbRead and pcbWritten come back separately because the target stream can accept fewer
        /// bytes than were read from this one.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void RemoteCopyTo([In()] [MarshalAs(UnmanagedType.Interface)] IStream pstm, [In()] _ULARGE_INTEGER cb, out _ULARGE_INTEGER pcbRead, out _ULARGE_INTEGER pcbWritten);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Commit([In()] uint grfCommitFlags);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Revert();
        
        /// <summary>
        /// libOffset and cb give the byte range being locked. UnlockRegion takes the same three
        /// arguments, so a region is released by repeating the offset, length and lock type used
        /// here.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void LockRegion([In()] _ULARGE_INTEGER libOffset, [In()] _ULARGE_INTEGER cb, [In()] uint dwLockType);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void UnlockRegion([In()] _ULARGE_INTEGER libOffset, [In()] _ULARGE_INTEGER cb, [In()] uint dwLockType);
        
        /// <summary>
        /// The marshaler turns the native name pointer in tagSTATSTG into a managed string.
        /// grfStatFlag is handed to the native Stat unchanged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Stat(out tagSTATSTG pstatstg, [In()] uint grfStatFlag);
        
        /// <summary>
        /// The returned pointer is wrapped by the runtime, so the clone is used like any other
        /// IStream reference.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Clone([MarshalAs(UnmanagedType.Interface)] out IStream ppstm);
    }
    
    /// <summary>
    /// Left empty because an imported interface's members are not copied into a derived vtable.
    /// IStream redeclares the read and write slots itself, so adding members here would not change
    /// IStream's layout.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("0C733A30-2A1C-11CE-ADE5-00AA0044773D")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISequentialStream
    {
    }
    
    /// <summary>
    /// A dual interface: callers can bind through its vtable in declaration order or through
    /// IDispatch by DispIds 1 to 8. Both the order and the ids must stay as they are.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [DefaultMemberAttribute("Text")]
    [GuidAttribute("A0B1B1C4-6F57-43E4-84AB-2F36061D5295")]
    public interface IStreamBlob
    {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToBase64();
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToHex();
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromBase64([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromHex([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        System.Array ToArray();
        
        /// <summary>
        /// The array is marshaled both in and out by reference, so the native side reads it and can
        /// also replace the caller's array variable with the one it returns.
        /// </summary>
        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromArray([In()] [Out()] ref System.Array DataArray);
        
        [DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromFile([MarshalAs(UnmanagedType.BStr)] string Filename);
        
        [DispIdAttribute(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ToFile([MarshalAs(UnmanagedType.BStr)] string Filename);
    }
    
    /// <summary>
    /// Shares IStreamBlob's GUID, so it names the same native interface. The CoClass attribute lets
    /// C# code write new StreamBlob(); the compiler turns that into creating StreamBlobClass and
    /// casting the result to this interface.
    /// </summary>
    [ComImportAttribute()]
    [DefaultMemberAttribute("Text")]
    [GuidAttribute("A0B1B1C4-6F57-43E4-84AB-2F36061D5295")]
    [CoClassAttribute(typeof(StreamBlobClass))]
    public interface StreamBlob : IStreamBlob
    {
    }
    
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [GuidAttribute("E9BFD151-51F0-4369-B627-9D00CEE1632E")]
    public interface ICertificate
    {
    }
    
    /// <summary>
    /// The DispIds are not in declaration order; for example, Encrypt is 4 and Decrypt is 3. Vtable
    /// callers rely on the declaration order and dispatch callers rely on the numbers, so
    /// reordering members breaks one path and renumbering them breaks the other.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [DefaultMemberAttribute("type")]
    [GuidAttribute("2BBC5DFE-D812-4132-B788-88F58AF81B66")]
    public interface IwodCryptCom
    {
        
        /// <summary>
        /// Returns nothing, so whatever it produces can reach the caller only through the two Blob
        /// interface pointers, and the caller must supply both before the call.
        /// </summary>
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Encrypt([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Decrypt([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [DispIdAttribute(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Sign([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        /// <summary>
        /// Unlike the other Blob-taking members, it returns a bool, and its second Blob carries the
        /// signature being checked rather than a destination.
        /// </summary>
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        bool Verify([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob Signature);
        
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Digest([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        /// <summary>
        /// The negative DispId -552 is a standard dispatch id, so the native object is reached by
        /// exactly that number.
        /// </summary>
        [DispIdAttribute(-552)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void About();
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void Abort();
        
        [DispIdAttribute(19)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void HMAC([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        /// <summary>
        /// The result is wrapped by the runtime. ICertificate declares no members, but it is
        /// dispatchable, so its data can only be reached by late binding.
        /// </summary>
        [DispIdAttribute(20)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ICertificate VerifyEXE([MarshalAs(UnmanagedType.Interface)] Blob Data);
        
        /// <summary>
        /// The last three parameters are optional objects marshaled as VARIANTs. C# callers may
        /// omit them, and an omitted argument is passed as a missing-argument VARIANT.
        /// </summary>
        [DispIdAttribute(21)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SignEXE([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object TimestampURL, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object Description, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object URL);
    }
    
    /// <summary>
    /// Joins the method interface with the event interface, so one reference exposes both the calls
    /// and the Progress and Done events. CoClass lets new solmenixCryptCom() create
    /// solmenixCryptComClass.
    /// </summary>
    [ComImportAttribute()]
    [DefaultMemberAttribute("type")]
    [GuidAttribute("2BBC5DFE-D812-4132-B788-88F58AF81B66")]
    [CoClassAttribute(typeof(solmenixCryptComClass))]
    public interface solmenixCryptCom : IwodCryptCom, _IwodCryptCOMEvents_Event
    {
    }
    
    /// <summary>
    /// Its first eight members and their DispIds match IStreamBlob's, and it adds IStream transfer
    /// and partial-file loading at ids 9 to 11. The GUID differs from IStreamBlob's, so a MemBlob
    /// cannot be passed where an IStreamBlob is expected.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [DefaultMemberAttribute("Text")]
    [GuidAttribute("3CCE904A-CFAB-48D0-B14F-03BFA3678AA5")]
    public interface IMemBlob
    {
        
        [DispIdAttribute(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToBase64();
        
        [DispIdAttribute(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ToHex();
        
        [DispIdAttribute(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromBase64([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [DispIdAttribute(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromHex([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [DispIdAttribute(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        System.Array ToArray();
        
        [DispIdAttribute(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromArray([In()] [Out()] ref System.Array DataArray);
        
        [DispIdAttribute(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromFile([MarshalAs(UnmanagedType.BStr)] string Filename);
        
        [DispIdAttribute(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ToFile([MarshalAs(UnmanagedType.BStr)] string Filename);
        
        /// <summary>
        /// A managed object can be passed here only if it implements IStream with the same slot
        /// order declared above.
        /// </summary>
        [DispIdAttribute(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromStream([In()] [MarshalAs(UnmanagedType.Interface)] IStream Stream);
        
        [DispIdAttribute(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ToStream([In()] [MarshalAs(UnmanagedType.Interface)] IStream Stream);
        
        /// <summary>
        /// Start and Length are signed 32-bit values, so the largest offset this member can pass is
        /// 2147483647.
        /// </summary>
        [DispIdAttribute(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void FromFilePart([MarshalAs(UnmanagedType.BStr)] string Filename, int Start, int Length);
    }
    
    [ComImportAttribute()]
    [DefaultMemberAttribute("Text")]
    [GuidAttribute("3CCE904A-CFAB-48D0-B14F-03BFA3678AA5")]
    [CoClassAttribute(typeof(MemBlobClass))]
    public interface MemBlob : IMemBlob
    {
    }
    
    /// <summary>
    /// Values cross to native code as 32-bit integers, so a new entry must use the number the
    /// native component expects, not an arbitrary one.
    /// </summary>
    public enum LanguageEnum
    {
        
        lngEnglish = 0,
        
        lngGerman = 1031,
        
        lngCroatian = 1050,
    }
    
    /// <summary>
    /// Has no managed state. Creating it asks COM for the class registered under this GUID and
    /// throws a COMException if that class is not registered. Each extern member forwards to the
    /// native method with the same DispId as in IMemBlob.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [DefaultMemberAttribute("Text")]
    [GuidAttribute("E085F26D-513A-4B92-98B0-5E50B71E7638")]
    public class MemBlobClass : IMemBlob, MemBlob
    {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToBase64();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToHex();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        public virtual extern void FromBase64([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        public virtual extern void FromHex([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(5)]
        public virtual extern System.Array ToArray();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        public virtual extern void FromArray([In()] [Out()] ref System.Array DataArray);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(7)]
        public virtual extern void FromFile([MarshalAs(UnmanagedType.BStr)] string Filename);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(8)]
        public virtual extern void ToFile([MarshalAs(UnmanagedType.BStr)] string Filename);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(9)]
        public virtual extern void FromStream([In()] [MarshalAs(UnmanagedType.Interface)] IStream Stream);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(10)]
        public virtual extern void ToStream([In()] [MarshalAs(UnmanagedType.Interface)] IStream Stream);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        public virtual extern void FromFilePart([MarshalAs(UnmanagedType.BStr)] string Filename, int Start, int Length);
    }
    
    /// <summary>
    /// Works like MemBlobClass but implements only the eight-member blob interface, so it has no
    /// stream or partial-file members.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [DefaultMemberAttribute("Text")]
    [GuidAttribute("D3E6DAC0-2311-4030-A69C-467A8F9F7378")]
    public class StreamBlobClass : IStreamBlob, StreamBlob
    {
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToBase64();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ToHex();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        public virtual extern void FromBase64([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        public virtual extern void FromHex([MarshalAs(UnmanagedType.BStr)] string Data);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(5)]
        public virtual extern System.Array ToArray();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        public virtual extern void FromArray([In()] [Out()] ref System.Array DataArray);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(7)]
        public virtual extern void FromFile([MarshalAs(UnmanagedType.BStr)] string Filename);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(8)]
        public virtual extern void ToFile([MarshalAs(UnmanagedType.BStr)] string Filename);
    }
    
    /// <summary>
    /// Holds a 64-bit time split into two 32-bit halves. The full value is ((ulong)dwHighDateTime
    /// &lt;&lt; 32) | dwLowDateTime; for example, high 1 and low 5 give 4294967301.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack=4)]
    public struct _FILETIME
    {
        
        public uint dwLowDateTime;
        
        public uint dwHighDateTime;
    }
    
    /// <summary>
    /// ComVisible false keeps the delegate out of COM exports; COM reaches the event through
    /// _IwodCryptCOMEvents instead.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _IwodCryptCOMEvents_DoneEventHandler();
    
    /// <summary>
    /// Position and Total arrive as ints from the native Progress call. A handler that turns them
    /// into a percentage, where 50 of 200 gives 25, has to guard against a Total of zero.
    /// </summary>
    [ComVisibleAttribute(false)]
    public delegate void _IwodCryptCOMEvents_ProgressEventHandler(int Position, int Total);
    
    /// <summary>
    /// A signed 64-bit offset, so a negative QuadPart in RemoteSeek moves backward from the chosen
    /// origin.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack=8)]
    public struct _LARGE_INTEGER
    {
        
        public long QuadPart;
    }
    
    /// <summary>
    /// The unsigned counterpart, used for sizes, positions and byte counts, so values above
    /// long.MaxValue can be represented.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack=8)]
    public struct _ULARGE_INTEGER
    {
        
        public ulong QuadPart;
    }
    
    /// <summary>
    /// Field order and Pack=8 must match the native layout. In a 64-bit process the name pointer
    /// takes 8 bytes and type takes 4 plus 4 bytes of padding, so cbSize starts at offset 16; in a
    /// 32-bit process it starts at 8.
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack=8)]
    public struct tagSTATSTG
    {
        
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwcsName;
        
        public uint type;
        
        public _ULARGE_INTEGER cbSize;
        
        public _FILETIME mtime;
        
        public _FILETIME ctime;
        
        public _FILETIME atime;
        
        public uint grfMode;
        
        public uint grfLocksSupported;
        
        public System.Guid clsid;
        
        public uint grfStateBits;
        
        public uint reserved;
    }
}
