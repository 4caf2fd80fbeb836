/*
 * Delegate for the OnViewSelectedItem event, receiving a ViewSelectArgs interface marshalled from
 * COM.
 */
namespace DravaVo
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo._IStepTest2Events_OnViewSelectedItemEventHandler")]
    public delegate void _IStepTest2Events_OnViewSelectedItemEventHandler([MarshalAs(UnmanagedType.Interface)] ViewSelectArgs eventArgs);
}
