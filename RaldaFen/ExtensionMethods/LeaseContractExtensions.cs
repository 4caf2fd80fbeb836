/*
 * Reflection helpers for the leasing and invoicing types, plus a MaxBy sequence helper. The
 * compare methods go through the first object's public properties whose names are keys in the
 * mappings. They read each one from both objects into a Variance and keep those that
 * IsRelevantVariance flags. CopyProperties fills each writable destination property from the
 * source property of the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RaldaFen.LeasingContract;
using RaldaFen.LeaseInvoicing;

namespace RaldaFen.ExtensionMethods
{
    internal static class LinqExtensions
    {
        public static TSource MaxBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> selector)
        {
            return source.MaxBy(selector, Comparer<TKey>.Default);
        }

        /// <summary>
        /// Scans the sequence once and keeps the first element whose key is strictly greater than
        /// the best so far, so ties go to the earliest element: keys 3, 7, 7 return the first 7. An
        /// empty sequence throws InvalidOperationException.
        /// </summary>
        public static TSource MaxBy<TSource, TKey>(
            this IEnumerable<TSource> source,
            Func<TSource, TKey> selector,
            IComparer<TKey> comparer)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            if (comparer == null) throw new ArgumentNullException("comparer");
            using (var sourceIterator = source.GetEnumerator())
            {
                if (!sourceIterator.MoveNext())
                {
                    throw new InvalidOperationException("Sequence contains no elements");
                }
                var max = sourceIterator.Current;
                var maxKey = selector(max);
                while (sourceIterator.MoveNext())
                {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    if (comparer.Compare(candidateProjected, maxKey) > 0)
                    {
                        max = candidate;
                        maxKey = candidateProjected;
                    }
                }
                return max;
            }
        }
    }

    /// <summary>
    /// One difference found by the compare methods: the property name, with the first object's
    /// value in valA and the second object's value in valB.
    /// </summary>
    public class Variance
    {
        private string _prop;

        public string Prop
        {
            get { return _prop; }
            set { _prop = value; }
        }

        private Object _valA;

        public Object valA
        {
            get { return _valA; }
            set { _valA = value; }
        }

        private Object _valB;

        public Object valB
        {
            get { return _valB; }
            set { _valB = value; }
        }
        
    }

    public static class LeaseContractExtensions
    {
        
        /// <summary>
        /// Only the keys of mappings are used, as a filter on property names; each PropertyInfo
        /// comes from val1's runtime type and is also applied to val2.
        /// </summary>
        public static List<Variance> CompareContractProperties(this LeaseContract val1, LeaseContract val2, Dictionary<string, string> mappings)
        {
            var diffs = new List<Variance>();
            foreach (var prop in val1.GetType().GetProperties())
            {
                if (mappings.ContainsKey(prop.Name))
                {
                    var variance = new Variance();
                    variance.Prop = prop.Name;
                    variance.valA = prop.GetValue(val1, null);
                    variance.valB = prop.GetValue(val2, null);
                    if (IsRelevantVariance(prop, variance))
                    { diffs.Add(variance); }
                }
            }
            return diffs;
        }

        /// <summary>
        /// A change is reported when exactly one value is null, and never when both are null. For
        /// DateTime properties only the date part is compared, so the same day at 08:00 and at
        /// 17:00 match. Other types use Equals on the boxed values, so a boxed int and a boxed
        /// decimal of the same amount still differ. When the values differ, a side whose text
        /// equals the fixed year-one midnight string is set to null before returning, so the caller
        /// sees it as empty.
        /// </summary>
        private static bool IsRelevantVariance(PropertyInfo property, Variance variance)
        {
            if (variance.valA == null && variance.valB != null)
            { return true; }
            if (variance.valA != null && variance.valB == null)
            { return true; }
            if (variance.valA != null && variance.valB != null)
            { 
                if (property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(DateTime?))
                {
                    if (((DateTime)variance.valA).Date != ((DateTime)variance.valB).Date)
                    {
                        return true;
                    }
                }
                 else if (!variance.valA.Equals(variance.valB))
                 {
                    if (variance.valA.ToString() == "01.01.0001 00:00:00")
                    { variance.valA = null; }
                    if (variance.valB.ToString() == "01.01.0001 00:00:00")
                    { variance.valB = null; }

                    return true;
                 }
            }
             
            return false;
        }

        public static List<Variance> CompareCostItemProperties(this CostItem val1, CostItem val2, Dictionary<string, string> mappings)
        {
            var diffs = new List<Variance>();
            foreach (var prop in val1.GetType().GetProperties())
            {
                if (mappings.ContainsKey(prop.Name))
                {
                    var variance = new Variance();
                    variance.Prop = prop.Name;
                    variance.valA = prop.GetValue(val1, null);
                    variance.valB = prop.GetValue(val2, null);
                    if (IsRelevantVariance(prop, variance ))
                    { diffs.Add(variance); }
                }
            }
            return diffs;
        }

        /// <summary>
        /// For each public property of the destination, this looks up a source property with the
        /// same name and copies its value if the destination property is writable; destination
        /// properties with no match keep their values. InvoicePropertyCostItem derives from
        /// LeasePropertyObject, so its inherited writable properties are copied. LeaseDetType and
        /// the two log lists are set only if the source's runtime type has them. A same-named
        /// source property of a type that can't be assigned makes SetValue throw.
        /// </summary>
        public static void CopyProperties(this LeasePropertyObject source, InvoicePropertyCostItem destination)
        {

            foreach (var prop in destination.GetType().GetProperties())
            {
                var sourceprop = source.GetType().GetProperty(prop.Name);
                if (prop.CanWrite && sourceprop != null)
                {
                    prop.SetValue(destination, sourceprop.GetValue(source, null), null);
                }
            }
        }

        public static void CopyProperties(this LeaseAdditionalCost source, InvoiceAdditionalCostItem destination)
        {

            foreach (var prop in destination.GetType().GetProperties())
            {
                var sourceprop = source.GetType().GetProperty(prop.Name);
                if (prop.CanWrite &&  sourceprop != null)
                {
                    prop.SetValue(destination, sourceprop.GetValue(source, null), null);
                }
            }
        }

        public static void CopyProperties(this LeaseDeduction source, InvoiceDeductionItem destination)
        {

            foreach (var prop in destination.GetType().GetProperties())
            {
                var sourceprop = source.GetType().GetProperty(prop.Name);
                if (prop.CanWrite && sourceprop != null)
                {
                    prop.SetValue(destination, sourceprop.GetValue(source, null), null);
                }
            }
        }
    }
}
