/*
 * Defines an object that groups items and merges their IFC properties into one set of totals.
 * CreateAccumulatedProperties goes through the direct items in order and matches properties by
 * name. The first occurrence of a name is copied; later ones add to it when their ValueType is
 * "double" or "int", and otherwise leave the first value unchanged. If every item with a type
 * shares the same IFC type, that type becomes the object's IFCType. IFCProperties runs this merge
 * on its first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibraries.NorbeVo.IFCModel;
using System.ComponentModel.DataAnnotations;

namespace CommonLibraries.NorbeVo.Import
{
    public class FDVObject : FDVBaseObject
    {
        private List<IFCProperty> _IFCProperties;
        private List<FDVObjectItem> _Items;

        public List<FDVObjectItem> Items
        {
            get
            {
                if (_Items == null)
                    _Items = new List<FDVObjectItem>();
                return _Items;
            }
            set
            {
                _Items = value;
            }
        }
        public string IFCType { get; set; }
        public double Amount { get; set; }
        public string Unit { get; set; }

        /// <summary>
        /// Built lazily on first read and never rebuilt, so items added after that are not
        /// reflected unless CreateAccumulatedProperties is called again, which rebuilds the totals
        /// from the current items.
        /// </summary>
        public List<IFCProperty> IFCProperties
        {
            get
            {
                if (_IFCProperties == null)
                {
					CreateAccumulatedProperties();
                }
                return _IFCProperties;
            }
        }

		public void CreateAccumulatedProperties()
        {
			// Clearing instead of replacing keeps the same list object, so a reference taken from
			// IFCProperties sees the rebuilt totals.
			if (_IFCProperties == null)
				_IFCProperties = new List<IFCProperty>();
			else
				_IFCProperties.Clear();

			string ifcType = "";
			// Empty or null types seen before the first real type are overwritten, so "", "A", "A"
			// gives "A". Once a type is set, any different value, including an empty one, ends the
			// match; for example, "A", "A", "B" leaves IFCType unchanged.
			bool equalTypes = true;

            // Reads through Items, so an object whose item list was never created yields no
            // properties.
            foreach (FDVObjectItem child in Items)
            {
				if (equalTypes)
				{
					if (!string.IsNullOrEmpty(ifcType) && ifcType != child.IFCType)
					{
						equalTypes = false;
					}
					else
					{
						ifcType = child.IFCType;
					}
				}


                foreach (IFCProperty prop in child.IFCProperties)
                {
                    // Matching is by exact name. For example, two items each with a double "Area"
                    // of 10.5 and 4.5 give one Area property of 15.0. Only ValueAsDouble or
                    // ValueAsInt is summed, chosen by the incoming property's ValueType, and the
                    // text in Value keeps the first item's value.
                    if (_IFCProperties.Any(x => x.Name == prop.Name))
                    {
                        IFCProperty oldprop = _IFCProperties.Where(x => x.Name == prop.Name).ToList().First();
                        if (prop.ValueType == "double")
                        {
                            double currentValue = oldprop.ValueAsDouble;
                            double propValue = prop.ValueAsDouble;
                            oldprop.ValueAsDouble = currentValue + propValue;
                        }
                        else if (prop.ValueType == "int")
                        {
                            int currentValue = oldprop.ValueAsInt;
                            int propValue = prop.ValueAsInt;
                            oldprop.ValueAsInt = currentValue + propValue;
                        }
                    }
                    else
                    {
                        IFCProperty newprop;
                        // A copy is made so that later sums change only the accumulated property
                        // and not the first item's own property.
                        newprop = new IFCProperty
                        {
                            Name = prop.Name,
                            PropertyType = prop.PropertyType,
                            TekNr = prop.TekNr,
                            Unit = prop.Unit,
                            Value = prop.Value,
                            ValueAsDouble = prop.ValueAsDouble,
                            ValueAsInt = prop.ValueAsInt,
                            ValueType = prop.ValueType
                        };

                        _IFCProperties.Add(newprop);
                    }
                }
            }
			// With no items, equalTypes stays true and IFCType is set to the empty string.
			if (equalTypes)
				IFCType = ifcType;
        }
    }

    /// <summary>
    /// An item with a GUID, a type, a property list and child items, each list created on first
    /// read. Accumulation reads only the properties of direct items, never those of ChildItems.
    /// </summary>
    public class FDVObjectItem : FDVBaseObject
    {
        private List<FDVObjectItem> _ChildItems;
        private List<IFCProperty> _IFCProperties;

        public string Guid { get; set; }
        public string IFCType { get; set; }

        public List<FDVObjectItem> ChildItems
        {
            get
            {
                if (_ChildItems == null)
                    _ChildItems = new List<FDVObjectItem>();
                return _ChildItems;
            }
            set
            {
                _ChildItems = value;
            }
        }

        public List<IFCProperty> IFCProperties
        {
            get
            {
                if (_IFCProperties == null)
                    _IFCProperties = new List<IFCProperty>();
                return _IFCProperties;
            }
            set
            {
                _IFCProperties = value;
            }
        }

    }

    /// <summary>
    /// Value holds the text form. ValueAsDouble and ValueAsInt are the numbers that accumulation
    /// sums, chosen by ValueType "double" or "int".
    /// </summary>
    public class IFCProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public double ValueAsDouble { get; set; }
        public int ValueAsInt { get; set; }
        public string ValueType { get; set; }
        public string Unit { get; set; }
        public string PropertyType { get; set; }
        public int TekNr { get; set; }
    }


}
