/*
 * Base type for home page panels. It holds a content panel, a header label, a connection, a panel
 * type and a user query for subclasses to set, and exposes them through virtual properties.
 * UpdatePanel does nothing and PerformEvent returns "OK" unless overridden.
 */
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cJTHomeItem
	{
		#region rowvariabler
		protected cJTPanelControl homeitempanel;
		protected cJTLabel homeitemheader;
		protected DatabaseHandler activeconn;
		protected string s_paneltype;
		protected FDVSQL.cUserQuery usr_qry;
		private string s_name = "";
		#endregion
		#region rowproperties
		public virtual string Name {
			get { return s_name; }
			set { s_name = value; }
		}
		public virtual cJTPanelControl ContentPanel {
			get { return homeitempanel; }
		}
		public virtual cJTLabel HeaderPanel {
			get {return homeitemheader; }
		}
		#endregion
		#region rowmethods

		public cJTHomeItem() {}
				
		public virtual void UpdatePanel(string s_event, string s_param, DatabaseHandler conn) {
			
		}
		public virtual string PerformEvent(string s_event) {
			return "OK";
		}
		#endregion
	}
}
