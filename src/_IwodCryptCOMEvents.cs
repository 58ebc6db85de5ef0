/*
 * Declares the native crypt object's outgoing dispatch interface and the managed event view over
 * it, so Progress and Done callbacks reach C# handlers.
 */
namespace SolnoVia
{
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    [ComImportAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    [DefaultMemberAttribute("Done")]
    [GuidAttribute("1360C0E9-DA32-4B8B-9DF5-24D706120844")]
    public interface _IwodCryptCOMEvents
    {
        
        /// <summary>
        /// PreserveSig stops the runtime from turning failure HRESULTs into exceptions. The native
        /// side fires Progress as DispId 1 and Done as DispId 0.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Progress(int Position, int Total);
        
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(0)]
        void Done();
    }
    
    /// <summary>
    /// ComEventInterface pairs this event view with the dispatch interface and the event provider
    /// type, so adding a handler goes through that provider.
    /// </summary>
    [ComEventInterfaceAttribute(typeof(_IwodCryptCOMEvents), typeof(_IwodCryptCOMEvents_EventProvider))]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    [ComVisibleAttribute(false)]
    public interface _IwodCryptCOMEvents_Event
    {
        
        event _IwodCryptCOMEvents_ProgressEventHandler Progress;
        
        event _IwodCryptCOMEvents_DoneEventHandler Done;
    }
}
