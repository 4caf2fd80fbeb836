/*
 * Delegate for the OnOutputText event, receiving a StepModelEventArgs interface from the COM
 * source.
 */
namespace DravaVo
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo._IStepModelEvents_OnOutputTextEventHandler")]
    public delegate void _IStepModelEvents_OnOutputTextEventHandler([MarshalAs(UnmanagedType.Interface)] StepModelEventArgs eventArgs);
}
