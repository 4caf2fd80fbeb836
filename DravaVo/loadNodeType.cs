/*
 * Interop enumeration of load node kinds, numbered 1 to 5, with no member for 0.
 */
namespace DravaVo
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo.loadNodeType")]
    public enum loadNodeType
    {
        elementNode = 5,
        itemNode = 4,
        linkNode = 3,
        nullNode = 1,
        textNode = 2
    }
}
