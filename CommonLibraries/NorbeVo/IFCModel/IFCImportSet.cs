/*
 * Records where one imported model came from, as paths and identifiers stored with the document,
 * and reloads that model on demand. The loaded model, a load-failure flag and the display offset
 * are not stored. After a document is read back, GetModel loads the model on first use and
 * CreateOffsets recomputes the offset.
 */
using DevExpress.Utils;
using System;
using System.ComponentModel.DataAnnotations;
using DravaVo;
using System.IO;
using CommonLibraries.NorbeVo.View;

namespace CommonLibraries.NorbeVo.IFCModel
{
    [Serializable]
    public class IFCImportSet
    {
        [NonSerialized]
        protected StepModel Model = null;
        [NonSerialized]
        protected bool failedLoadModel = false;
        [NonSerialized]
        public StepDisplayOffset DisplayOffset = null;

        public string Uid { get; set; }
        public string IfcPath { get; set; }
        public string ConfigPath { get; set; }
        public string ProfilePath { get; set; }
        public string ProjectGuid { get; set; }

        public IFCImportSet()
        {
            
        }

        /// <summary>
        /// Copies the model's paths, takes ProjectGuid from the first child of the model's root,
        /// and gives the set a new Uid. It keeps the model so GetModel needs no reload.
        /// </summary>
        public static IFCImportSet FromModel(StepModel model)
        {
            IFCImportSet set = new IFCImportSet();
            set.Uid = Guid.NewGuid().ToString();
            set.ConfigPath = model.ConfigPath;
            set.ProfilePath = model.ProfilePath;
            set.IfcPath = model.IfcPath;
            set.ProjectGuid = model.Root().Child(0).Guid;
            set.Model = model;
            return set;
        }

        /// <summary>
        /// A failed attempt sets failedLoadModel, after which this object returns null without
        /// retrying. When IfcPath does not exist, a file of the same name in the document's folder
        /// is tried: IfcPath C:\a\m.ifc with doc.Path D:\p\x.ifm tries D:\p\m.ifc. LoadModel
        /// returning nonzero counts as success.
        /// </summary>
        public StepModel GetModel(IFCDocument doc)
        {
            if (Model == null && !failedLoadModel)
            {
                if (IfcPath == null ||
                    IfcPath.Length == 0)
                {
                    failedLoadModel = true;
                    return null;
                }
                var modelArgs = NorbeVoForm.ModelArgs();
                modelArgs.ModelPath = IfcPath;
                modelArgs.ConfigPath = ConfigPath;
                modelArgs.ProfilePath = ProfilePath;
                FileInfo ifcFileInfo = new FileInfo(IfcPath);
                if (!ifcFileInfo.Exists)
                {
                    // Lets look for the ifc-file in the same directory as the .ifm-file
                    if (doc != null &&
                        doc.Path != null &&
                        doc.Path.Length > 0)
                    {
                        FileInfo ifmFileInfo = new FileInfo(doc.Path);
                        if (ifmFileInfo.Exists)
                        {
                            FileInfo ifcFileInfo2 = new FileInfo(ifmFileInfo.DirectoryName + "\\" + ifcFileInfo.Name);
                            if (ifcFileInfo2.Exists)
                                modelArgs.ModelPath = ifmFileInfo.DirectoryName + "\\" + ifcFileInfo.Name;
                        }
                    }
                }
                var model = new StepModel();
                if (model.LoadModel(modelArgs) != 0)
                    Model = model;
                else
                    failedLoadModel = true;
            }
            return Model;
        }
    }
}
