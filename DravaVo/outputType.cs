/*
 * Interop enumeration of output kinds, from unknownType at 0 to genInfo at 3.
 */
namespace DravaVo
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo.outputType")]
    public enum outputType
    {
        debugText = 1,
        genInfo = 3,
        loadInfo = 2,
        unknownType = 0
    }
}
