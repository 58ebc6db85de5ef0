/*
 * Declares the creatable managed wrapper for the native crypt object, whose methods and events the
 * runtime forwards to native code. Creating it asks COM for the class registered under its GUID.
 * Calls go through IwodCryptCom by DispId or vtable slot, and Progress and Done handlers connect
 * through the source interface named in ComSourceInterfaces.
 */
namespace SolnoVia
{
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Has no managed fields, and the runtime binds every extern member. The DispIds repeat
    /// IwodCryptCom's, so dispatch calls on the class and on the interface reach the same native
    /// method. The ComSourceInterfaces string lists source interface names separated by null
    /// characters and ends with two of them, so another source interface would go before that final
    /// pair.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [DefaultMemberAttribute("type")]
    [GuidAttribute("BCE0DEB0-A4D9-4FB6-B341-095795BD01E0")]
    [ComSourceInterfacesAttribute("SolnoVia._IwodCryptCOMEvents\0\0")]
    public class solmenixCryptComClass : IwodCryptCom, solmenixCryptCom, _IwodCryptCOMEvents_Event
    {
        
        /// <summary>
        /// Encrypt and Decrypt both take a Blob in and a Blob out and return nothing, so their only
        /// output can come through the Blob objects the caller provides.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        public virtual extern void Encrypt([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        public virtual extern void Decrypt([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(10)]
        public virtual extern void Sign([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        public virtual extern bool Verify([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob Signature);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(5)]
        public virtual extern void Digest([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(-552)]
        public virtual extern void About();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        public virtual extern void Abort();
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(19)]
        public virtual extern void HMAC([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(20)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ICertificate VerifyEXE([MarshalAs(UnmanagedType.Interface)] Blob Data);
        
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispIdAttribute(21)]
        public virtual extern void SignEXE([MarshalAs(UnmanagedType.Interface)] Blob Data, [MarshalAs(UnmanagedType.Interface)] Blob OutBlob, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object TimestampURL, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object Description, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object URL);
        
        /// <summary>
        /// The add and remove accessors are extern, so subscription is handled by the runtime's COM
        /// event support rather than by a managed delegate field. A handler runs when the native
        /// object fires Progress through _IwodCryptCOMEvents.
        /// </summary>
        [method: MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern event _IwodCryptCOMEvents_ProgressEventHandler Progress;
        
        [method: MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern event _IwodCryptCOMEvents_DoneEventHandler Done;
    }
}
