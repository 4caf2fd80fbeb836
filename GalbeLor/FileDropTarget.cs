using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace GalbeLor
{
    /// <summary>
    /// OLE drop target registered for a drop control. Files dragged from the explorer come as file
    /// names (FilenameDropped, one event per file); mails and attachments dragged from a mail
    /// program come as a file group descriptor with the contents of each file, as a stream
    /// (StreamDropped) or as a storage (StorageDropped). The control is told about enter, leave and
    /// drop so it can show the dragged file's icon.
    /// </summary>
    public class FileDropTarget : NativeMethods.IOleDropTarget
    {
        private const int S_OK = 0;
        private const int DROPEFFECT_NONE = 0;
        private const int DROPEFFECT_COPY = 1;
        private const int TYMED_ISTREAM = 4;
        private const int TYMED_ISTORAGE = 8;

        private readonly IDropTargetControl control;

        public event StreamDroppedHandler StreamDropped;
        public event StorageDroppedHandler StorageDropped;
        public event FilenameDroppedHandler FilenameDropped;

        public FileDropTarget(IDropTargetControl control)
        {
            this.control = control;
        }

        public int OleDragEnter(object pDataObj, int grfKeyState, NativeMethods.POINTL pt, ref int pdwEffect)
        {
            string[] names = GetFileNames(pDataObj);
            if (names.Length == 0)
            {
                pdwEffect = DROPEFFECT_NONE;
                return S_OK;
            }
            control.DragEnter(names[0]);
            pdwEffect = DROPEFFECT_COPY;
            return S_OK;
        }

        public int OleDragOver(int grfKeyState, NativeMethods.POINTL pt, ref int pdwEffect)
        {
            control.DragOver();
            pdwEffect = DROPEFFECT_COPY;
            return S_OK;
        }

        public int OleDragLeave()
        {
            control.DragLeave();
            return S_OK;
        }

        public int OleDrop(object pDataObj, int grfKeyState, NativeMethods.POINTL pt, ref int pdwEffect)
        {
            control.DragDrop();
            control.Activate();

            DataObject data = new DataObject(pDataObj);
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                // Files from the explorer: their full names.
                foreach (string filename in (string[])data.GetData(DataFormats.FileDrop))
                {
                    if (FilenameDropped != null)
                    {
                        FilenameDropped(this, filename);
                    }
                }
            }
            else
            {
                // Mails and attachments: the n-th name of the descriptor goes with the n-th
                // FileContents.
                string[] names = GetDescriptorNames(data);
                for (int i = 0; i < names.Length; i++)
                {
                    DropContents((ComTypes.IDataObject)pDataObj, i, names[i]);
                }
            }
            pdwEffect = DROPEFFECT_COPY;
            return S_OK;
        }

        private void DropContents(ComTypes.IDataObject dataObject, int index, string filename)
        {
            ComTypes.FORMATETC format = new ComTypes.FORMATETC();
            format.cfFormat = (short)DataFormats.GetFormat("FileContents").Id;
            format.dwAspect = ComTypes.DVASPECT.DVASPECT_CONTENT;
            format.lindex = index;
            format.ptd = IntPtr.Zero;
            format.tymed = (ComTypes.TYMED)(TYMED_ISTREAM | TYMED_ISTORAGE);

            ComTypes.STGMEDIUM medium;
            dataObject.GetData(ref format, out medium);
            try
            {
                if ((int)medium.tymed == TYMED_ISTREAM)
                {
                    NativeMethods.IStream stream = (NativeMethods.IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
                    if (StreamDropped != null)
                    {
                        StreamDropped(this, filename, stream);
                    }
                    Marshal.ReleaseComObject(stream);
                }
                else if ((int)medium.tymed == TYMED_ISTORAGE)
                {
                    NativeMethods.IStorage storage = (NativeMethods.IStorage)Marshal.GetObjectForIUnknown(medium.unionmember);
                    if (StorageDropped != null)
                    {
                        StorageDropped(this, filename, storage);
                    }
                    Marshal.ReleaseComObject(storage);
                }
            }
            finally
            {
                ReleaseStgMedium(ref medium);
            }
        }

        /// <summary>
        /// The names of what is dragged: the files from the explorer, or the names in the file group
        /// descriptor of a mail program; none when the drag holds neither.
        /// </summary>
        private static string[] GetFileNames(object pDataObj)
        {
            DataObject data = new DataObject(pDataObj);
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                return (string[])data.GetData(DataFormats.FileDrop);
            }
            return GetDescriptorNames(data);
        }

        /// <summary>
        /// Reads the names of a FileGroupDescriptorW: a count, then one FILEDESCRIPTORW each
        /// (592 bytes), whose name (260 wide characters) starts at byte 72.
        /// </summary>
        private static string[] GetDescriptorNames(DataObject data)
        {
            MemoryStream descriptor = data.GetData("FileGroupDescriptorW") as MemoryStream;
            if (descriptor == null)
            {
                return new string[0];
            }
            byte[] bytes = descriptor.ToArray();
            int count = BitConverter.ToInt32(bytes, 0);
            string[] names = new string[count];
            for (int i = 0; i < count; i++)
            {
                string name = Encoding.Unicode.GetString(bytes, 4 + i * 592 + 72, 520);
                int end = name.IndexOf('\0');
                names[i] = end < 0 ? name : name.Substring(0, end);
            }
            return names;
        }

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM pmedium);
    }
}
