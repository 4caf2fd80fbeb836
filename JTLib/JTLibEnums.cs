namespace JTLib
{
    /// <summary>
    /// Object categories (cNodeType.ObjectCategory). Callers compare and set the category through
    /// ToString(), so each name is the category code stored in the database.
    /// </summary>
    public enum eObjCategory
    {
        ADM, BOK, CONDITIONS, DAM, DP, EIENDOM, J, K, LAGERROT, M_A, R, ROSOROOT, U
    }

    /// <summary>
    /// Object category types (cNodeType.ObjectCatType), used through ToString(); STD is the
    /// standard type that cNodeType gives equipment without a valid type of its own.
    /// </summary>
    public enum cObjCatType
    {
        STD
    }

    /// <summary>
    /// Node types of the roots of the explorer trees (cNodeType.NodeType), used through ToString().
    /// </summary>
    public enum eProgHive
    {
        JOBBSPES, LAGER, OBJEKTER, OBJFOLDERS, UTSTYR
    }

    /// <summary>
    /// Node types of the nodes under a condition category (cNodeType.NodeType), used through ToString().
    /// </summary>
    public enum eCondCatNodeType
    {
        JOBBSPES, TILSTAND
    }
}
