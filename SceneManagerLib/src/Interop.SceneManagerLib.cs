/*
 * Declares the managed view of a native scene-management COM library: a drawing interface, scene
 * layers with filter and sprite variants, effect and parameter descriptors, loading results, a
 * layer-selection event, and the structs passed by value. None of the interfaces has a managed
 * body; each call goes through a runtime-callable wrapper that marshals the arguments, invokes the
 * native slot and turns a failing HRESULT into an exception. Layers hand out parameter objects by
 * index or by name, and a filter layer also hands out its ISceneEffect, whose parameters carry
 * vector ranges. Member order, GUIDs, DispIds and struct layouts must match the native side
 * exactly.
 */
namespace SceneManagerLib
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// FDual lets callers bind either through the vtable or late through IDispatch by DispId. The
    /// GUID is the interface ID used when a wrapper is cast to this type, so changing it makes the
    /// cast fail. The declaration order of the methods fixes the vtable slots, so inserting or
    /// reordering members shifts every later call onto the wrong native function.
    /// </summary>
    [ComImport, Guid("57B34B9B-44F6-4443-B921-307197E0A60A"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IGfx
    {
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime marks a member with no managed body, and the
        /// runtime supplies the call stub; the same pair appears on every member in the file.
        /// </summary>
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetLineWidth([In] float NewWidth);
        /// <summary>
        /// Colors throughout are plain uint values passed to native code unchanged; nothing on the
        /// managed side interprets their bits.
        /// </summary>
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DrawLine([In] float x0, [In] float y0, [In] float x1, [In] float y1, [In] uint LineColor);
        /// <summary>
        /// DivCount is a signed int, unlike the uint colors, so a negative value reaches native
        /// code as it is.
        /// </summary>
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DrawEllipse([In] float x, [In] float y, [In] float a, [In] float b, [In] int DivCount, [In] uint CircleColor);
        /// <summary>
        /// sRectangleF is passed by value as a 16-byte blittable struct, with its four floats
        /// copied straight into the call and no conversion.
        /// </summary>
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void FillRectangle([In] sRectangleF Rect, [In] uint RectColor);
        [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DrawRectangle([In] sRectangleF Rect, [In] uint RectColor);
        /// <summary>
        /// colors is marshaled as a pointer to a C-style array of uint, and SizeConst declares a
        /// count of four, so callers pass an array holding at least four colors.
        /// </summary>
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DrawGradient([In] sRectangleF Rect, [In, MarshalAs(UnmanagedType.LPArray, SizeConst=4)] uint[] colors);
        /// <summary>
        /// hTexture is a plain uint rather than an IntPtr, so it is copied as a 32-bit value with
        /// no handle semantics on the managed side.
        /// </summary>
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DrawImage([In] uint hTexture, [In] sRectangleF Rect, [In] uint Color);
    }

    /// <summary>
    /// Read-only description of an effect: four text properties, a parameter count and indexed
    /// parameter access. Each BSTR result is copied into a managed string, and the marshaler frees
    /// the native BSTR.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("CF286627-FD12-4D7A-98EC-5C701C3ECBB8")]
    public interface ISceneEffect
    {
        [DispId(0x60020000)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020001)]
        string Caption { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020002)]
        string Category { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020003)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// ParamsCount is signed while the index taken by GetParameter is unsigned, so loops
        /// bounded by the count convert each index. Converting a negative int in an unchecked
        /// context wraps, for example -1 becomes 4294967295.
        /// </summary>
        [DispId(0x60020004)]
        int ParamsCount { [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// MarshalAs Interface wraps the returned native pointer in a runtime-callable wrapper
        /// typed as ISceneEffectParameter, so its vector members are available straight from the
        /// result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        ISceneEffectParameter GetParameter([In] uint paramIndex);
    }

    /// <summary>
    /// A ComImport interface does not inherit the vtable slots of its base. The four
    /// ISceneParameter members are therefore redeclared with new, in the same order and with the
    /// same DispIds, ahead of this interface's own members. Removing or reordering them would
    /// misalign every later slot.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("E0352BF7-6ECC-4F55-BFCC-1C45AB0B4BA2")]
    public interface ISceneEffectParameter : ISceneParameter
    {
        [DispId(0x60020000)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020001)]
        new string Type { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new string GetValueString();
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new void SetValueString([MarshalAs(UnmanagedType.BStr), In] string strValue);
        /// <summary>
        /// The members this interface adds use DispIds from 0x60030000, keeping them apart from the
        /// inherited range starting at 0x60020000; late-bound callers depend on these exact
        /// numbers.
        /// </summary>
        [DispId(0x60030000)]
        sVector4 Default { [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60030001)]
        sVector4 Min { [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60030002)]
        sVector4 Max { [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// The getter and setter share one DispId; under IDispatch they are told apart by the
        /// invoke kind (property get or property put), not by the number.
        /// </summary>
        [DispId(0x60030003)]
        sVector4 Value { [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// The property name crosses as a BSTR that the marshaler allocates for the call and frees
        /// afterwards, and the text result comes back the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string GetValueCustom([MarshalAs(UnmanagedType.BStr), In] string PropName);
        /// <summary>
        /// sMatrix3x3 contains a managed array and so is not blittable; the marshaler builds a
        /// native copy with the nine floats laid out inline and passes that copy.
        /// </summary>
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetValueMatrix([In] sMatrix3x3 mValue);
    }

    /// <summary>
    /// Uses the same redeclaration pattern as the other derived interfaces: the six ISceneLayer
    /// members come first in base order, followed by the filter members numbered from 0x60030000.
    /// </summary>
    [ComImport, ComConversionLoss, Guid("456F9AC5-91F7-4F0B-BF1E-CB52B6BB52B0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISceneFilterLayer : ISceneLayer
    {
        [DispId(0x60020000)]
        new LayerType TypeId { [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020001)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60020003)]
        new bool Visible { [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60020005)]
        new int ParamsCount { [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new ISceneParameter GetParameter([In] uint paramIndex);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020007)]
        new ISceneParameter GetParameterByName([MarshalAs(UnmanagedType.BStr), In] string paramName);
        [DispId(0x60030000)]
        string EffectId { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// Effect returns a wrapper over the native effect object, so reading it yields a live
        /// object rather than a copy of the effect's data.
        /// </summary>
        [DispId(0x60030001)]
        ISceneEffect Effect { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        /// <summary>
        /// The image slots are plain uint values with read and write accessors; managed code
        /// attaches no lifetime or ownership to them.
        /// </summary>
        [DispId(0x60030002)]
        uint InputImage { [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60030004)]
        uint MaskImage { [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60030006)]
        tagSIZE MaskSize { [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60030007)]
        uint OutputImage { [DispId(0x60030007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60030007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetEffect([MarshalAs(UnmanagedType.BStr), In] string effectName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000a)]
        void ChangeMaskImage([MarshalAs(UnmanagedType.BStr), In] string FileName);
        /// <summary>
        /// The native handle comes back as an IntPtr, aliased to the wireHDC type name. The
        /// marshaler treats it as a raw value, so managed code never closes or releases it.
        /// </summary>
        [return: ComAliasName("SceneManagerLib.wireHDC")]
        [DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        IntPtr LockMaskCanvas();
        /// <summary>
        /// UnlockCanvas takes no arguments, so it does not say which handle it ends.
        /// </summary>
        [DispId(0x6003000c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void UnlockCanvas();
    }

    /// <summary>
    /// Base interface shared by filter and sprite layers. TypeId reports the layer's LayerType, and
    /// parameters are reachable by index or by name, each returning an ISceneParameter wrapper.
    /// </summary>
    [ComImport, Guid("DD16CE45-8B51-47BA-92C7-DDDE4DCE40F2"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISceneLayer
    {
        [DispId(0x60020000)]
        LayerType TypeId { [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020001)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// In a COM interface, bool marshals as VARIANT_BOOL by default: a 16-bit value where true
        /// is -1 and false is 0.
        /// </summary>
        [DispId(0x60020003)]
        bool Visible { [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60020005)]
        int ParamsCount { [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020006)]
        ISceneParameter GetParameter([In] uint paramIndex);
        /// <summary>
        /// Name lookup complements index access. The name crosses as a BSTR, and a failing HRESULT
        /// surfaces as a COMException.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60020007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        ISceneParameter GetParameterByName([MarshalAs(UnmanagedType.BStr), In] string paramName);
    }

    /// <summary>
    /// Result of loading a scene. The three list properties are typed as System.Array, the managed
    /// form of a SAFEARRAY, so callers check the element type at run time before casting. Succeed
    /// has a setter as well as a getter.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("514993B6-1E3D-4ABD-A219-A2F8530F2735")]
    public interface ISceneLoadingInfo
    {
        [DispId(0x60020000)]
        bool Succeed { [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60020002)]
        Array BadFilters { [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020003)]
        Array NotFoundFilters { [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020004)]
        Array Messages { [DispId(0x60020004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
    }

    /// <summary>
    /// Generic parameter with a name, a type name and a value. At this level the value is read and
    /// written only as BSTR strings.
    /// </summary>
    [ComImport, Guid("126823E2-6F84-43D9-8454-842E819CC9F0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ISceneParameter
    {
        [DispId(0x60020000)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020001)]
        string Type { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        string GetValueString();
        [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetValueString([MarshalAs(UnmanagedType.BStr), In] string strValue);
    }

    /// <summary>
    /// Sprite layer: after the six redeclared base members it adds per-frame animation intervals, a
    /// float rectangle and image loading.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("D80DFE5C-9B7C-4C5D-96B3-153F5C86BF39")]
    public interface ISceneSpriteLayer : ISceneLayer
    {
        [DispId(0x60020000)]
        new LayerType TypeId { [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [DispId(0x60020001)]
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: MarshalAs(UnmanagedType.BStr)] [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60020003)]
        new bool Visible { [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        [DispId(0x60020005)]
        new int ParamsCount { [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new ISceneParameter GetParameter([In] uint paramIndex);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020007)]
        new ISceneParameter GetParameterByName([MarshalAs(UnmanagedType.BStr), In] string paramName);
        /// <summary>
        /// frameIndex is unsigned, so a negative index cannot be expressed directly; an int
        /// converted to it wraps as described for parameter indices.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030000)]
        float GetAnimationInterval([In] uint frameIndex);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030001)]
        void SetAnimationInterval([In] uint frameIndex, [In] float AnimationInterval);
        [DispId(0x60030002)]
        sRectangleF Rectangle { [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }
        /// <summary>
        /// FileName crosses as a BSTR and bUseImageFPS as a VARIANT_BOOL.
        /// </summary>
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void AddImage([MarshalAs(UnmanagedType.BStr), In] string FileName, [In] bool bUseImageFPS);
    }

    /// <summary>
    /// The values must equal the native enumeration. TypeId returns the raw integer, which maps
    /// onto these members, so 0 reads as lrFilter and 1 as lrSprite. Any other number still
    /// converts, giving an unnamed LayerType value.
    /// </summary>
    public enum LayerType
    {
        lrFilter = 0,
        lrSprite = 1
    }

    /// <summary>
    /// InterfaceIsIDispatch makes this a pure dispatch interface. The native side raises
    /// OnLayerSelected through IDispatch::Invoke with DispId 1, so a sink is matched by that number
    /// and not by vtable position.
    /// </summary>
    [ComImport, Guid("8FD45343-935A-4761-A471-65567274C25B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IArtStudioSceneEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void OnLayerSelected([In] int SelectedLayerIndex);
    }

    /// <summary>
    /// Has the same signature as OnLayerSelected, for handlers of that event; ComVisible(false)
    /// keeps it out of COM type information.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IArtStudioSceneEvents_OnLayerSelectedEventHandler(int SelectedLayerIndex);

    /// <summary>
    /// With Pack=4 the struct is 8 bytes: fContext sits at offset 0 and the four-byte union u at
    /// offset 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct _RemotableHandle
    {
        public int fContext;
        public __MIDL_IWinTypes_0009 u;
    }

    /// <summary>
    /// Explicit layout puts both fields at offset 0, making a 4-byte union: writing hInproc and
    /// then reading hRemote returns the same bits.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=4)]
    public struct __MIDL_IWinTypes_0009
    {
        [FieldOffset(0)]
        public int hInproc;
        [FieldOffset(0)]
        public int hRemote;
    }

    /// <summary>
    /// ByValArray with SizeConst 9 embeds nine elements inline, 36 bytes of float data, instead of
    /// a pointer. The managed array must already exist with nine elements when the struct is
    /// marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4), Guid("815EC768-6F1B-4AD2-A49B-199BE6DB94A4")]
    public struct sMatrix3x3
    {
        [MarshalAs(UnmanagedType.ByValArray, ArraySubType=(UnmanagedType) 80, SizeConst=9)]
        public float[] m;
    }

    /// <summary>
    /// Four floats in sequential layout take 16 bytes with no padding. Field order is the native
    /// layout, so reordering Left, Top, Right and Bottom changes which value native code reads for
    /// each.
    /// </summary>
    [Guid("89E512E4-33C9-46B0-AE9B-F17199602F64"), StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct sRectangleF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
    }
}
