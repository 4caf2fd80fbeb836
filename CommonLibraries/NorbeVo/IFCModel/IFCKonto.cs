/*
 * Defines the tree that imported quantities are kept in: kontos nest by name and hold posts. Each
 * post pairs descriptive data, read from a group's named values, with quantities read from the
 * group's items. IFCPost.FromGroup drives the build through IFCPostData.FromGroup and
 * IFCQuantity.FromGroup. The latter turns each item into a per-unit, per-method IFCQuantityItem,
 * and either keeps all items in one whole quantity or splits them into parts by their DelProsjekt
 * value. Once a unit is chosen for the post, SetUnit caches each part's total in that unit, which
 * GetQuantity then reports.
 */
using DevExpress.Utils;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DravaVo;

namespace CommonLibraries.NorbeVo.IFCModel
{
    [Serializable]
    public class IFCKonto : IComparable
    {
        public string Name { get; set; }
        public int KontoID { get; set; }

        public IFCKonto Parent { get; set; }
        public List<IFCKonto> Children = new List<IFCKonto>();
        public List<IFCPost> Posts = new List<IFCPost>();

        public IFCKonto()
        {
        }

        public string DisplayName()
        {
            return Name;
        }

        /// <summary>
        /// Orders kontos by Name with string.CompareTo; any object that is not an IFCKonto gets 1,
        /// so it sorts before this one.
        /// </summary>
        public int CompareTo(object obj)
        {
            IFCKonto f = obj as IFCKonto;
            if (f != null)
            {
                int result = Name.CompareTo(f.Name);
                return result;
            }
            return 1;
        }


        /// <summary>
        /// Collects the posts of this konto and all its descendants, depth first, with each konto's
        /// own posts before those of its children.
        /// </summary>
        internal List<IFCPost> EnumPosts()
        {
            List<IFCPost> posts = new List<IFCPost>();
            postEnum(ref posts);
            return posts;
        }

        void postEnum(ref List<IFCPost>posts)
        {
            if (Posts != null &&
                Posts.Count > 0)
                posts.AddRange(Posts);
           
            foreach (IFCKonto k in Children)
                k.postEnum(ref posts);
        }
    }

    [Serializable]
    public class IFCPost
    {
        /// <summary>
        /// Set by IFCDocument.ImportPosts, not by FromGroup.
        /// </summary>
        public IFCKonto Konto;
        public IFCPostData Data;
        public IFCQuantity Quantity;

        /// <summary>
        /// Drawn from the document's shared counter, so post and konto IDs come from one sequence.
        /// </summary>
        public int PostID;

        public IFCPost()
        {
        }

        /// <summary>
        /// Returns null for a null group or one with no items, so Data and Quantity are set on
        /// every returned post. When the group has no usable Enhet value, the unit becomes the
        /// first unit found among the quantity items, or "stk" when there is none; items with units
        /// m2 then m3 give m2. SetUnit then fills each part's cached total, without which
        /// GetQuantity would report 0.
        /// </summary>
        public static IFCPost FromGroup(DravaVo.StepGenGroup group, bool createDelMengder, IFCImportSet set)
        {
            if (group != null && group.ItemCount > 0)
            {
                IFCPost post = new IFCPost();
                post.Data  = IFCPostData.FromGroup(group);
                post.Quantity  = IFCQuantity.FromGroup(group, createDelMengder, set);
                if (post.Data.Unit == null ||
                    post.Data.Unit.Length == 0)
                {
                    // Post has quantity but no Unit (qty==1 sometimes) - we have to set the unit as the first in the quantity list !!!!!
                    List<string> supportedUnits = post.Quantity.SupportedUnits();
                    if (supportedUnits != null && supportedUnits.Count > 0)
                        post.Data.Unit = supportedUnits[0];
                    else
                        post.Data.Unit = "stk";
                }
                post.Quantity.SetUnit(post.Data.Unit);
                return post;
            }
            return null;
        }
    }

    [Serializable]
    public class IFCPostData : IComparable
    {
        public string Name;
        public string Text;
        public string Unit;
        public string NSkode;
        public long NSVersion = 0;

        public string IFCtype;
        public string Element;
        public string ElementName;


        public IFCPostData()
        {
        }

        /// <summary>
        /// Returns the first value whose Name matches, or null when the group is null, empty or has
        /// no such value.
        /// </summary>
        static DravaVo.StepGenValue Value(DravaVo.StepGenGroup group, string name)
        {
            if (group != null &&
                group.ValueCount > 0)
            {
                int i = 0;
                while (i < group.ValueCount &&
                       group.Value(i).Name != name)
                    i++;
                if (i < group.ValueCount)
                    return group.Value(i);
               }
            return null;
        }

        /// <summary>
        /// Maps null, the empty string and the literal "empty" to null, so absent and placeholder
        /// values look the same.
        /// </summary>
        public static string notEmpty(string v)
        {
            if (v == null ||
            v.Length == 0 ||
            v == "empty")
                return null;
            else
                return v;
        }

        /// <summary>
        /// Returns null for a null or itemless group. Each text field stays null when its value is
        /// missing or notEmpty rejects it, and a missing NS_versjon gives 0.
        /// </summary>
        public static IFCPostData FromGroup(DravaVo.StepGenGroup group)
        {
            if (group != null && group.ItemCount>0)
            {
                IFCPostData post = new IFCPostData();

                post.Name = group.Name;

                StepGenValue value = Value(group, "PostTekst");
                if (value != null) post.Text = notEmpty(value.Value);

                value = Value(group, "Enhet");
                if (value != null) post.Unit = notEmpty(value.Value);

                value = Value(group, "NS_kode");
                if (value != null) post.NSkode = notEmpty(value.Value);

                value = Value(group, "NS_versjon");
                if (value != null) post.NSVersion = value.IntValue;
                else post.NSVersion = 0;

                value = Value(group, "IfcType");
                if (value != null) post.IFCtype = notEmpty(value.Value);


                value = Value(group, "Element");
                if (value != null) post.Element = notEmpty(value.Value);
                value = Value(group, "ElementNavn");
                if (value != null) post.ElementName = notEmpty(value.Value);


                return post;
            }
            return null;
        }

        /// <summary>
        /// Compares Name, Text, NSkode, IFCtype, Element and ElementName in turn with
        /// string.Compare, where null sorts before any string. Only on a full tie does it compare
        /// NSVersion numerically. Unit takes no part, and a non-IFCPostData argument gives 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            IFCPostData f = obj as IFCPostData;
            if (f != null)
            {
                int result;
                if ((result = string.Compare(Name, f.Name)) == 0)
                    if ((result = string.Compare(Text, f.Text)) == 0)
                        if ((result = string.Compare(NSkode, f.NSkode)) == 0)
                            if ((result = string.Compare(IFCtype, f.IFCtype)) == 0)
                                if ((result = string.Compare(Element, f.Element)) == 0)
                                    if ((result = string.Compare(ElementName, f.ElementName)) == 0)
                                    {
                                        if (NSVersion > f.NSVersion)
                                            result = 1;
                                        else if (NSVersion < f.NSVersion)
                                            result = -1;
                                    }
                return result;
            }
            return 1;
        }
    }


    [Serializable]
    public class IFCQuantity
    {
        /// <summary>
        /// Holds all items when parts are not made; it has no sets when no item had quantities.
        /// </summary>
        public IFCQuantityPart quantity = new IFCQuantityPart();
        /// <summary>
        /// Filled only when FromGroup splits by DelProsjekt; a non-empty list makes GetQuantity,
        /// SetUnit and SupportedUnits ignore quantity.
        /// </summary>
        public List<IFCQuantityPart> partQuantities = new List<IFCQuantityPart>();


        public IFCQuantity()
        {
        }

        /// <summary>
        /// Same first-match lookup as IFCPostData.Value, over an item's values.
        /// </summary>
        static DravaVo.StepGenValue Value(DravaVo.StepGenItem item, string name)
        {
            if (item != null &&
                item.ValueCount > 0)
            {
                int i = 0;
                while (i < item.ValueCount &&
                       item.Value(i).Name != name)
                    i++;
                if (i < item.ValueCount)
                    return item.Value(i);
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null or itemless group. With createDelMengder, items are grouped by
        /// their DelProsjekt value, with a missing one counting as the empty string. One part is
        /// made per distinct value in sorted order, each with a single set tied to the import set.
        /// Example: values B, A, B and one missing give parts "", A and B, and part B holds the
        /// first and third items. Parts are kept even if none of their items has quantities,
        /// whereas the whole quantity gets its set only when it holds items.
        /// </summary>
        public static IFCQuantity FromGroup(DravaVo.StepGenGroup group, bool createDelMengder, IFCImportSet set)
        {
            if (group != null && group.ItemCount > 0)
            {
                IFCQuantity q = new IFCQuantity();
                if (createDelMengder)
                {
                    List<string> DelProsjektValues = new List<string>();
                    int i = 0;
                    while (i < group.ItemCount)
                    {
                        string dp = "";
                        StepGenItem item = group.Item(i);
                        if (item != null)
                        {
                            StepGenValue value = Value(item, "DelProsjekt");
                            if (value != null)
                                dp = value.Value;
                        }
                        if (DelProsjektValues.IndexOf(dp) < 0)
                            DelProsjektValues.Add(dp);
                        i++;
                    }               
                    DelProsjektValues.Sort();
                    int j = 0;
                    while (j < DelProsjektValues.Count)
                    {
                        IFCQuantityPart part = new IFCQuantityPart();
                        IFCQuantitySet s = new IFCQuantitySet();
                        s.ImportSet = set;
                        part.Name = DelProsjektValues[j];
                        part.Sets.Add(s);
                        // The group's items are scanned again for each part, so every item lands
                        // in the part whose name equals its value.
                        i = 0;
                        while (i < group.ItemCount)
                        {
                            string dp = "";
                            StepGenItem item = group.Item(i);
                            if (item != null)
                            {
                                StepGenValue value = Value(item, "DelProsjekt");
                                if (value != null)
                                    dp = value.Value;
                            }
                            if (dp == part.Name)
                            {
                                IFCQuantityItem item2 = IFCQuantityItem.FromItem(item);
                                if (item2 != null)
                                    s.Items.Add(item2);
                            }
                            i++;
                        }
                        q.partQuantities.Add(part);
                        j++;
                    }
                }
                else
                {
                    IFCQuantitySet s = new IFCQuantitySet();
                    s.ImportSet = set;
                    int i = 0;
                    while (i < group.ItemCount)
                    {
                        IFCQuantityItem item = IFCQuantityItem.FromItem(group.Item(i));
                        if (item != null)
                            s.Items.Add(item);
                        i++;
                    }
                    if (s.Items.Count > 0)
                        q.quantity.Sets.Add(s);
                }
                return q;
            }
            return null;
        }


        /// <summary>
        /// Sums the cached part totals when parts exist, otherwise returns the whole quantity's
        /// total; both are 0 until SetUnit has run.
        /// </summary>
        public double GetQuantity()
        {
            double q = 0;
            if (partQuantities.Count > 0)
            {
                foreach (var p in partQuantities)
                    q += p.GetQuantity();
            }
            else
                q = quantity.GetQuantity();
            return q;
        }

        public void SetUnit(string unit)
        {
            if (partQuantities.Count > 0)
            {
                foreach (var p in partQuantities)
                    p.SetUnit(unit);
            }
            else
                quantity.SetUnit(unit);
        }


        /// <summary>
        /// Lists distinct units in first-seen order, taken from the parts or from the whole
        /// quantity, whichever GetQuantity would use.
        /// </summary>
        public List<string> SupportedUnits()
        {
            List<string>units = new List<string>();
            if (partQuantities.Count > 0)
            {
                foreach (var p in partQuantities)
                    p.EnumUnits(ref units);
            }
            else
                quantity.EnumUnits(ref units);
            return units;
        }
    }

    /// <summary>
    /// One value for one measuring method within a unit.
    /// </summary>
    [Serializable]
    public class IFCMethodQuantity
    {
        public string Method = "";
        public double Quantity = 0;

        public IFCMethodQuantity()
        {
        }
    }

    /// <summary>
    /// Groups an item's values of one unit, with one entry per method in the order read.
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

    [Serializable]
    public class IFCQuantityItem
    {
        public string Uid;
        public List<IFCUnitQuantity> Units = new List<IFCUnitQuantity>();


        public IFCQuantityItem()
        {
        }

        /// <summary>
        /// Returns null for a null item or one with no quantities, so such items drop out of the
        /// sets. Quantities are grouped by unit in first-seen order, and each adds one method
        /// entry, repeats included. Example: m2/net 4, m3/vol 1 and m2/gross 5 give m2 [net 4,
        /// gross 5] and m3 [vol 1].
        /// </summary>
        public static IFCQuantityItem FromItem(DravaVo.StepGenItem item)
        {
            if (item != null &&
                item.quantityCount > 0)
            {
                IFCQuantityItem q = new IFCQuantityItem();
                q.Uid = item.Guid;
                int j = 0;
                while (j < item.quantityCount)
                {
                    DravaVo.StepGenUnitQuantity quantity = item.Quantity(j);
                    IFCUnitQuantity uq;
                    int k = 0;
                    while (k < q.Units.Count &&
                           q.Units[k].Unit != quantity.Unit) k++; 
                    if (k < q.Units.Count)
                        uq = q.Units[k];
                    else
                    {
                        uq = new IFCUnitQuantity();
                        uq.Unit = quantity.Unit;
                        q.Units.Add(uq);
                    }
                    IFCMethodQuantity mq = new IFCMethodQuantity();
                    mq.Method = quantity.Method;
                    mq.Quantity = quantity.Quantity;
                    uq.Methods.Add(mq);

                    j++;
                }
                return q;
            }
            return null;
        }

        /// <summary>
        /// Yields the first method's value for the unit and returns true, so the m2 example in
        /// FromItem gives 4. Returns false with quantity 0 when the unit is absent or has no
        /// methods.
        /// </summary>
        public bool GetUnitQuantity(string unit, ref double quantity)
        {
            quantity = 0;
            if (Units != null && Units.Count>0)
            {
                int k = 0;
                while (k < Units.Count &&
                       Units[k].Unit != unit) k++;
                if (k < Units.Count && Units[k].Methods != null && Units[k].Methods.Count>0)
                {
                    quantity = Units[k].Methods[0].Quantity;
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The quantity items of one part that came from one import set.
    /// </summary>
    [Serializable]
    public class IFCQuantitySet
    {
        public IFCImportSet ImportSet;
        public List<IFCQuantityItem> Items = new List<IFCQuantityItem>();
    }

    [Serializable]
    public class IFCQuantityPart
    {
        public string Name { get; set; }
        public List<IFCQuantitySet> Sets = new List<IFCQuantitySet>();
        /// <summary>
        /// Cached total in the last unit passed to SetUnit; it is an ordinary field, so it is
        /// written to the file and restored with the document.
        /// </summary>
        double quantity = 0;

        public IFCQuantityPart()
        {
        }

        public double GetQuantity()
        {
            return quantity;
        }

        /// <summary>
        /// Recomputes the total from zero over all sets and items; items lacking the unit add
        /// nothing.
        /// </summary>
        internal void SetUnit(string unit)
        {
            quantity = 0;
            double q = 0;
            foreach (IFCQuantitySet s in Sets)
            {
                foreach (IFCQuantityItem i in s.Items)
                    if (i.GetUnitQuantity(unit, ref q))
                        quantity += q;
            }
        }

        /// <summary>
        /// Appends each unit not yet in the list, keeping first-seen order, so calls across several
        /// parts build one list without repeats.
        /// </summary>
        internal void EnumUnits(ref List<string> units)
        {
            foreach (IFCQuantitySet s in Sets)
            {
                foreach (IFCQuantityItem i in s.Items)
                {
                    foreach (var uq in i.Units)
                    if (units.IndexOf(uq.Unit) < 0)
                            units.Add(uq.Unit);
                }
            }
        }
    }
}
