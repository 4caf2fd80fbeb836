/*
 * Walks a step model's node tree and builds an in-memory hierarchy of buildings, floors and rooms,
 * with quantity values attached to rooms. The TraverseModel constructor starts at the first child
 * of the model root. CheckChilds visits nodes depth first and hands each one to an Add method
 * chosen by its IfcType. The Add methods use the shared currentBuilding, currentFloor and
 * currentRoom fields as the parent to attach to, and CheckChilds clears these fields when it
 * leaves the node that set them. Each new building, floor and room is looked up through
 * IFCDatabaseHandler to set ExistsInDatabase. The data classes cut Name and Code on read, create
 * their lists on first access, and RoomFromIfc parses its quantity values into numeric figures
 * when they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibraries.NorbeVo.Database;
using DravaVo;

namespace CommonLibraries.NorbeVo.Import
{
    #region TraverseModels

    /// <summary>
    /// Create all objects in memory
    /// </summary>
    public class TraverseModel
    {
        /// <summary>
        /// The list of buildings created
        /// </summary>
        public List<BuildingFromIfc> Buildings { get; set; }
        /// <summary>
        /// Rebuilt by the getter on every read.
        /// </summary>
        private List<RoomFromIfc> _AllRooms;

        /// <summary>
        /// A list of all rooms created, no matter which building or floor.
        /// </summary>
        public List<RoomFromIfc> AllRooms
        {
            // Each read rebuilds the list from the current buildings.
            get
            {
                _AllRooms = new List<RoomFromIfc>();
                // Rooms come out in building order, then floor order, then the order they were
                // added. With no buildings the result is an empty list, not null.
                if (Buildings != null)
                {
                    foreach (BuildingFromIfc building in Buildings)
                    {
                        if (building.Floors != null)
                        {
                            foreach (FloorFromIfc floor in building.Floors)
                            {
                                if (floor.Rooms != null)
                                    _AllRooms.AddRange(floor.Rooms);
                            }
                        }
                    }
                }
                return _AllRooms;
            }
            set
            {
                // The stored list only lasts until the next read, because the getter replaces the
                // backing field each time.
                _AllRooms = value;
            }
        }

        /// <summary>
        /// Passed to the floor and room existence checks; buildings are checked by their code
        /// alone.
        /// </summary>
        private string ProbldCode;

        /// <summary>
        /// Parent context shared by the Add methods. Each field is set when its kind of node is met
        /// and cleared by CheckChilds once that node's subtree has been walked, so nodes attach
        /// only to ancestors in the tree.
        /// </summary>
        BuildingFromIfc currentBuilding; 
        FloorFromIfc currentFloor;
        RoomFromIfc currentRoom;
        
        DravaVo.StepLoadNode root = null; //The root node of the model
        DravaVo.StepDisplayList displayList = null; //Contains the displaylist of elements
        
		public DravaVo.StepModel model = null; // The model
		public DravaVo.StepDataGen results = null; //Container for the object results from the DLL

        /// <summary>
        /// Constructor for Import
        /// </summary>
        /// <param name="modelToTraverse"></param>
        ///<param name="probldCode"></param>
        public TraverseModel(DravaVo.StepModel modelToTraverse, string probldCode)
        {
            ProbldCode = probldCode;
            model = modelToTraverse;

            // Only the first child of the root is walked. With no root or no children, nothing is
            // traversed and Buildings stays null.
            if (model.Root() != null && model.Root().ChildCount > 0)
            {
                root = model.Root().Child(0);
                //traverse structure, create objects in memory
                CheckChilds(root);
            }
        }

        /// <summary>
        /// Makes the node the current building, so later storey nodes attach to it. Name starts as
        /// DisplayName and Code as DisplayNameNoIfc. A "Name" property then overrides Code and a
        /// "LongName" property overrides Name; if a property appears more than once, the last one
        /// wins.
        /// </summary>
        private void AddBuilding(DravaVo.StepLoadNode node)
        {
            if (Buildings == null)
                Buildings = new List<BuildingFromIfc>();

            currentBuilding = new BuildingFromIfc();
            currentBuilding.Name = node.DisplayName;
            currentBuilding.Guid = node.Guid;
            currentBuilding.Code = node.DisplayNameNoIfc;
            for (int i = 0; i < node.PropertyCount; i++)
            {
                if (node.Property(i).Name == "Name")
                    currentBuilding.Code = node.Property(i).Value;
                if (node.Property(i).Name == "LongName")
                    currentBuilding.Name = node.Property(i).Value;
            }

            // The lookup uses the Code getter, so a code longer than 8 characters is checked by
            // its first 8.
            if(IFCDatabaseHandler.CheckExistingBuilding(currentBuilding.Code))
                currentBuilding.ExistsInDatabase = true;

            Buildings.Add(currentBuilding);
        }

        /// <summary>
        /// A storey node met with no current building is ignored. Naming follows the same property
        /// rules as for buildings.
        /// </summary>
        private void AddFloor(DravaVo.StepLoadNode node)
        {
            if (currentBuilding != null)
            {
                currentFloor = new FloorFromIfc();
                currentFloor.Name = node.DisplayName;
                currentFloor.Guid = node.Guid;
                currentFloor.Code = node.DisplayNameNoIfc;
                currentFloor.Building = currentBuilding;
                for (int i = 0; i < node.PropertyCount; i++)
                {
                    if (node.Property(i).Name == "Name")
                        currentFloor.Code = node.Property(i).Value;
                    if (node.Property(i).Name == "LongName")
                        currentFloor.Name = node.Property(i).Value;
                }

                // Unlike buildings, floors are looked up by project code plus floor code.
                if(IFCDatabaseHandler.CheckExistingFloor(ProbldCode, currentFloor.Code))
                    currentFloor.ExistsInDatabase = true;

                currentBuilding.Floors.Add(currentFloor);
            }
        }

        /// <summary>
        /// Attaches a room to the current floor. A space met under a building before any storey
        /// gets an "Undefined" floor, which then becomes the current floor, so later loose spaces
        /// in that building share it until a storey or building resets the context. A space with
        /// neither a building nor a floor is ignored.
        /// </summary>
        private void AddRoom(DravaVo.StepLoadNode node)
        {
            if (currentFloor != null)
            {
                currentRoom = new RoomFromIfc();
                currentRoom.Name = node.DisplayName;
                currentRoom.Guid = node.Guid;
                currentRoom.Code = node.DisplayNameNoIfc;
                currentRoom.Floor = currentFloor;
                for (int i = 0; i < node.PropertyCount; i++)
                {
                    if (node.Property(i).Name == "Name")
                        currentRoom.Code = node.Property(i).Value;
                    if (node.Property(i).Name == "LongName")
                        currentRoom.Name = node.Property(i).Value;
                }
                
                currentFloor.Rooms.Add(currentRoom);
            }
            else if (currentBuilding != null)
            { //No current floor? Create an 'undefined'-floor object
                // Guid "0" and Code "-" mark this placeholder floor. It is never checked against
                // the database, unlike storeys read from the model.
                currentFloor = new FloorFromIfc()
                {
                    Name = "Undefined",
                    Guid = "0",
                    Code = "-",
                    Building = currentBuilding
                };

                currentBuilding.Floors.Add(currentFloor);

                currentRoom = new RoomFromIfc();
                currentRoom.Name = node.DisplayName;
                currentRoom.Guid = node.Guid;
                currentRoom.Code = node.DisplayNameNoIfc;
                currentRoom.Floor = currentFloor;
                for (int i = 0; i < node.PropertyCount; i++)
                {
                    if (node.Property(i).Name == "Name")
                        currentRoom.Code = node.Property(i).Value;
                    if (node.Property(i).Name == "LongName")
                        currentRoom.Name = node.Property(i).Value;
                }
                
                currentFloor.Rooms.Add(currentRoom);
            }

            // Runs after either branch. When the node was ignored, currentRoom is normally null
            // here because CheckChilds clears it after each space.
            if (currentRoom != null)
            {
                if (IFCDatabaseHandler.CheckExistingRoom(ProbldCode, currentRoom.Code))
                    currentRoom.ExistsInDatabase = true;
            }
        }

        private void AddRoomQuantity(DravaVo.StepLoadNode node)
        {
        }

        /// <summary>
        /// Copies every node property into a new quantity value and attaches it to the current
        /// room. Quantity nodes outside a space subtree are dropped.
        /// </summary>
        private void AddRoomQuantityValue(DravaVo.StepLoadNode node)
        {
            if(currentRoom != null)
            {
                QuantityValueFromIfc value = new QuantityValueFromIfc(node);
                value.IfcType = node.IfcType;
                value.Name = node.DisplayNameNoIfc;
                value.Guid = node.Guid;
                // Here Name takes DisplayNameNoIfc and Code takes DisplayName.
                // RoomFromIfc.SetQuantities matches on Name, so it sees the name without the IFC
                // prefix.
                value.Code = node.DisplayName;

                currentRoom.Quantities.Add(value);
            }
        }

        //Check the children for each node (recursively)
        private void CheckChilds(DravaVo.StepLoadNode node)
        {
            // Pre-order walk: each child is handled before its own children, so the context it
            // sets is in place while its subtree is visited.
            for (int i = 0; i < node.ChildCount; i++)
            {
                DravaVo.StepLoadNode child = node.Child(i);

                if (child.IfcType == "IfcBuilding")
                {
                    AddBuilding(child);
                }
                else if (child.IfcType == "IfcBuildingStorey")
                {
                    AddFloor(child);
                }
                else if (child.IfcType == "IfcSpace")
                {
                    AddRoom(child);
                }
                else if (child.IfcType == "IfcElementQuantity")
                {
                    // Element quantity nodes create nothing themselves. Their length, area and
                    // volume children are still reached by the recursion and attach to the current
                    // room.
                    AddRoomQuantity(child);
                }
                else if (child.IfcType == "IfcQuantityLength")
                {
                    AddRoomQuantityValue(child);
                }
                else if (child.IfcType == "IfcQuantityArea")
                {
                    AddRoomQuantityValue(child);
                }
                else if (child.IfcType == "IfcQuantityVolume")
                {
                    AddRoomQuantityValue(child);
                }

                // The recursion happens between handling the node and resetting the context, so
                // descendants see this node as their parent.
                CheckChilds(child);

                //Reset current building, floor or room if necessary
                if (child.IfcType == "IfcBuilding")
                {
                    // Leaving a building clears the floor as well, so a loose space in the next
                    // building cannot land on this building's floor. currentRoom is only cleared
                    // after a space.
                    currentBuilding = null;
                    currentFloor = null;
                }
                else if (child.IfcType == "IfcBuildingStorey")
                {
                    // After a storey, a following space in the same building gets no floor and
                    // falls into the "Undefined" floor branch of AddRoom.
                    currentFloor = null;
                }
                else if (child.IfcType == "IfcSpace")
                {
                    // Clearing the room stops quantity nodes that come after the space as siblings
                    // from attaching to it.
                    currentRoom = null;
                }
            }
        }
    }
    #endregion

    #region Data classes for entire structure
    /// <summary>
    /// The full Name and Code strings are stored, but the getters return at most 255 and 8
    /// characters. Floors is created on first read, so the getter never returns null.
    /// </summary>
    public class BuildingFromIfc
    {
        private List<FloorFromIfc> _Floors;

        //Id-property guid from IFc
        public string Guid { get; set; }
        private string _Name;
        private string _Code;
        public string Name { get { if (_Name != null && _Name.Length > 255) return _Name.Substring(0, 255); else return _Name; } set { _Name = value; } }
        /// <summary>
        /// For example, a stored code "ABCDEFGHIJ" reads back as "ABCDEFGH", and a 300-character
        /// name reads back as its first 255 characters.
        /// </summary>
        public string Code { get { if (_Code != null && _Code.Length > 8) return _Code.Substring(0, 8); else return _Code; } set { _Code = value; } }
        public List<FloorFromIfc> Floors { get { if (_Floors == null) _Floors = new List<FloorFromIfc>(); return _Floors; } set { _Floors = value; } }
        public bool ExistsInDatabase { get; set; }
    }

    /// <summary>
    /// Uses the same truncation and lazy list rules as BuildingFromIfc, plus a back reference to
    /// the owning building.
    /// </summary>
    public class FloorFromIfc
    {
        private List<RoomFromIfc> _Rooms;

        //Id-property guid from Ifc
        public string Guid { get; set; }
        private string _Name;
        private string _Code;
        public string Name { get { if (_Name != null && _Name.Length > 255) return _Name.Substring(0, 255); else return _Name; } set { _Name = value; } }
        public string Code { get { if (_Code != null && _Code.Length > 8) return _Code.Substring(0, 8); else return _Code; } set { _Code = value; } }
        public BuildingFromIfc Building { get; set; }
        public List<RoomFromIfc> Rooms { get { if (_Rooms == null) _Rooms = new List<RoomFromIfc>(); return _Rooms; } set { _Rooms = value; } }
        public bool ExistsInDatabase { get; set; }
    }

    /// <summary>
    /// A room with its raw quantity values. The numeric figures below are parsed from Quantities
    /// whenever one of them is read.
    /// </summary>
    public class RoomFromIfc
    {
        private List<QuantityValueFromIfc> _Quantities;
        //Id-property guid from Ifc
        public string Guid { get; set; }

        private FloorFromIfc _Floor;
        private BuildingFromIfc _Building;
        private string _Name;
        private string _Code;
        private string _FloorName;
        private string _BuildingName;

        private double _GrossPerimeter;
        private double _GrossFloorArea;
        private double _NetFloorArea;
        private double _GrossCeilingArea;
        private double _NetCeilingArea;
        private double _GrossVolume;
        private double _NetVolume;
        private double _Height;


        /// <summary>
        /// When no building was set, the getter uses the floor's building and caches it on the
        /// first read that finds one.
        /// </summary>
        public BuildingFromIfc Building
        {
            get
            {
                if (_Building == null && Floor != null && Floor.Building != null)
                    _Building = Floor.Building;
                return _Building;
            }
            set
            {
                _Building = value;
            }
        }

        /// <summary>
        /// The first non-null result is cached, so a later rename of the building is not seen.
        /// Reading Floor here creates a placeholder floor when none was set.
        /// </summary>
        public string BuildingName
        {
            get
            {
                if (_BuildingName == null && Floor != null && Floor.Building != null)
                    _BuildingName = Floor.Building.Name;
                return _BuildingName;
            }
            set
            {
                _BuildingName = value;
            }
        }

        /// <summary>
        /// Cached like BuildingName. With no floor set, the placeholder floor has no Name, so the
        /// result stays null and is looked up again on the next read.
        /// </summary>
        public string FloorName
        {
            get
            {
                if (_FloorName == null && Floor != null)
                    _FloorName = Floor.Name;
                return _FloorName;
            }
            set
            {
                _FloorName = value;
            }
        }

        public string Name { get { if (_Name != null && _Name.Length > 255) return _Name.Substring(0, 255); else return _Name; } set { _Name = value; } }
        public string Code { get { if (_Code != null && _Code.Length > 8) return _Code.Substring(0, 8); else return _Code; } set { _Code = value; } }

        /// <summary>
        /// Swaps '.' and ',' to the current culture's decimal separator before parsing, so
        /// "12.5" and "12,5" both give 12.5. Grouping separators break the parse, and any failure
        /// gives 0.
        /// </summary>
        private double ConvertPropertyValue(object propValue)
        {
            try
            {
                string decimalSeperator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (decimalSeperator == ",")
                {
                    // With a "," culture, "12.5" becomes "12,5" before parsing.
                    return Convert.ToDouble(propValue.ToString().Replace(".", ","));
                }
                else if (decimalSeperator == ".")
                {
                    return Convert.ToDouble(propValue.ToString().Replace(",", "."));
                }
                else
                {
                    return Convert.ToDouble(propValue);
                }
            }
            catch
            {
                // A null value also ends here, since ToString throws, and gives 0.
                return 0;
            }
        }

        private bool quantitiesSet = false;
        /// <summary>
        /// Matches each quantity by IfcType and by a substring of its Name, then reads the value
        /// property for that type. Because Contains matches substrings, the else-if order matters:
        /// for a length quantity, the "GrossPerimeter" test runs before the "Height" test. If
        /// several quantities match the same figure, the last one overwrites the earlier ones, and
        /// a figure with no match stays 0.
        /// </summary>
        private void SetQuantities()
        {
            if (!quantitiesSet)
            {
                foreach (QuantityValueFromIfc qty in Quantities)
                {
                    // For example, a length quantity named "Height" with LengthValue "2.7" sets
                    // _Height to 2.7, while one named "GrossPerimeter" with "12,0" sets
                    // _GrossPerimeter to 12.
                    if (qty.IfcType == "IfcQuantityLength" && qty.Name.Contains("GrossPerimeter"))
                    {
                        object val = qty.GetPropertyValue("LengthValue");
                        if (val != null)
                            _GrossPerimeter = ConvertPropertyValue(val);
                    }
                    else if (qty.IfcType == "IfcQuantityArea" && qty.Name.Contains("GrossFloorArea"))
                    {
                        object val = qty.GetPropertyValue("AreaValue");
                        if (val != null)
                            _GrossFloorArea = ConvertPropertyValue(val);
                    }
                    else if (qty.IfcType == "IfcQuantityArea" && qty.Name.Contains("NetFloorArea"))
                    {
                        object val = qty.GetPropertyValue("AreaValue");
                        if (val != null)
                            _NetFloorArea = ConvertPropertyValue(val); 
                    }
                    else if (qty.IfcType == "IfcQuantityArea" && qty.Name.Contains("GrossCeilingArea"))
                    {
                        object val = qty.GetPropertyValue("AreaValue");
                        if (val != null)
                            _GrossCeilingArea = ConvertPropertyValue(val);
                    }
                    else if (qty.IfcType == "IfcQuantityArea" && qty.Name.Contains("NetCeilingArea"))
                    {
                        object val = qty.GetPropertyValue("AreaValue");
                        if (val != null)
                            _NetCeilingArea = ConvertPropertyValue(val);
                    }
                    else if (qty.IfcType == "IfcQuantityVolume" && qty.Name.Contains("GrossVolume"))
                    {
                        object val = qty.GetPropertyValue("VolumeValue");
                        if (val != null)
                            _GrossVolume = ConvertPropertyValue(val);
                    }
                    else if (qty.IfcType == "IfcQuantityVolume" && qty.Name.Contains("NetVolume"))
                    {
                        object val = qty.GetPropertyValue("VolumeValue");
                        if (val != null)
                            _NetVolume = ConvertPropertyValue(val);
                    }
                    else if (qty.IfcType == "IfcQuantityLength" && qty.Name.Contains("Height"))
                    {
                        object val = qty.GetPropertyValue("LengthValue");
                        if (val != null)
                            _Height = ConvertPropertyValue(val);
                    }
                }
            }
        }

        /// <summary>
        /// Each getter runs SetQuantities first, so the figure reflects Quantities as they are at
        /// the time of the read.
        /// </summary>
        public double GrossPerimeter { get { SetQuantities(); return _GrossPerimeter; } }
        public double GrossFloorArea { get { SetQuantities(); return _GrossFloorArea; } }
        public double NetFloorArea { get { SetQuantities(); return _NetFloorArea; } }
        public double GrossCeilingArea { get { SetQuantities(); return _GrossCeilingArea; } }
        public double NetCeilingArea { get { SetQuantities(); return _NetCeilingArea; } }
        public double GrossVolume { get { SetQuantities(); return _GrossVolume; } }
        public double NetVolume { get { SetQuantities(); return _NetVolume; } }
        public double Height { get { SetQuantities(); return _Height; } }


        //A room must always have a floor, if not found from ifc, create an 'undefined-floor'
        public FloorFromIfc Floor
        {
            get
            {
                // The placeholder has Code "UNDEF" and no building, and it is stored so repeated
                // reads return the same object. It is separate from the "Undefined" floor that
                // TraverseModel creates with Code "-".
                if (_Floor == null)
                {
                    _Floor = new FloorFromIfc();
                    _Floor.Code = "UNDEF";
                }
                return _Floor;
            }
            set
            {
                _Floor = value;
            }
        }


        /// <summary>
        /// Created on first read; AddRoomQuantityValue appends to this list, and SetQuantities
        /// reads from it.
        /// </summary>
        public List<QuantityValueFromIfc> Quantities
        {
            get
            {
                if (_Quantities == null)
                    _Quantities = new List<QuantityValueFromIfc>();
                return _Quantities;
            }
            set
            {
                _Quantities = value;
            }
        }

        public bool ExistsInDatabase { get; set; }
    }
    #endregion

    #region Data classes for quantities

    /// <summary>
    /// A plain holder for a named quantity, its value, its owning room and a value list that is
    /// created on first read.
    /// </summary>
    public class QuantityFromIfc
    {
        private List<QuantityValueFromIfc> _QuantityValues;

        //Id-property guid from IFC
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public double Value { get; set; }
        public RoomFromIfc Room { get; set; }
        public List<QuantityValueFromIfc> QuantityValues
        {
            get
            {
                if (_QuantityValues == null)
                    _QuantityValues = new List<QuantityValueFromIfc>();
                return _QuantityValues;
            }
            set
            {
                _QuantityValues = value;
            }
        }
    }

    public class QuantityValueFromIfc
    {
        private List<IfcProperty> _Properties;

        //Id-property guid from IFC
        public string Guid { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string IfcType { get; set; }
        public List<IfcProperty> Properties
        {
            get
            {
                if (_Properties == null)
                    _Properties = new List<IfcProperty>();
                return _Properties;
            }
            set
            {
                _Properties = value;
            }
        }

        /// <summary>
        /// Returns the value of the first property whose name matches exactly (case-sensitive), or
        /// null when none matches. A property that is present but holds a null value also gives
        /// null.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            if (this.Properties.Any(p => p.Name == propertyName))
            {
                return this.Properties.Where(p => p.Name == propertyName).First().Value;
            }
            else
                return null;
        }

        /// <summary>
        /// Copies every node property in order, duplicates included. IfcType, Name, Guid and Code
        /// are left for the caller to set.
        /// </summary>
        public QuantityValueFromIfc(DravaVo.StepLoadNode node)
        {
            for (int j = 0; j < node.PropertyCount; j++)
            {
                IfcProperty prop = new IfcProperty();
                prop.Name = node.Property(j).Name;
                prop.Value = node.Property(j).Value;
                this.Properties.Add(prop);
            }
        }
    }

    /// <summary>
    /// A single name and value pair copied from a step node property.
    /// </summary>
    public class IfcProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
    #endregion
}
