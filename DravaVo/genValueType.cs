/*
 * Interop enumeration of value kinds, from emptyValue at 0 to booleanValue at 4.
 */
namespace DravaVo
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo.genValueType")]
    public enum genValueType
    {
        booleanValue = 4,
        emptyValue = 0,
        integerValue = 3,
        realValue = 2,
        stringValue = 1
    }
}
