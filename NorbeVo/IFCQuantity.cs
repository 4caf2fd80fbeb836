/*
 * Builds quantity data from a STEP group: each item's quantities are grouped by unit and method
 * into IFCQuantityItem objects, which go into IFCQuantitySet lists tied to an import set and are
 * wrapped in IFCQuantityPart objects. IFCQuantity holds either one part or, when split by the
 * DelProsjekt value, one part per distinct value. Totals are not computed when read: SetUnit must
 * be called first to sum each item's first quantity in the chosen unit into every part, and
 * GetQuantity then returns that cached sum. SupportedUnits lists the unit strings a caller can
 * pass to SetUnit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DravaVo;

namespace NorbeVo
{
    [Serializable]
    public class IFCQuantity
    {
        /// <summary>
        /// Used only when the group is not split by DelProsjekt; GetQuantity, SetUnit and
        /// SupportedUnits fall back to it only when partQuantities is empty.
        /// </summary>
        public IFCQuantityPart quantity = new IFCQuantityPart();
        /// <summary>
        /// One entry per distinct DelProsjekt value, in sorted order; when it is non-empty it takes
        /// precedence over quantity.
        /// </summary>
        public List<IFCQuantityPart> partQuantities = new List<IFCQuantityPart>();

        public IFCQuantity()
        {
        }

        /// <summary>
        /// Linear search for the first value of the item whose Name equals name exactly; returns
        /// null for a null item, an item without values, or no match.
        /// </summary>
        private static StepGenValue Value(StepGenItem item, string name)
        {
            if (item != null && item.ValueCount > 0)
            {
                int n;

                // The loop body is empty: n stops at the first match, or at ValueCount when
                // nothing matches, and the check below tells these two cases apart.
                for (n = 0; n < item.ValueCount && item.Value(n).Name != name;
                    n++)
                {

                };

                if (n < item.ValueCount)
                {
                    return item.Value(n);
                }
            }

            return null;
        }

        /// <summary>
        /// Define a quantitiy from a group of type IfcQuantitySet.
        /// </summary>
        public static IFCQuantity FromGroup(StepGenGroup group, bool createDelMengder, IFCImportSet set)
        {
            // Returns null for a null or empty group; otherwise it returns an IFCQuantity even
            // when no item produced any quantity.
            if (group != null && group.ItemCount > 0)
            {
                IFCQuantity quantity = new IFCQuantity();

                if (createDelMengder)
                {
                    // First pass collects the distinct DelProsjekt values; a null item or an item
                    // without the value counts under the empty default, so such items form a part
                    // of their own.
                    var delprosjects = new List<string>();

                    for (int i = 0; i < group.ItemCount; i++)
                    {
                        string delprosjekt = "";
                        var item = group.Item(i);
                        if (item != null)
                        {
                            var v = Value(item, "DelProsjekt");
                            if (v != null)
                            {
                                delprosjekt = v.Value;
                            }
                        }

                        if (delprosjects.IndexOf(delprosjekt) < 0)
                        {
                            delprosjects.Add(delprosjekt);
                        }
                    }

                    // Default string sort, so for values "B", "A", "B" plus one item without the
                    // value, the parts are created in the order "", "A", "B".
                    delprosjects.Sort();

                    for (int i = 0; i < delprosjects.Count; i++)
                    {
                        IFCQuantityPart partQuantity = new IFCQuantityPart();
                        IFCQuantitySet currentSet = new IFCQuantitySet();
                        currentSet.ImportSet = set;

                        partQuantity.Name = delprosjects[i];
                        // Each part gets its own set, added before it is filled and kept even if
                        // no matching item yields a quantity.
                        partQuantity.Sets.Add(currentSet);

                        // Second pass re-reads every item's DelProsjekt and keeps those matching
                        // this part, so each item lands in exactly one part; the work grows with
                        // parts times items.
                        for (int j = 0; j < group.ItemCount; j++)
                        {
                            string delprosjekt = "";
                            var item = group.Item(j);
                            if (item != null)
                            {
                                var v = Value(item, "DelProsjekt");
                                if (v != null)
                                {
                                    delprosjekt = v.Value;
                                }
                            }

                            if (delprosjekt == partQuantity.Name)
                            {
                                IFCQuantityItem qitem = IFCQuantityItem.FromItem(item);
                                if (qitem != null)
                                {
                                    currentSet.Items.Add(qitem);
                                }
                            }
                        }

                        quantity.partQuantities.Add(partQuantity);
                    }

                }
                else
                {
                    IFCQuantitySet currentSet = new IFCQuantitySet();
                    currentSet.ImportSet = set;

                    for (int i = 0; i < group.ItemCount; i++)
                    {
                        IFCQuantityItem item = IFCQuantityItem.FromItem(group.Item(i));
                        if (item != null)
                        {
                            currentSet.Items.Add(item);
                        }
                    }

                    // Unlike the split branch, an empty set is dropped here, which leaves quantity
                    // with no sets.
                    if (currentSet.Items.Count > 0)
                    {
                        quantity.quantity.Sets.Add(currentSet);
                    }
                }

                return quantity;
            }

            return null;
        }

        /// <summary>
        /// Returns the totals cached by the last SetUnit call; before any call each part reports 0.
        /// </summary>
        public double GetQuantity()
        {
            double result = 0;
            if (partQuantities.Count > 0)
            {
                foreach (IFCQuantityPart part in partQuantities)
                {
                    result += part.GetQuantity();
                }
            }
            else
            {
                result = quantity.GetQuantity();
            }

            return result;
        }

        /// <summary>
        /// Recomputes the cached total of every part for the given unit, which must happen before
        /// GetQuantity returns a useful value.
        /// </summary>
        public void SetUnit(string unit)
        {
            if (partQuantities.Count > 0)
            {
                foreach (IFCQuantityPart part in partQuantities)
                {
                    part.SetUnit(unit);
                }
            }
            else
            {
                quantity.SetUnit(unit);
            }
        }

        /// <summary>
        /// All unit strings from this quantitiy group.
        /// </summary>
        public List<string> SupportedUnits()
        {
            // Distinct unit strings in first-seen order across parts, sets and items; the list is
            // empty when no item has quantities.
            List<string> res = new List<string>();
            if (partQuantities.Count > 0)
            {
                foreach (IFCQuantityPart part in partQuantities)
                {
                    part.EnumUnits(ref res);
                }
            }
            else
            {
                quantity.EnumUnits(ref res);
            }

            return res;
        }
    }

    /// <summary>
    /// One quantity value together with the method string it was reported under.
    /// </summary>
    [Serializable]
    public class IFCMethodQuantity
    {
        public double Quantity = 0;
        public string Method = "";

        public IFCMethodQuantity()
        {
        }
    }

    /// <summary>
    /// All values of one item measured in one unit, one entry per reported quantity, in input
    /// order.
    /// </summary>
    [Serializable]
    public class IFCUnitQuantity
    {
        public string Unit = "";
        public List<IFCMethodQuantity> Methods = new List<IFCMethodQuantity>();

        public IFCUnitQuantity()
        {
        }

    }
    /// <summary>
    /// Hold one quantity information. It may have several quantities by different units.
    /// </summary>
    [Serializable]
    public class IFCQuantityItem
    {
        public string Uid;

        public List<IFCUnitQuantity> Units = new List<IFCUnitQuantity>();

        public IFCQuantityItem()
        { }

        /// <summary>
        /// Create a quantity object from all quantities of the item, grouped by unit.
        /// </summary>
        public static IFCQuantityItem FromItem(StepGenItem item)
        {
            // Returns null for a null item or for one without quantities.
            if (item != null && item.quantityCount > 0)
            {
                IFCQuantityItem res = new IFCQuantityItem();

                res.Uid = item.Guid;

                IFCUnitQuantity unit;
                IFCMethodQuantity method;

                // Example: quantities (m2, net, 10), (m3, gross, 5), (m2, gross, 12) give a Units
                // entry m2 with methods net 10 and gross 12, and an entry m3 with gross 5; a
                // repeated unit and method pair is kept twice, not merged.
                for (int n = 0; n < item.quantityCount; n++)
                {
                    var quantity = item.Quantity(n);

                    int u;
                    // Empty loop body: finds the existing entry for this unit by exact string
                    // match, or stops at Count so that a new entry is appended.
                    for (u = 0; u < res.Units.Count && res.Units[u].Unit != quantity.Unit; u++) ;
                    if (u < res.Units.Count)
                    {
                        unit = res.Units[u];
                    }
                    else
                    {
                        unit = new IFCUnitQuantity();
                        unit.Unit = quantity.Unit;
                        res.Units.Add(unit);
                    }

                    method = new IFCMethodQuantity();
                    method.Method = quantity.Method;
                    method.Quantity = quantity.Quantity;
                    unit.Methods.Add(method);
                }

                return res;
            }

            return null;
        }

        public bool GetUnitQuantity(string unit, ref double quantity)
        {
            // Zeroed up front, so a false result always leaves quantity at 0 and callers can reuse
            // one variable.
            quantity = 0;
            if (Units != null && Units.Count > 0)
            {
                int i;
                for (i = 0; i < Units.Count && Units[i].Unit != unit; i++) ;

                // Only the first method counts, so an m2 entry with net 10 followed by gross 12
                // yields 10, not 22.
                if (i < Units.Count && Units[i].Methods != null &&
                    Units[i].Methods.Count > 0)
                {
                    // Use the first method
                    quantity = Units[i].Methods[0].Quantity;
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Hold all the quantity values from an import set.
    /// </summary>
    [Serializable]
    public class IFCQuantitySet
    {
        /// <summary>
        /// The import set these quantities from.
        /// </summary>
        public IFCImportSet ImportSet;

        public List<IFCQuantityItem> Items = new List<IFCQuantityItem>();

        public IFCQuantitySet()
        {
        }
    }

    /// <summary>
    /// Hold a part of the quantity values.
    /// </summary>
    [Serializable]
    public class IFCQuantityPart
    {
        /// <summary>
        /// Cached total written by SetUnit and read by GetQuantity; it is not updated when Sets
        /// changes.
        /// </summary>
        private double quantity = 0;
        /// <summary>
        /// The part name DelProsjekt part of the Value.
        /// </summary>
        public string Name { get; set; }

        public List<IFCQuantitySet> Sets = new List<IFCQuantitySet>();

        public IFCQuantityPart()
        {
        }

        public double GetQuantity()
        {
            return quantity;
        }

        internal void SetUnit(string unit)
        {
            // Reset before summing so that switching units does not accumulate; items lacking the
            // unit add nothing.
            quantity = 0;

            double amount = 0;

            foreach (IFCQuantitySet set in Sets)
            {
                foreach (IFCQuantityItem item in set.Items)
                {
                    if (item.GetUnitQuantity(unit, ref amount))
                    {
                        quantity += amount;
                    }
                }
            }
        }

        /// <summary>
        /// Appends into the caller's list and skips units already present, so several parts can
        /// fill one list without duplicates.
        /// </summary>
        internal void EnumUnits(ref List<string> units)
        {
            foreach (IFCQuantitySet set in Sets)
            {
                foreach (IFCQuantityItem item in set.Items)
                {
                    foreach (IFCUnitQuantity unit in item.Units)
                    {
                        if (units.IndexOf(unit.Unit) < 0)
                        {
                            units.Add(unit.Unit);
                        }
                    }
                }
            }
        }
    }
}
