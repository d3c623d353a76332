/*
 * Managed side of the native SWF exporter, created and called through COM. It implements
 * IAnimationExporter and the coclass interface SwfAnimationExporter, and all of its methods are
 * externs that the runtime forwards to the COM object, so no logic of its own runs here.
 */
namespace SceneManagerLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the class id used to create the COM object. ClassInterfaceType.None means no
    /// class interface is generated, so callers reach the members only through the implemented
    /// interfaces.
    /// </summary>
    [Guid("718D54C6-D09B-41FC-9047-ACE3FD1D72EE"), ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SwfAnimationExporterClass : IAnimationExporter, SwfAnimationExporter
    {
        /// <summary>
        /// The DispId gives each method's dispatch number for late-bound calls. InternalCall with
        /// MethodCodeType.Runtime leaves the body to COM interop, and the file name is marshalled
        /// as a BSTR.
        /// </summary>
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020001)]
        public virtual extern void SetFPS([In] double FPS);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020002)]
        public virtual extern void SetDimensions([In] int Width, [In] int Height);
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetQuality([In] int Quality);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddAudio([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void AddFrame([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Finilize();
    }
}
