/*
 * Declares COM interfaces over the Windows shell's folder-view objects so a shell window's
 * selection can be read. GetObjects casts an Explorer window's Document to ShellFolderView, calls
 * SelectedItems for a FolderItems collection, and reads Count and each Item's Path. Each Guid must
 * match the shell's interface id and each DispId the member it stands for, or calls fail at run
 * time.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shell32
{
    #region Interop Interfaces for Friendly Shell Enumerations

    /// <summary>
    /// Serves as the type of the Application properties below; only Parent is declared on it.
    /// </summary>
    [ComImport, Guid("AA7BE5B3-C964-4C74-A2EC-07764F638C56"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    //Application
    public interface Application {
        //Parent
        [DispId(2)]
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }
    }

    /// <summary>
    /// Dual interface: members bind by their order in this declaration as well as by DispId, so
    /// reordering or removing members shifts the slots the runtime calls.
    /// </summary>
    [ComImport, Guid("FAC32C80-CBE4-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    //FolderItem
    [DefaultMember("Name")]
    public interface FolderItem {
        //Application
        [DispId(0x69)]
        global::Shell32.Application Application { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x69)] get; }
        //Parent
        [DispId(2)]
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }
        //Name
        [DispId(0)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0)] set; }
        //Path
        [DispId(0x60020004)]
        string Path { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020004)] get; }
    }

    /// <summary>
    /// Extends IEnumerable so the collection can be walked with foreach as well as by index; Item
    /// takes its index as a VARIANT object, which is why GetObjects can pass plain ints.
    /// </summary>
    [ComImport, Guid("744129E0-CBE5-11CE-8350-444553540000"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    //FolderItems
    public interface FolderItems : IEnumerable {
        //Count
        [DispId(0x60020000)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020000)] get; }
        //Application
        [DispId(0x69)]
        global::Shell32.Application Application { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x69)] get; }
        //Parent
        [DispId(2)]
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }
        //Item
        [DispId(0x60020003)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FolderItem Item([In, Optional, MarshalAs(UnmanagedType.Struct)] object index);
    }

    /// <summary>
    /// Beyond the two common properties only Folder and SelectedItems are declared; SelectedItems
    /// is what GetObjects reads, and an empty selection gives a Count of 0.
    /// </summary>
    [ComImport, Guid("9BA05971-F6A8-11CF-A442-00A0C90A8F39"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    //ShellFolderView
    public interface ShellFolderView 
    {
        //Application
        [DispId(0x69)]
        global::Shell32.Application Application { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x69)] get; }
        //Parent
        [DispId(2)]
        object Parent { [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }

        //Returns the Folder object for the Folder view, or Null if no Folder is open.
        [DispId(0x60020008)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Folder();

        //Returns the collection of selected items in the view
        [DispId(0x6002000a)]
        [return: MarshalAs(UnmanagedType.Interface)]
        global::Shell32.FolderItems SelectedItems();
    }
    #endregion
}
