/*
 * Declares COM interop views of three Excel objects, Font, Range and Borders, each limited to a
 * few members: bold, borders, column width, the default indexer, font and border weight. The
 * interfaces are IDispatch based, so each call is dispatched late by the DispId on the member;
 * those ids and the GUIDs, not the member names, decide what Excel runs. TypeIdentifier marks them
 * for type equivalence, so they match the full interop types with the same GUID without
 * referencing the interop assembly.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0002084D-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Font
    {
        /// <summary>
        /// Bold is marshalled as a variant, so it is read and written as object rather than bool.
        /// </summary>
        [DispId(96)]
        object Bold { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(96)] [param: In, MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(96)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020846-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Range : IEnumerable
    {
        [DispId(435)]
        Microsoft.Office.Interop.Excel.Borders Borders { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(435)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(242)]
        object ColumnWidth { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(242)] [param: In, MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(242)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        /// <summary>
        /// The default member, DispId 0, takes optional row and column indexes marshalled as
        /// variants; its values are plain objects that callers must cast.
        /// </summary>
        [IndexerName("_Default"), DispId(0)]
        object this[[In, Optional, MarshalAs(UnmanagedType.Struct)] object RowIndex, [In, Optional, MarshalAs(UnmanagedType.Struct)] object ColumnIndex] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(0)] [param: In, Optional, MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(146)]
        Microsoft.Office.Interop.Excel.Font Font { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(146)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), DefaultMember("_Default"), Guid("00020855-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Borders : IEnumerable
    {
        /// <summary>
        /// Weight is also a variant object, so callers pass and read the numeric weight value as
        /// object.
        /// </summary>
        [DispId(120)]
        object Weight { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(120)] [param: In, MarshalAs(UnmanagedType.Struct)] set; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(120)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }
}
