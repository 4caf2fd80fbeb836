/*
 * Interop enumeration of plot render modes, numbered 0 to 4, from transparentMode to
 * notFinishedMode.
 */
namespace DravaVo
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo.plotRenderMode")]
    public enum plotRenderMode
    {
        finishedMode = 3,
        notFinishedMode = 4,
        solidMode = 1,
        transparentMode = 0,
        wireFrameMode = 2
    }
}
