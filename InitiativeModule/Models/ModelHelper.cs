/*
 * Reflection helpers over the public properties of any model: copy them between instances, detect
 * whether two instances differ, and tell whether an instance holds anything besides defaults.
 * Properties are paired by name, and only writable ones count, so computed read-only properties
 * such as Initiative.Account are skipped.
 */
using System.Collections.Generic;

namespace InitiativeModule.Models
{
    public static class ModelHelper
    {

        /// <summary>
        /// Extension method that sets each writable target property to the same-named source
        /// property's value, so reference values end up shared rather than duplicated. A null
        /// source leaves the target untouched, and the target is returned for chaining.
        /// </summary>
        public static T CopyObjectProperties<T>(this T source, T target)
        {
            if (source != null)
            {
                foreach (var targetProperty in target.GetType().GetProperties())
                {
                    var sourceProperty = source.GetType().GetProperty(targetProperty.Name);

                    if (targetProperty.CanWrite && sourceProperty != null)
                    {
                        targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                    }
                }
            }

            return target;
        }

        /// <summary>
        /// Ignores differences where only one side is null, because checkForNullDifference is false
        /// here.
        /// </summary>
        public static bool IsObjectChanged<T>(T source, T target)
        {
            return IsObjectChanged<T>(source, target, false);
        }
        /// <summary>
        /// Reports whether any writable property differs in value and by its ToString text. A null source counts
        /// as changed only when the target holds real data.
        /// </summary>
        public static bool IsObjectChanged<T>(T source, T target, bool checkForNullDifference)
        {
            // With no source, a null target means no change and a target holding data means a
            // change. An empty target falls through to the final false.
            if (source == null)
            {
                if (target == null)
                {
                    return false;
                }
                else
                {
                    if (IsObjectHoldingActualData(target))
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (var targetProperty in target.GetType().GetProperties())
                {
                    var sourceProperty = source.GetType().GetProperty(targetProperty.Name);

                    if (targetProperty.CanWrite && sourceProperty != null)
                    {
                        // Both values are read through the target's property info, so the source
                        // must be of a type that declares that same property.
                        var sValue = targetProperty.GetValue(source, null);
                        var tValue = targetProperty.GetValue(target, null);

                        if (sValue != null && tValue != null)
                        {
                            // Comparing by ToString means lists and other types that keep the
                            // default ToString compare by type name only, so changes inside them
                            // go unseen. Equal values are the same whatever their text: an amount
                            // read back as 1250,00 is the 1250 saved; a null text is the empty one
                            // read back (a contract saved without a name).
                            if (!Equals(sValue, tValue) && (sValue.ToString() ?? "") != (tValue.ToString() ?? ""))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Exactly one side is null here, and that counts as a change only when
                            // checkForNullDifference is set, such as a Comment of null against
                            // "x".
                            if (checkForNullDifference)
                            {
                                if ((sValue == null && tValue != null) || (sValue != null && tValue == null))
                                {
                                    return true;
                                }
                            }
                        }
                    }

                }
            }


            return false;
        }

        /// <summary>
        /// Returns true at the first writable property whose value is non-null with non-blank text.
        /// Zero ints, zero decimals and lists without items do not count. An object whose writable
        /// values are null, "", "  ", 0 and 0m gives false.
        /// </summary>
        public static bool IsObjectHoldingActualData<T>(T target)
        {

            foreach (var targetProperty in target.GetType().GetProperties())
            {
                if (targetProperty.CanWrite)
                {
                    var tValue = targetProperty.GetValue(target, null);
                    if (tValue != null)
                    {
                        if (!string.IsNullOrWhiteSpace(tValue.ToString()))
                        {
                            if (tValue.GetType().IsGenericType && tValue.GetType().GetGenericTypeDefinition() == typeof(List<>))
                            {
                                var list = tValue as List<object>;
                                if (list != null && list.Count > 0)
                                {
                                    return true;
                                }
                            }
                            else if (tValue is System.Int32)
                            {
                                if (!((tValue as int?) == 0))
                                {
                                    return true;
                                }
                            }
                            else if (tValue is System.Decimal)
                            {
                                if (!((tValue as decimal?) == 0m))
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }


            return false;
        }

    }
}
