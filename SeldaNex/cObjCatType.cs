namespace SeldaNex
{
    /// <summary>
    /// Object category types that a tree node's ObjectCatType holds by name: STD marks the
    /// standard (template) objects, such as the store root of the list-of-values tree.
    /// </summary>
    public enum cObjCatType
    {
        STD
    }
}
