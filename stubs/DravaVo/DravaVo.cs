// Stand-in for DravaVo, the outside IFC/STEP model viewer (a COM component): its model, load tree,
// generated data and display list, written from the project's callers. A plain stand-in: a model
// keeps the paths it is handed and loads an empty tree (a root without children); nothing is parsed,
// generated or drawn. Counts and flags are ints, as the callers compare them with 0 and 1.
using System;
using System.Collections.Generic;
using System.IO;

namespace DravaVo
{
    public enum genValueType
    {
        integerValue = 3,
        realValue = 2,
        stringValue = 1
    }

    public enum loadNodeType
    {
        elementNode = 5,
        linkNode = 3,
        nodeLoad = 6
    }

    public enum outputType
    {
        genInfo = 3,
        loadInfo = 2,
        outputProgress = 4
    }

    public enum plotRenderMode
    {
        solidMode = 1,
        transparentMode = 0,
        wireFrameMode = 2,
        renderSolid = solidMode,
        renderTransparent = transparentMode,
        renderWireframe = wireFrameMode,
        plotSolid = solidMode,
        plotTransparent = transparentMode,
        plotWireframe = wireFrameMode
    }

    public enum eBool { False = 0, True = 1 }

    [Flags]
    public enum StepRange { InitialVisible = 1, Combine3DOr2DRange = 2 }

    public enum StepBoundingBoxType { BoundingBoxType_Block = 0, BoundingBoxType_Exakt = 1 }

    public delegate void _IStepModelEvents_OnOutputTextEventHandler(StepModelEventArgs eventArgs);

    public interface _IStepModelEvents_Event
    {
        event _IStepModelEvents_OnOutputTextEventHandler OnOutputText;
    }

    public class StepModelEventArgs
    {
        public outputType Type { get; set; }
        public string Value { get; set; }
    }

    public class ViewSelectArgs
    {
        private readonly StepLoadNode _node;
        public int index { get; private set; }
        public StepLoadNode node() { return _node; }
    }

    public class StepModelArgs
    {
        public string ModelPath { get; set; }
        public string ConfigPath { get; set; }
        public string ProfilePath { get; set; }
        public string DefaultConfigPath { get; set; }
        public string DefaultProfilePath { get; set; }
        public int AllowDefaultConfig { get; set; }
        public int AllowDefaultProfile { get; set; }
        public string Register { get; set; }
        public string SchemaFolder { get; set; }
    }

    public class StepModelArgsClass : StepModelArgs { }

    public class StepBoundingBox
    {
        public int Valid { get; set; }
        public double MinX { get; set; }
        public double MinY { get; set; }
        public double MinZ { get; set; }
        public double MaxX { get; set; }
    }

    public class StepGenDataConfigOption
    {
        public string text { get; set; } = "";
    }

    /// <summary>A loaded model. LoadModel keeps the paths and answers 1 when the model file exists, else 0 with ErrorMsg set.</summary>
    public class StepModel : _IStepModelEvents_Event
    {
        private StepLoadNode _root;

        public event _IStepModelEvents_OnOutputTextEventHandler OnOutputText;

        public string ErrorMsg { get; private set; } = "";
        public string IfcPath { get; private set; }
        public string ConfigPath { get; private set; }
        public string ProfilePath { get; private set; }
        public int CanGenerateData { get { return _root == null ? 0 : 1; } }
        public int ConfigOptionCount { get { return 0; } }

        public int LoadModel(StepModelArgs args)
        {
            IfcPath = args.ModelPath;
            ConfigPath = args.ConfigPath;
            ProfilePath = args.ProfilePath;
            if (string.IsNullOrEmpty(args.ModelPath) || !File.Exists(args.ModelPath))
            {
                ErrorMsg = "File not found: " + args.ModelPath;
                _root = null;
                return 0;
            }
            ErrorMsg = "";
            _root = new StepLoadNode(null) { NodeType = loadNodeType.elementNode, DisplayName = Path.GetFileName(args.ModelPath) };
            if (OnOutputText != null) { OnOutputText(new StepModelEventArgs { Type = outputType.loadInfo, Value = args.ModelPath }); }
            return 1;
        }

        public StepLoadNode Root() { return _root; }
        public StepLoadNode Element(string guid) { return null; }
        public StepGenDataConfigOption ConfigOption(int index) { return null; }

        /// <summary>The model's extent; an empty model has none (Valid 0).</summary>
        public StepBoundingBox Range(int kind) { return new StepBoundingBox(); }
    }

    public class StepModelClass : StepModel { }

    public class StepLoadNode
    {
        private static int _nextPtr = 1;
        private readonly List<StepLoadNode> _children = new List<StepLoadNode>();
        private readonly List<StepGenValue> _properties = new List<StepGenValue>();
        private readonly List<StepVertexBuffer> _buffers = new List<StepVertexBuffer>();

        public StepLoadNode(StepLoadNode parent) { Parent = parent; NodePtr = _nextPtr++; }

        public loadNodeType NodeType { get; set; }
        public StepLoadNode Parent { get; private set; }
        public int NodePtr { get; private set; }
        public int Item { get; set; }
        public int CanSelect { get; set; }
        public int Selected { get; set; }
        public string Guid { get; set; } = "";
        public string IfcType { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public string DisplayNameNoIfc { get; set; } = "";
        public int ChildCount { get { return _children.Count; } }
        public StepLoadNode Child(int index) { return _children[index]; }
        public int PropertyCount { get { return _properties.Count; } }
        public StepGenValue Property(int index) { return _properties[index]; }

        /// <summary>Collects the node's geometry; an empty model has none.</summary>
        public int EnumVertexBuffers() { return _buffers.Count; }
        public StepVertexBuffer GetEnumVertexBuffer(int index) { return _buffers[index]; }
        public void ClearEnumVertexBuffers() { _buffers.Clear(); }
    }

    public class StepVertexBuffer
    {
        public int VertexCount { get; set; }
        public int Opening { get; set; }
        public int Selected { get; set; }
        public int RootSelection { get; set; }
    }

    public class StepDisplayOffset
    {
        public float XPos { get; set; }
        public float YPos { get; set; }
        public float ZPos { get; set; }
    }

    public class StepDisplayOffsetClass : StepDisplayOffset { }

    /// <summary>The buffers handed to the viewer, in the order they were added.</summary>
    public class StepDisplayList
    {
        private readonly List<StepVertexBuffer> _buffers = new List<StepVertexBuffer>();

        public int count { get { return _buffers.Count; } }
        public StepVertexBuffer VertexBuffer(int index) { return _buffers[index]; }

        /// <summary>Adds a buffer and answers its index.</summary>
        public int Add(StepModel model, StepVertexBuffer buffer, StepDisplayOffset offset)
        {
            _buffers.Add(buffer);
            return _buffers.Count - 1;
        }

        public void ClearList() { _buffers.Clear(); }

        /// <summary>Unselects every buffer and answers the index of the one that was selected (-1 for none).</summary>
        public int ClearSelection()
        {
            int selected = -1;
            for (int i = 0; i < _buffers.Count; i++)
            {
                if (_buffers[i].Selected != 0 && selected < 0) { selected = i; }
                _buffers[i].Selected = 0;
                _buffers[i].RootSelection = 0;
            }
            return selected;
        }

        public void PreFillList() { }
        public void PostFillList() { }
        public void ReDraw() { }
    }

    /// <summary>Generates the data tree of a model from its groups; an empty model generates an empty root.</summary>
    public class StepDataGen
    {
        private readonly List<string> _required = new List<string>();
        private readonly List<string> _illegal = new List<string>();
        private readonly List<StepGenDataConfigOption> _options = new List<StepGenDataConfigOption>();
        private StepGenNode _root;

        public string ErrorMsg { get; private set; } = "";

        public void AddRequiredGroupon(string name) { _required.Add(name); }
        public void AddIllegalGroupon(string name) { _illegal.Add(name); }
        public void SetConfigOption(StepGenDataConfigOption option) { _options.Add(option); }

        public int BuildData(StepModel model)
        {
            if (model == null || model.Root() == null)
            {
                ErrorMsg = "No model loaded";
                _root = null;
                return 0;
            }
            ErrorMsg = "";
            _root = new StepGenNode { Name = model.Root().DisplayName };
            return 1;
        }

        public StepGenNode Root() { return _root; }

        /// <summary>Writes the generated tree's node names as XML.</summary>
        public void SaveXML2File(string fileName)
        {
            System.Xml.Linq.XElement root = new System.Xml.Linq.XElement("StepDataGen");
            if (_root != null) { root.Add(new System.Xml.Linq.XElement("Node", new System.Xml.Linq.XAttribute("Name", _root.Name ?? ""))); }
            root.Save(fileName);
        }
    }

    public class StepDataGenClass : StepDataGen { }

    public class StepGenNode
    {
        internal readonly List<StepGenNode> Children = new List<StepGenNode>();
        internal readonly List<StepGenGroup> Groups = new List<StepGenGroup>();
        public string Name { get; set; }
        public int ChildCount { get { return Children.Count; } }
        public StepGenNode Child(int index) { return Children[index]; }
        public int GroupCount { get { return Groups.Count; } }
        public StepGenGroup Group(int index) { return Groups[index]; }
    }

    public class StepGenGroup
    {
        internal readonly List<StepGenItem> Items = new List<StepGenItem>();
        internal readonly List<StepGenValue> Values = new List<StepGenValue>();
        public string Name { get; set; }
        public int ItemCount { get { return Items.Count; } }
        public StepGenItem Item(int index) { return Items[index]; }
        public int ValueCount { get { return Values.Count; } }
        public StepGenValue Value(int index) { return Values[index]; }
    }

    public class StepGenItem
    {
        internal readonly List<StepGenItem> Children = new List<StepGenItem>();
        internal readonly List<StepGenValue> Values = new List<StepGenValue>();
        internal readonly List<StepGenUnitQuantity> Quantities = new List<StepGenUnitQuantity>();
        public string Guid { get; set; }
        public int ChildCount { get { return Children.Count; } }
        public StepGenItem Child(int index) { return Children[index]; }
        public int ValueCount { get { return Values.Count; } }
        public StepGenValue Value(int index) { return Values[index]; }
        public int quantityCount { get { return Quantities.Count; } }
        public StepGenUnitQuantity Quantity(int index) { return Quantities[index]; }
    }

    public class StepGenValue
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public genValueType ValueType { get; set; }
        public int IntValue { get { int i; return int.TryParse(Value, out i) ? i : 0; } }
        public double realValue { get { double d; return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0.0; } }
    }

    public class StepGenUnitQuantity
    {
        public string Unit { get; set; }
        public string Method { get; set; }
        public double Quantity { get; set; }
    }
}
