/*
 * Declares the COM event source of a step model: a dispatch interface with one output-text
 * callback, and the event interface that exposes it as the .NET OnOutputText event.
 */
namespace DravaVo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("C8ECB156-BA6B-4C29-BA98-20AB68DDCD19"), TypeIdentifier]
    public interface _IStepModelEvents
    {
        [DispId(1)]
        void OnOutputText([MarshalAs(UnmanagedType.Interface)] StepModelEventArgs eventArgs);
    }

    [ComEventInterface(typeof(_IStepModelEvents), typeof(_IStepModelEvents)), TypeIdentifier("ed525571-7b94-4195-a6fd-2fecc64d3e3b", "DravaVo._IStepModelEvents_Event")]
    public interface _IStepModelEvents_Event
    {
        event _IStepModelEvents_OnOutputTextEventHandler OnOutputText;
    }
}
