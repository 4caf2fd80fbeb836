using System.Windows.Forms;
using FDVLib;
using FDVSQL;

namespace QuadaNix
{
	/// <summary>
	/// Get rid of some tedious code and get some thought to behavior
	/// on popup, double click and toolbar buttons
	/// </summary>
	public interface IJTHasPopUp
	{
        void ViewJTItem(string s_event);
	}
	
	/// <summary>
	/// Commands a control supports from its popup menu, on double click and from toolbar buttons.
	/// </summary>
	public interface IHasJTPopUp
	{
		#region property and method goes here
		void DeleteJTItem(string s_event);
        void ViewJTItem(string s_event);
		void Paste();
		void Copy();
		void Cut();
		void CopyToClipBoard();
		void Rename();
		void Refresh();
		void Print();
		void SaveToFile();
		string JTOwnerName();
		#endregion
	}
}
