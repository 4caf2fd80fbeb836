/*
 * Wraps an FDVSQL.cObject so it can be used where a WELDEBEX cObject is expected. Each override
 * calls Newer() before it forwards to the wrapped object. Overrides that change state then call
 * Back(). The wrapper's fields and the wrapped object's fields stay in step only through this
 * Newer-then-Back order.
 */
using System;
using System.Data;
using JTLib;

namespace WELDEBEX
{
	/// <summary>
	/// A class that stands in FDVSQL only (cSupplier, cProject, cCodes ...), where the WELDEBEX
	/// classes hold a cObject: the conversion from FDVSQL's cObject gives this, whose virtual
	/// members run the FDVSQL object's own on the same state (the fields are handed over before
	/// and taken back after each call).
	/// </summary>
	internal class cFDVSQLObject : cObject
	{
		/// <summary>
		/// Readonly, so every override forwards to the same instance that was passed to the
		/// constructor.
		/// </summary>
		readonly FDVSQL.cObject newer;

		internal cFDVSQLObject(FDVSQL.cObject obj)
		{
			newer = obj;
			// Pulls the wrapped object's state in at once, so the wrapper's fields are filled
			// before any override runs.
			Back();
		}

		internal FDVSQL.cObject Newer()
		{
			// Pushes changes made on the wrapper since the last Back onto the wrapped object, so
			// the forwarded call sees them.
			cFunctions.CopyFields(this, newer);
			return newer;
		}

		void Back()
		{
			cFunctions.CopyFields(newer, this);
			// activeconn is refreshed apart from CopyFields: it is read from the wrapped object
			// through ConnField and cast, so a value of any other type throws.
			activeconn = (CommonLibraries.DatabaseManager.DatabaseHandler)ConnField.GetValue(newer);
		}

		public override string ObjectName
		{
			// Getters, ObjectSummary and DataFieldNotEmpty skip Back, so changes a getter makes on
			// the wrapped object reach the wrapper only at the next Back.
			get { return Newer().ObjectName; }
			set { Newer().ObjectName = value; Back(); }
		}

		public override string ObjectSummary
		{
			get { return Newer().ObjectSummary; }
		}

		public override string ObjectCategory
		{
			get { return Newer().ObjectCategory; }
			set { Newer().ObjectCategory = value; Back(); }
		}

		public override void SetObjectCode() { Newer().SetObjectCode(); Back(); }

		public override void NewObject(string sParent, string scat, cNodeType call_node) { Newer().NewObject(sParent, scat, call_node); Back(); }

		public override string Save() { string s = Newer().Save(); Back(); return s; }

		public override string FindRelationInfo(string sparam, ref DataSet dsvar_object, out string svar_obj, out string s_reltablename, out string svar_cat, out string svar_var,
			out string s_reltype, out string s_relevent)
		{
			string s = Newer().FindRelationInfo(sparam, ref dsvar_object, out svar_obj, out s_reltablename, out svar_cat, out svar_var, out s_reltype, out s_relevent);
			Back();
			return s;
		}

		public override void NewProperties(string s_proptype) { Newer().NewProperties(s_proptype); Back(); }

		public override bool DataFieldNotEmpty(string s_datafield, string s_controlname) { return Newer().DataFieldNotEmpty(s_datafield, s_controlname); }

		public override string DeleteData() { string s = Newer().DeleteData(); Back(); return s; }

		public override void AfterPrint() { Newer().AfterPrint(); Back(); }

		public override void GetData(string s_nodecode) { Newer().GetData(s_nodecode); Back(); }

		public override bool GetNodeData(cNodeType jtnode) { bool b = Newer().GetNodeData(jtnode); Back(); return b; }

		public override string SaveQuery(ref int i_txtobj, string s_name) { string s = Newer().SaveQuery(ref i_txtobj, s_name); Back(); return s; }

		public override string UpdateSkjemaListe() { string s = Newer().UpdateSkjemaListe(); Back(); return s; }

		public override string SetObjectVariant() { string s = Newer().SetObjectVariant(); Back(); return s; }

		public override void UpdateDisplayFields(string s_type) { Newer().UpdateDisplayFields(s_type); Back(); }

		/// <summary>
		/// Only the wrapped object is disposed, and no fields are copied in either direction.
		/// </summary>
		public override void Dispose() { newer.Dispose(); }
	}
}
