// Stand-in for the Outlook COM interop (Microsoft.Office.Interop.Outlook), with the types that
// Microsoft/Office/Interop/Outlook/Outlook.cs embeds (Attachments, OlItemType, _MailItem) and the rest that the
// project's files use. A plain stand-in: no Outlook runs here; items keep what they are handed,
// the explorer has no selection and the session no accounts. The session is the one profile of
// this user, the same for every Application (as one Outlook runs per user): its Inbox holds the
// folders and mails put there; a mail saved as a file is written as its subject and body in text.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1
    }

    public enum OlSaveAsType { olMSG }

    public enum OlDefaultFolders { olFolderInbox = 6 }

    public enum OlMailRecipientType { olTo = 1, olCC = 2 }

    public enum OlAccountType { }

    public class Application
    {
        private readonly Explorer explorer = new Explorer();

        private static readonly NameSpace session = new NameSpace();

        public NameSpace Session { get { return session; } }

        public Explorer ActiveExplorer() { return explorer; }

        /// <summary>Makes a new, unsaved item of the type: a mail item or an appointment.</summary>
        public object CreateItem(OlItemType itemType)
        {
            if (itemType == OlItemType.olAppointmentItem) { return new AppointmentItem(); }
            return new MailItem();
        }
    }

    public class NameSpace
    {
        private readonly MAPIFolder inbox = new MAPIFolder { Name = "Inbox" };

        public Accounts Accounts { get; } = new Accounts();

        /// <summary>The Inbox; the other default folders are not used here.</summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType) { return inbox; }
    }

    public class Accounts : IEnumerable
    {
        internal readonly List<Account> Items = new List<Account>();
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Account
    {
        public Store DeliveryStore { get; set; }
        public Recipient CurrentUser { get; set; }
        public OlAccountType AccountType { get; set; }
    }

    public class Store
    {
        public string StoreID { get; set; } = "";
    }

    public class MAPIFolder
    {
        public string Name { get; set; } = "";
        public Store Store { get; set; } = new Store();
        public Folders Folders { get; } = new Folders();
        public Items Items { get; } = new Items();
    }

    /// <summary>The subfolders of a folder, found by name as Outlook does (any case); a name that is
    /// not there fails as Outlook's "object could not be found".</summary>
    public class Folders : IEnumerable
    {
        private readonly List<MAPIFolder> items = new List<MAPIFolder>();

        public MAPIFolder this[object Index]
        {
            get
            {
                MAPIFolder folder = items.Find(f => string.Equals(f.Name, Index as string, StringComparison.OrdinalIgnoreCase));
                if (folder == null) { throw new System.Runtime.InteropServices.COMException("The attempted operation failed. An object could not be found."); }
                return folder;
            }
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>The items of a folder (the mails put there).</summary>
    public class Items : IEnumerable
    {
        private readonly List<object> items = new List<object>();

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Explorer
    {
        public Selection Selection { get; } = new Selection();
        public MAPIFolder CurrentFolder { get; set; } = new MAPIFolder();
    }

    public class Selection : IEnumerable
    {
        internal readonly List<object> Items = new List<object>();
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class AddressEntry
    {
        public string Address { get; set; }
    }

    public class Recipient
    {
        public string Address { get; set; }
        public int Type { get; set; }
        public AddressEntry AddressEntry { get; set; }
    }

    public class Recipients : IEnumerable
    {
        private readonly List<Recipient> items = new List<Recipient>();

        public Recipient Add(string name)
        {
            Recipient recipient = new Recipient { Address = name, AddressEntry = new AddressEntry { Address = name } };
            items.Add(recipient);
            return recipient;
        }

        /// <summary>Resolves every recipient that has an address; true when all could be resolved.</summary>
        public bool ResolveAll()
        {
            bool all = true;
            foreach (Recipient r in items) all &= !string.IsNullOrEmpty(r.Address);
            return all;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class Attachment
    {
        public Attachment(object source) { Source = source; }
        public object Source { get; private set; }
    }

    public interface Attachments : IEnumerable
    {
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
    }

    internal class AttachmentList : List<Attachment>, Attachments
    {
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            Attachment attachment = new Attachment(Source);
            Add(attachment);
            return attachment;
        }
    }

    public interface _MailItem
    {
        Attachments Attachments { get; }
        string Subject { get; set; }
        void Display(object Modal = null);
    }

    /// <summary>A mail item: Display shows nothing; SaveAs writes the subject and body as text to the
    /// path.</summary>
    public class MailItem : _MailItem
    {
        private readonly AttachmentList attachments = new AttachmentList();
        public Attachments Attachments { get { return attachments; } }
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public void Display(object Modal = null) { }
        public void SaveAs(string Path, object Type = null)
        {
            System.IO.File.WriteAllText(Path, "Subject: " + Subject + "\r\n\r\n" + Body);
        }
    }

    public interface _AppointmentItem
    {
        void Display(object Modal = null);
    }

    /// <summary>An appointment: it keeps its fields; Save, Send and Display do nothing.</summary>
    public class AppointmentItem : _AppointmentItem
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public string Body { get; set; }
        public string Subject { get; set; }
        public bool AllDayEvent { get; set; }
        public Recipients Recipients { get; } = new Recipients();
        public Account SendUsingAccount { get; set; }
        public void Save() { }
        public void Send() { }
        public void Display(object Modal = null) { }
    }
}
