using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Embedded COM type for Outlook Attachments; the Guid and DispIds must match the Outlook type
    /// library. Being cut down, it is called through IDispatch by DispId, not by vtable slot.
    /// </summary>
    [ComImport()]
    [DefaultMember("Item")]
    [Guid("0006303C-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier()]
    public interface Attachments : System.Collections.IEnumerable
    {
        /// <summary>
        /// Only Add is declared; Source is required and the other arguments are optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x65)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Attachment Add([In][MarshalAs(UnmanagedType.Struct)] object Source
            , [In][Optional][MarshalAs(UnmanagedType.Struct)] object Type
            , [In][Optional][MarshalAs(UnmanagedType.Struct)] object Position
            , [In][Optional][MarshalAs(UnmanagedType.Struct)] object DisplayName);
    }

    //     Specifies the type of an Outlook Item.
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3,
        olJournalItem = 4,
        olNoteItem = 5,
        olPostItem = 6,
        olDistributionListItem = 7,
        olMobileItemSMS = 11,
        olMobileItemMMS = 12
    }

    /// <summary>
    /// Cut-down mail item interface that only holds the members this library calls, so it is
    /// called through IDispatch by DispId, not by vtable slot.
    /// </summary>
    [ComImport()]
    [Guid("00063034-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeIdentifier()]
    public interface _MailItem
    {
        [DispId(0xF815)]
        Attachments Attachments
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0xF815)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(0x37)]
        string Subject
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x37)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0x37)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Shows the mail item; Modal is optional.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xF0A6)]
        void Display([In][Optional][MarshalAs(UnmanagedType.Struct)] object Modal);
    }

}
