/*
 * Turns drops and selections into data for the rest of the program. DropPanel registers itself as
 * an OLE drop target when its inner panel becomes visible. While a file is dragged over it, it
 * shows that file's shell icon. A dropped stream, storage or file path becomes a byte array raised
 * through DroppedByteArrayAvailable. DragDropSimple instead collects what is currently selected:
 * Outlook mails are saved as .msg files in a temp folder, Explorer selections are read from the
 * matching shell window, and both come back as ISYFileList entries.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using FDVLib;
using System.Collections.Generic;
using System.ComponentModel;

namespace GalbeLor
{
    /// <summary>
    /// Wraps SHGetFileInfo so callers get a managed Icon for a path; with SHGFI_USEFILEATTRIBUTES
    /// the file need not exist, because the shell picks the icon from the name's extension.
    /// </summary>
    public class Shell32
    {
        // Define the SHGetFileInfo function from the windows API
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        internal extern static IntPtr SHGetFileInfo(string pszPath,
                                                           uint dwFileAttributes,
                                                           ref SHFILEINFO psfi,
                                                           uint cbFileInfo,
                                                           uint uFlags);

        /// <summary>
        /// Layout must match the native SHFILEINFO field for field; Marshal.SizeOf of this struct
        /// is passed as cbFileInfo, and the two fixed string lengths set that size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int DestroyIcon(IntPtr hIcon);

        // The 32-bit flags defined in SHGFI
        internal const uint SHGFI_ICON = 0x000000100;
        internal const uint SHGFI_LARGEICON = 0x000000000;
        internal const uint SHGFI_SMALLICON = 0x000000001;
        internal const int SHGFI_USEFILEATTRIBUTES = 0x000000010;

        // Private constructor to legitimately suppress the FxCop
        // "Avoid uninstantiated internal classes" error
        private Shell32() {}

        public static System.Drawing.Icon GetSmallIcon(string fileName)
        {
            SHFILEINFO fi = new SHFILEINFO();
            SHGetFileInfo(fileName, 0, ref fi, (uint)Marshal.SizeOf(fi), SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);
            // Icon.FromHandle does not own the handle, so a managed clone is taken before the
            // native handle is destroyed; destroying it first would leave the clone built from a
            // freed handle.
            Icon i = (Icon)Icon.FromHandle(fi.hIcon).Clone();
            DestroyIcon(fi.hIcon);
            return i;
        }

        /// <summary>
        /// Same steps as GetSmallIcon except the flags ask for the large icon, which is the one
        /// DropPanel shows while a file is dragged over it.
        /// </summary>
        public static System.Drawing.Icon GetLargeIcon(string fileName)
        {
            SHFILEINFO fi = new SHFILEINFO();
            SHGetFileInfo(fileName, 0, ref fi, (uint)Marshal.SizeOf(fi), SHGFI_ICON | SHGFI_LARGEICON | SHGFI_USEFILEATTRIBUTES);
            Icon i = (Icon)Icon.FromHandle(fi.hIcon).Clone();
            DestroyIcon(fi.hIcon);
            return i;
        }
    }


    #region EventHandling Declarations

    /// <summary>
    /// Handler types for the stream, storage and filename drop events that DropPanel subscribes to
    /// on its FileDropTarget in RegisterForDragDrop.
    /// </summary>
    public delegate void StreamDroppedHandler(object sender, string filename, NativeMethods.IStream stream);

    public delegate void StorageDroppedHandler(object sender, string filename, NativeMethods.IStorage storage);

    /// <summary>
    /// Raised by DropPanel with the dropped content fully in memory; for plain file drops the
    /// filename arrives without its folder path, for streams and storages it is passed as received.
    /// </summary>
    public delegate void DroppedByteArrayAvailableHandler(object sender, string filename, byte[] bytes);

    public delegate void FilenameDroppedHandler(object sender, string filename);

    /// <summary>
    /// Callbacks the control offers to its drop target; DropPanel hands itself to FileDropTarget
    /// and answers them by changing its preview image or activating its form.
    /// </summary>
    public interface IDropTargetControl
    {
        void Activate();
        void DragEnter(string filename);
        void DragLeave();
        void DragOver();
        void DragDrop();
    }


    #endregion


    /// <summary>
    /// Provides a Control that accepts dropped files, streams and storages,
    /// shows the icon of the dragged file and passes the dropped content on as a byte array.
    /// </summary>
    public class DropPanel : System.Windows.Forms.UserControl, IDropTargetControl
    {
        #region Control Variables

        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Maps a lower-cased extension to an icon index in applicationImageList; being static, it
        /// is shared by all DropPanel instances.
        /// </summary>
        private static readonly Hashtable lookupImageForExtension = new Hashtable();
        private System.Windows.Forms.ImageList applicationImageList;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Construction / Initialization

        /// <summary>
        /// OleRequired initialises OLE on the calling thread, which RegisterDragDrop needs; the
        /// registration itself waits until the panel becomes visible.
        /// </summary>
        public DropPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // To support the filedrop control
            System.Windows.Forms.Application.OleRequired();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed members such as the image list held in components are disposed only on
            // explicit disposal, not from a finalizer.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer Support - DO NOT TOUCH THE CONTENT OF THIS METHOD!!!!!!!!!!!!!

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.applicationImageList = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.NavajoWhite;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(64, 64);
            this.panel1.TabIndex = 0;
            this.panel1.VisibleChanged += new System.EventHandler(this.panel1_VisibleChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // applicationImageList
            // 
            this.applicationImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.applicationImageList.ImageSize = new System.Drawing.Size(64, 64);
            this.applicationImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DropPanel
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Name = "DropControl";
            this.Size = new System.Drawing.Size(64, 64);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        /// <summary>
        /// True while this control's handle is registered with OLE, so a visible event does not
        /// register a second target.
        /// </summary>
        private bool registeredForDragDrop;
        private void RegisterForDragDrop()
        {
            if (FindForm() != null)
            {
                System.Console.WriteLine("Become visible - registering: {0}", FindForm().Visible);
            }
            // The target receives this control so it can call back through IDropTargetControl; its
            // three drop events are wired before registration so every drop has a handler.
            FileDropTarget dt = new FileDropTarget(this);
            dt.StreamDropped += new StreamDroppedHandler(dt_StreamDropped);
            dt.StorageDropped += new StorageDroppedHandler(dt_StorageDropped);
            dt.FilenameDropped += new FilenameDroppedHandler(dt_FilenameDropped);
            // Reading Handle creates the window handle if it does not exist yet; OLE then sends
            // drags over that window to dt.
            NativeMethods.RegisterDragDrop(new HandleRef(this, Handle), dt);
            registeredForDragDrop = true;
        }

        private void UnregisterForDragDrop()
        {
            System.Console.WriteLine("Become hidden - unregistering");
            // Revoking removes the OLE registration for this handle, and clearing the flag lets a
            // later visible event register a fresh target.
            NativeMethods.RevokeDragDrop(new HandleRef(this, Handle));
            registeredForDragDrop = false;
        }

        /// <summary>
        /// Skipped in the designer so no OLE registration happens at design time. Registration
        /// happens only when the control is visible and not yet registered; every other case goes
        /// to the unregister branch.
        /// </summary>
        private void panel1_VisibleChanged(object sender, System.EventArgs e)
        {
            if (!DesignMode)
                if (Visible && !registeredForDragDrop)
                    RegisterForDragDrop();
                else UnregisterForDragDrop();
        }

        private void dt_StreamDropped(object sender, string filename, NativeMethods.IStream stream)
        {
            try
            {
                NativeMethods.STATSTG stat = new NativeMethods.STATSTG();
                // Stat puts the stream length in cbSize, which sizes both the unmanaged buffer and
                // the managed array; a 4096-byte stream gives a 4096-byte buffer filled by one
                // Read.
                stream.Stat(stat, 0);
                // The unmanaged block is locked, filled, copied into bytes, unlocked and freed
                // before the handler runs, so the handler only sees the managed copy.
                IntPtr ptr = Marshal.AllocHGlobal((int) stat.cbSize);
                NativeMethods.GlobalLock(new HandleRef(this, ptr));
                stream.Read(ptr, (int) stat.cbSize);

                byte[] bytes = new byte[stat.cbSize];
                Marshal.Copy(ptr, bytes, 0, (int) stat.cbSize);
                NativeMethods.GlobalUnlock(new HandleRef(this, ptr));
                Marshal.FreeHGlobal(ptr);

                if (DroppedByteArrayAvailable != null)
                {
                    DroppedByteArrayAvailable(this, filename, bytes);
                }
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and no event is raised for that drop.
                System.Console.WriteLine(ex);
            }
        }

        private void dt_StorageDropped(object sender, string filename, NativeMethods.IStorage storage)
        {
            try
            {
                // Standard STGM values; CREATE with READWRITE and SHARE_EXCLUSIVE is the mode for
                // creating a new compound file on lock bytes.
                const uint STGM_READWRITE = 0x00000002;
                const uint STGM_SHARE_EXCLUSIVE = 0x00000010;
                const uint STGM_CREATE = 0x00001000;

                uint grfMode = STGM_CREATE | STGM_READWRITE | STGM_SHARE_EXCLUSIVE;
                // A zero handle makes a new memory block, and true frees it when lockBytes is
                // released; copying the dropped storage into a compound file on that block lets it
                // be read back as one flat byte array.
                NativeMethods.ILockBytes lockBytes = NativeMethods.CreateILockBytesOnHGlobal(IntPtr.Zero, true);
                NativeMethods.IStorage newStorage = NativeMethods.StgCreateDocfileOnILockBytes(lockBytes, grfMode, 0);
                storage.CopyTo(0, null, IntPtr.Zero, newStorage); 

                // Flush and Commit push the copied contents into the memory block before its size
                // is read.
                lockBytes.Flush();
                newStorage.Commit(0);

                NativeMethods.STATSTG status = new NativeMethods.STATSTG();
                // Flag 1 is STATFLAG_NONAME, so only the size comes back; cbSize is the length of
                // the whole in-memory compound file.
                lockBytes.Stat(status, 1);
                IntPtr hGlobal = NativeMethods.GetHGlobalFromILockBytes(lockBytes);
                HandleRef href = new HandleRef(this, hGlobal);
                IntPtr pointer = NativeMethods.GlobalLock(href);
                byte[] bytes = new byte[status.cbSize];
                Marshal.Copy(pointer, bytes, 0, (int)status.cbSize);

                // The handler runs while the block is still locked; bytes is already a managed
                // copy, so it stays valid after the COM objects are released below.
                if (DroppedByteArrayAvailable != null)
                {
                    DroppedByteArrayAvailable(this, filename, bytes);
                }

                NativeMethods.GlobalUnlock(href);
                Marshal.ReleaseComObject(newStorage);
                // Releasing lockBytes frees the memory block, because it was created with
                // delete-on-release.
                Marshal.ReleaseComObject(lockBytes);

            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        #region Implementation of IDropTargetControl

        /// <summary>
        /// Brings the hosting form to the front; does nothing when the control sits on no form.
        /// </summary>
        void IDropTargetControl.Activate()
        {
            Form form = FindForm();
            if (form != null)
            {
                form.Activate();
            }
        }
        /// <summary>
        /// Returns null for a name without an extension, which leaves the preview empty. Otherwise
        /// it adds the shell's large icon to the image list, records the new index under the
        /// lower-cased extension ("Report.PDF" is stored under ".pdf") and returns the image at
        /// that index.
        /// </summary>
        private Image GetImageForFilename(string filename)
        {
            string extension = System.IO.Path.GetExtension(filename);
            if (extension == null || extension.Length == 0)
            {
                return null;
            }

            object imageIndex = null;
            if (imageIndex == null)
            {

                Icon icon = Shell32.GetLargeIcon(filename);
                applicationImageList.Images.Add(icon);

                imageIndex = applicationImageList.Images.Count - 1;
                lookupImageForExtension[extension.ToLower()] = imageIndex;
            }
            return applicationImageList.Images[(int)imageIndex];
        }
        /// <summary>
        /// A finished drop and a drag that leaves both clear the preview icon.
        /// </summary>
        void IDropTargetControl.DragDrop()
        {
            pictureBox1.Image = null;
        }
        /// <summary>
        /// Shows the dragged file's icon as soon as the drag enters.
        /// </summary>
        void IDropTargetControl.DragEnter(string filename)
        {
            pictureBox1.Image = GetImageForFilename(filename);
        }
        void IDropTargetControl.DragLeave()
        {
            pictureBox1.Image = null;
        }
        void IDropTargetControl.DragOver()
        {
        }
        #endregion

        /// <summary>
        /// The file is read only when someone listens; the event gets the bare name, so
        /// "C:\docs\a.txt" is raised as "a.txt", along with the whole file's contents.
        /// </summary>
        private void dt_FilenameDropped(object sender, string filename)
        {
            if (DroppedByteArrayAvailable != null)
            {
                using (System.IO.FileStream sr = System.IO.File.OpenRead(filename))
                {
                    long length = sr.Length;
                    byte[] ret = new byte[length];
                    sr.Read(ret, 0, (int)length);
                    string filename_nopath = System.IO.Path.GetFileName(filename);

                    DroppedByteArrayAvailable(this, filename_nopath, ret);
                }
            }
        }

        /// <summary>
        /// Raised for each drop whose content could be read, with its name and full contents.
        /// </summary>
        public event DroppedByteArrayAvailableHandler DroppedByteArrayAvailable;
    }


    /// <summary>
    /// Contains several static methods to handle drag & drop of mails 
    /// from (original) outlook and of files from explorer windows.
    /// </summary>
    public class DragDropSimple
    {

        /// <summary>
        /// Creates the Outlook application object from its class id and walks the selection of its
        /// active explorer. Each selected item is cast to MailItem, so a selection holding anything
        /// else makes the cast throw out of this method. Each mail is saved as a .msg file and
        /// listed with its subject as both name and description.
        /// </summary>
        public static List<ISYFileList> GetActiveOutlookItems()
        {
            System.Type outlookType = System.Type.GetTypeFromCLSID(new System.Guid("0006F03A-0000-0000-C000-000000000046"));
            Microsoft.Office.Interop.Outlook.Application outlook = (Microsoft.Office.Interop.Outlook.Application)System.Activator.CreateInstance(outlookType);
            var selection = outlook.ActiveExplorer().Selection;
            var sb = new List<ISYFileList>();

            string tempfolder = FDVLib.cStartData.JTTempPath;
            int j = 1;
            // Paths are compared ignoring case, as Windows file names are, so "Report.msg" and
            // "REPORT.msg" count as one.
            var usedPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var o in selection)
            {
                var mailItem = (Microsoft.Office.Interop.Outlook.MailItem)o;

                string fn = mailItem.Subject.Trim();
                // The subject is cut to 255 characters before the extension is added, then each
                // character invalid in file names becomes '_', so "Q3: plan?" becomes "Q3_ plan_".
                if (fn.Length > 255)
                {
                    fn = fn.Substring(0, 255);
                }
                char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
                char rc = '_';
                for (int i = 0; i < invalidChars.Length; i++)
                {
                    fn = fn.Replace(invalidChars[i], rc);
                }
                string f = System.IO.Path.Combine(tempfolder, fn + ".msg");
                // Add returns false for a path already taken, so k counts up until one is free: a
                // third "Report" mail tries Report.msg and Report_1.msg, then gets Report_2.msg.
                for (int k = 1; !usedPaths.Add(f); k++)
                {
                    f = System.IO.Path.Combine(tempfolder, fn + "_" + k + ".msg");
                }
                // Mails with the same subject get a numbered suffix, so each one keeps its own
                // file.
                mailItem.SaveAs(f, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG);
                // filenamefull holds the saved .msg path, which is what ToString reports.
                sb.Add(new ISYFileList(mailItem.Subject, f, mailItem.Subject));
                j++;
                mailItem = null;
            }
            return sb;
        }

        // Returns the items selected in outlook or in the explorer
        // window with the given handle
        public static List<ISYFileList> GetObjects(string s_app, IntPtr wd)
        {
            List<ISYFileList> fl = null;
            // The test is case-sensitive, so s_app must contain "outlook" in lower case. When
            // neither branch matches, null is returned rather than an empty list.
            if (s_app.Contains("outlook"))
            {
                fl = GetActiveOutlookItems();
            }
            else if (System.IO.Directory.Exists(s_app) || s_app.ToLower().Contains("librar"))
            {
                fl = new List<ISYFileList>();
                // Enumerates every open shell window and keeps only the one whose HWND equals wd;
                // that window's Document is cast to ShellFolderView, so it must be a folder view.
                Type shellWindowType = Type.GetTypeFromCLSID(new Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39"));
                object shellWindows = Activator.CreateInstance(shellWindowType);
                foreach (SHDocVw.InternetExplorer window in (SHDocVw.ShellWindows)shellWindows)
                {
                    if (window.HWND == wd.ToInt32())
                    {
                        // global:: selects the Shell32 COM interface namespace rather than the
                        // Shell32 icon class declared in this namespace.
                        global::Shell32.FolderItems selection = ((global::Shell32.ShellFolderView)window.Document).SelectedItems();
                        if (selection.Count > 0)
                        {
                            for (int i = 0; i < selection.Count; i++)
                            {
                                // Each item gives name with extension, full path and name without
                                // extension, so C:\a\b.txt yields b.txt, C:\a\b.txt and b.
                                fl.Add(new ISYFileList(System.IO.Path.GetFileName(selection.Item(i).Path), selection.Item(i).Path, System.IO.Path.GetFileNameWithoutExtension(selection.Item(i).Path)));
                            }

                        }
                    }
                }
            }
            return fl;
        }
    }
 
}
