/*
 * Declares the OLE drag-and-drop, docfile and global-memory functions and the COM interfaces that
 * FileDropTarget and the drop panel call across interop. FileDropTarget implements IOleDropTarget
 * and hands it to RegisterDragDrop, then passes dropped IStream and IStorage objects on through
 * its events. A storage can be copied with IStorage.CopyTo into a docfile that
 * StgCreateDocfileOnILockBytes builds on lock bytes from CreateILockBytesOnHGlobal.
 * GetHGlobalFromILockBytes and GlobalLock then expose that memory as bytes. Because the interfaces
 * are InterfaceIsIUnknown, their methods must stay in vtable order.
 */
using System;
using System.Runtime.InteropServices;

namespace GalbeLor
{
    /// <summary>
    /// The OLE and memory functions and interfaces that the drop panel uses to take dropped
    /// streams and storages (mails and attachments dragged from a mail program) and read them as bytes.
    /// </summary>
    public class NativeMethods
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so it serves only as a
        /// holder for static imports and nested types.
        /// </summary>
        private NativeMethods() {}

        /// <summary>
        /// Returns the HRESULT rather than throwing, so a caller must check it; OLE must already be
        /// initialized on the calling thread.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int RegisterDragDrop(HandleRef hwnd, IOleDropTarget target);

        /// <summary>
        /// Releases the target registered for the window and should run before its handle is
        /// destroyed.
        /// </summary>
        [DllImport("ole32.dll")]
        public static extern int RevokeDragDrop(HandleRef hwnd);

        /// <summary>
        /// Each successful lock must be matched by a GlobalUnlock on the same handle before the
        /// memory is freed.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(HandleRef handle);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(HandleRef handle);

        /// <summary>
        /// With PreserveSig false, a failing HRESULT throws and the out parameter becomes the
        /// return value; fDeleteOnRelease true frees the memory when the lock bytes are released.
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern ILockBytes CreateILockBytesOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease);

        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern IStorage StgCreateDocfileOnILockBytes(ILockBytes plkbyt, uint grfMode, uint reserved);

        /// <summary>
        /// The returned handle stays owned by the lock bytes and is valid only while they are
        /// alive.
        /// </summary>
        [DllImport("ole32.dll", PreserveSig = false)]
        public static extern IntPtr GetHGlobalFromILockBytes(ILockBytes plkbyt);

        /// <summary>
        /// What Stat tells of a stream, a storage or lock bytes; cbSize is the length in bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class STATSTG
        {
            /// <summary>
            /// Filled with task-allocated memory unless Stat is called with STATFLAG_NONAME (1).
            /// </summary>
            public IntPtr pwcsName = IntPtr.Zero;
            public int type;
            public long cbSize;
            /// <summary>
            /// The three times are FILETIMEs marshaled as 8-byte longs so that the layout matches
            /// the native struct.
            /// </summary>
            public long mtime;
            public long ctime;
            public long atime;
            public int grfMode;
            public int grfLocksSupported;
            public Guid clsid;
            public int grfStateBits;
            public int reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTL
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// This is the IID of IDropTarget; OLE calls the methods by slot, so their order must not
        /// change.
        /// </summary>
        [ComImport, Guid("00000122-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IOleDropTarget
        {
            /// <summary>
            /// The returned int is the HRESULT that goes back to OLE, and pdwEffect tells the
            /// source which effect is allowed.
            /// </summary>
            [PreserveSig]
            int OleDragEnter([In, MarshalAs(UnmanagedType.Interface)] object pDataObj, int grfKeyState, POINTL pt, ref int pdwEffect);

            [PreserveSig]
            int OleDragOver(int grfKeyState, POINTL pt, ref int pdwEffect);

            [PreserveSig]
            int OleDragLeave();

            [PreserveSig]
            int OleDrop([In, MarshalAs(UnmanagedType.Interface)] object pDataObj, int grfKeyState, POINTL pt, ref int pdwEffect);
        }

        [ComImport, Guid("0000000C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStream
        {
            /// <summary>
            /// Without PreserveSig the returned int is the number of bytes actually read; near the
            /// end of the stream it can be less than len, and it is 0 at the end.
            /// </summary>
            int Read(IntPtr buf, int len);
            int Write(IntPtr buf, int len);
            /// <summary>
            /// dwOrigin 0, 1 and 2 seek from the start, the current position and the end; the new
            /// position is returned.
            /// </summary>
            long Seek(long dlibMove, int dwOrigin);
            void SetSize(long libNewSize);
            long CopyTo(IStream pstm, long cb, long[] pcbRead);
            void Commit(int grfCommitFlags);
            void Revert();
            void LockRegion(long libOffset, long cb, int dwLockType);
            void UnlockRegion(long libOffset, long cb, int dwLockType);
            void Stat([Out] STATSTG pstatstg, int grfStatFlag);
            IStream Clone();
        }

        [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStorage
        {
            IStream CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, int grfMode, int reserved1, int reserved2);
            IStream OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, int grfMode, int reserved2);
            IStorage CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, int grfMode, int reserved1, int reserved2);
            IStorage OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr pstgPriority, int grfMode, IntPtr snbExclude, int reserved);
            /// <summary>
            /// Copies every element of this storage into pstgDest, for example into a docfile built
            /// on lock bytes.
            /// </summary>
            void CopyTo(int ciidExclude, [MarshalAs(UnmanagedType.LPArray)] Guid[] rgiidExclude, IntPtr snbExclude, IStorage pstgDest);
            void MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, int grfFlags);
            void Commit(int grfCommitFlags);
            void Revert();
            void EnumElements(int reserved1, IntPtr reserved2, int reserved3, out object ppenum);
            void DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);
            void RenameElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);
            void SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr pctime, IntPtr patime, IntPtr pmtime);
            void SetClass([In] ref Guid clsid);
            void SetStateBits(int grfStateBits, int grfMask);
            void Stat([Out] STATSTG pStatStg, int grfStatFlag);
        }

        [ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ILockBytes
        {
            void ReadAt(long ulOffset, IntPtr pv, int cb, out int pcbRead);
            void WriteAt(long ulOffset, IntPtr pv, int cb, out int pcbWritten);
            void Flush();
            void SetSize(long cb);
            void LockRegion(long libOffset, long cb, int dwLockType);
            void UnlockRegion(long libOffset, long cb, int dwLockType);
            void Stat([Out] STATSTG pstatstg, int grfStatFlag);
        }
    }
}
