using System;
using System.Collections.Generic;
using System.Reflection;

namespace ZenriVel.ExtensionMethods
{
    internal static class LinqExtensions
    {
        /// <summary>
        /// The element with the largest key (the first of equal keys); an empty sequence throws.
        /// </summary>
        public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (selector == null) throw new ArgumentNullException("selector");
            IComparer<TKey> comparer = Comparer<TKey>.Default;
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
    /// One differing property: its name, the value from the first object (valA) and the value from
    /// the second (valB).
    /// </summary>
    public class Variance
    {
        public string Prop { get; set; }
        public object valA { get; set; }
        public object valB { get; set; }
    }

    /// <summary>
    /// Compares two logged versions of a contract or of a cost item, property by property, for the
    /// change log. Only the properties named as keys in mappings are compared.
    /// </summary>
    public static class LeaseContractExtensions
    {
        public static List<Variance> CompareContractProperties<T>(this T val1, T val2, Dictionary<string, string> mappings) where T : class
        {
            return CompareProperties(val1, val2, mappings);
        }

        public static List<Variance> CompareCostItemProperties<T>(this T val1, T val2, Dictionary<string, string> mappings) where T : class
        {
            return CompareProperties(val1, val2, mappings);
        }

        /// <summary>
        /// val2 is read through the properties of val1's runtime type.
        /// </summary>
        private static List<Variance> CompareProperties(object val1, object val2, Dictionary<string, string> mappings)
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
                    if (IsRelevantVariance(variance))
                    { diffs.Add(variance); }
                }
            }
            return diffs;
        }

        /// <summary>
        /// A null on one side only counts as a difference; two nulls never do. Non-null values are
        /// compared with Equals; an unset date (DateTime.MinValue) in a difference is reported as
        /// null.
        /// </summary>
        private static bool IsRelevantVariance(Variance variance)
        {
            if (variance.valA == null && variance.valB != null)
            { return true; }
            if (variance.valA != null && variance.valB == null)
            { return true; }
            if (variance.valA != null && variance.valB != null && !variance.valA.Equals(variance.valB))
            {
                if (variance.valA is DateTime && (DateTime)variance.valA == DateTime.MinValue)
                { variance.valA = null; }
                if (variance.valB is DateTime && (DateTime)variance.valB == DateTime.MinValue)
                { variance.valB = null; }
                return true;
            }
            return false;
        }
    }
}
