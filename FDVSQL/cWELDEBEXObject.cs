/*
 * Adapts a WELDEBEX.cObject to the FDVSQL cObject base by delegation. Most overrides first call
 * Older, which hands this wrapper's fields to the wrapped object, and then run the wrapped member.
 * Members that can change state then call Back, which takes the fields back and copies the
 * connection. The getters, DataFieldNotEmpty and Dispose skip Back. Code that needs the wrapped
 * object goes through Older, so that object sees the wrapper's current state.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
	/// <summary>
	/// A class that stands in WELDEBEX only (cEquipment ...), where the FDVSQL classes hold a
	/// cObject: the conversion from WELDEBEX's cObject gives this, whose virtual members run the
	/// WELDEBEX object's own on the same state (the fields are handed over before and taken back
	/// after each call).
	/// </summary>
	internal class cWELDEBEXObject : cObject
	{
		/// <summary>
		/// Looked up once for all instances. The connection is a non-public field, so Back reads it
		/// by reflection rather than through a member.
		/// </summary>
		static readonly System.Reflection.FieldInfo ConnField = typeof(WELDEBEX.cObject).GetField("activeconn",
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

		readonly WELDEBEX.cObject older;

		internal cWELDEBEXObject(WELDEBEX.cObject obj)
		{
			older = obj;
			// Called here so the wrapper starts out with the wrapped object's state and
			// connection.
			Back();
		}

		internal WELDEBEX.cObject Older()
		{
			JTLib.cFunctions.CopyFields(this, older);
			return older;
		}

		void Back()
		{
			JTLib.cFunctions.CopyFields(older, this);
			activeconn = (JTDBConn.cDBConn)ConnField.GetValue(older);
		}

		public override string ObjectName
		{
			// Getters run no Back. Anything the wrapped getter changes reaches this object only at
			// the next Back.
			get { return Older().ObjectName; }
			set { Older().ObjectName = value; Back(); }
		}

		public override string ObjectSummary
		{
			get { return Older().ObjectSummary; }
		}

		public override string ObjectCategory
		{
			get { return Older().ObjectCategory; }
			set { Older().ObjectCategory = value; Back(); }
		}

		public override void SetObjectCode() { Older().SetObjectCode(); Back(); }

		public override void NewObject(string sParent, string scat, cNodeType call_node) { Older().NewObject(sParent, scat, call_node); Back(); }

		public override string Save() { string s = Older().Save(); Back(); return s; }

		public override string FindRelationInfo(string sparam, ref DataSet dsvar_object, out string svar_obj, out string s_reltablename, out string svar_cat, out string svar_var, out string s_reltype, out string s_relevent)
		{
			string s = Older().FindRelationInfo(sparam, ref dsvar_object, out svar_obj, out s_reltablename, out svar_cat, out svar_var, out s_reltype, out s_relevent);
			Back();
			return s;
		}

		public override void NewProperties(string s_proptype) { Older().NewProperties(s_proptype); Back(); }

		/// <summary>
		/// Only the result is needed, so no Back follows.
		/// </summary>
		public override bool DataFieldNotEmpty(string s_datafield, string s_controlname) { return Older().DataFieldNotEmpty(s_datafield, s_controlname); }

		public override string DeleteData() { string s = Older().DeleteData(); Back(); return s; }

		public override void AfterPrint() { Older().AfterPrint(); Back(); }

		public override void GetData(string s_nodecode) { Older().GetData(s_nodecode); Back(); }

		public override bool GetNodeData(cNodeType jtnode) { bool b = Older().GetNodeData(jtnode); Back(); return b; }

		public override string SaveQuery(ref int i_txtobj, string s_name) { string s = Older().SaveQuery(ref i_txtobj, s_name); Back(); return s; }

		public override string UpdateSkjemaListe() { string s = Older().UpdateSkjemaListe(); Back(); return s; }

		public override string SetObjectVariant() { string s = Older().SetObjectVariant(); Back(); return s; }

		public override void UpdateDisplayFields(string s_type) { Older().UpdateDisplayFields(s_type); Back(); }

		/// <summary>
		/// Older is not called first, so changes made on the wrapper since the last call are not
		/// handed over before disposal.
		/// </summary>
		public override void Dispose() { older.Dispose(); }
	}
}
