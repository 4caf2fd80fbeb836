/*
 * Opens an IFC model through a native library and either saves it under another name or simply
 * closes it; each method closes the model it opened, and a handle of 0 from the open call means
 * nothing was opened.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CommonLibraries.NorbeVo.Export
{
    public class IfcExport
    {
        /// <summary>
        /// Library path loaded by all three imports, each called with the stdcall convention.
        /// </summary>
        public const string IFCEngineDLL = @"D:\Norritro\Kildekode\SystemFrameworksProjects\NorbeVo\Resources\IFCEngine.dll";

        [DllImport(IFCEngineDLL, CallingConvention = CallingConvention.StdCall)]
        public static extern void sdaiSaveModelBN(Int32 model, byte[] fileName);

        /// <summary>
        /// File and schema names are passed as UTF-8 byte arrays, with 0 as the repository.
        /// </summary>
        [DllImport(IFCEngineDLL, CallingConvention = CallingConvention.StdCall)] 
        public static extern Int32 sdaiOpenModelBN(Int32 repository, byte[] fileName, byte[] schemaName);
    
        [DllImport(IFCEngineDLL, CallingConvention = CallingConvention.StdCall)]
        public static extern void sdaiCloseModel(Int32 model);

        public static void CopyFileTest()
        {
            string fileName = @"c:\welralio\Blueberry.ifc"; // Deafult file
            // The save uses the handle, so it runs before sdaiCloseModel releases it.
            int model = sdaiOpenModelBN(0, Encoding.UTF8.GetBytes(fileName), Encoding.UTF8.GetBytes("IFC2X3_Final.exp"));
            if (model != 0)
            {
                string outfilename = @"c:\welralio\demodata\bim\TestFileWrite.ifc";
                sdaiSaveModelBN(model, Encoding.UTF8.GetBytes(outfilename));
                sdaiCloseModel(model);
                model = 0;
            }
        }

        // tetsing of update room in file
        public static void UpdateRoomNames()
        {
            string fileName = @"c:\welralio\Blueberry.ifc"; // Deafult file
            // Opens the model with the same schema and closes it without changing anything.
            int model = sdaiOpenModelBN(0, Encoding.UTF8.GetBytes(fileName), Encoding.UTF8.GetBytes("IFC2X3_Final.exp"));
            if (model != 0)
            {
                sdaiCloseModel(model);
                model = 0;
            }
        }
    }

}
