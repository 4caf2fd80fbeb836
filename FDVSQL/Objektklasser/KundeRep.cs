/*
 * Loads, creates and saves one ecorep record together with its repaddress rows, held in a
 * two-table DataSet, and also builds the fixed root nodes for a tree. A constructor either adds
 * one blank ecorep row (for "New..." events or an empty or "0" id) or fills both tables by id
 * through GetData. Save then handles pending changes in a fixed order: privilege and type checks,
 * deletes, updates stamped with user and time, and finally inserts. During the inserts, a new
 * ecorep_id from a sequence is copied into each added repaddress row. Save returns errors as its
 * result string, while GetData shows them as a message.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using Microsoft.Win32;
using Microsoft.SqlServer;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System.Linq;

namespace FDVSQL.Objektklasser
{
    public class KundeRep : cObject
    {
        /// <summary>
        /// Row 0 of the "ecorep" table is treated as the single record throughout; the "repaddress"
        /// rows belong to it.
        /// </summary>
        private DataSet _DataModel;
        private static int batchCount = 1;
        /// <summary>
        /// Before rows are written, the status_flag column is set to "I" for inserts and "U" for
        /// updates; the comments in Save say logging depends on this flag.
        /// </summary>
        const string kStatusFlag = "status_flag";
        const string kInsertFlag = "I";
        const string kUpdateFlag = "U";

        #region "Public"

        public DataSet DataModel
        {
            get { return _DataModel; }
        }

        protected override void CreateDataSet()
        {
            _DataModel = new DataSet();
            _DataModel.Tables.Add(HelpClasses.CreateDataTable("ecorep"));
            _DataModel.Tables.Add(HelpClasses.CreateDataTable("repaddress"));
        }

        public override string Save()
        {
            string rtnValue;
            rtnValue = "OK";
            try
            {
                // The check runs before any row is touched. Failure throws a plain Exception, so
                // Save returns the text "NoPrivilegies".
                if (!cStartData.CheckUpdatePriv("kunderep"))
                {
                    throw new Exception("NoPrivilegies");
                }

                if (_DataModel.Tables["ecorep"].Rows.Count > 0)
                {
                    DataRow ecoRepRow = _DataModel.Tables["ecorep"].Rows[0];
                    if (ecoRepRow.RowState == DataRowState.Added || ecoRepRow.RowState == DataRowState.Modified) // Only if row is ADDED or MODIFIED. (not when delete, because in that case we can't update)
                    {
                        // A null or DBNull type gives an empty string here, so a missing type
                        // stops the whole save with the REPTYPEMUST user message.
                        if (ecoRepRow["ecorep_type"].ToString().Length == 0)
                        {
                            throw new DatabaseException(cJTApplicationText.GetUserMessage("REPTYPEMUST"));
                        }
                    }
                }

                if (_DataModel.HasChanges(DataRowState.Deleted))
                {
                    // This branch runs when only address rows were deleted. Writing the flag turns
                    // an unchanged ecorep row into a Modified one, so the update step below also
                    // writes it.
                    if (_DataModel.Tables["ecorep"].Rows.Count > 0 && _DataModel.Tables["ecorep"].Rows[0].RowState != DataRowState.Deleted)
                    {
                        _DataModel.Tables["ecorep"].Rows[0][kStatusFlag] = kUpdateFlag; // this must be done to make logging to work, because you can't update a deleted row.
                        _DataModel.Tables["ecorep"].Rows[0].EndEdit();
                    }
                    // Address rows are deleted before the ecorep row they belong to.
                    HelpClasses.DeleteFromTable(_DataModel, "repaddress");
                    HelpClasses.DeleteFromTable(_DataModel, "ecorep");
                }
                
                // HasChanges checks both tables, so a modified address alone is enough to enter
                // this block.
                if (_DataModel.HasChanges(DataRowState.Modified))
                {
                    foreach (DataRow dr in _DataModel.Tables["ecorep"].Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["modified_by"] = cStartData.JTUser;
                            dr["modified_date"] = DateTime.Now;
                        }
                    }

                    foreach (DataRow dr in _DataModel.Tables["repaddress"].Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr["modified_by"] = cStartData.JTUser;
                            dr["modified_date"] = DateTime.Now;
                        }
                    }

                    // Flags are set after the stamping. A Modified row that already carries "I"
                    // keeps it, as SetStatusFlag explains.
                    SetStatusFlag(TableName.Ecorep, DataRowState.Modified);
                    SetStatusFlag(TableName.RepAddress, DataRowState.Modified);
                    HelpClasses.UpdateTable(_DataModel, "ecorep");
                    HelpClasses.UpdateTable(_DataModel, "repaddress");
                }

                if (_DataModel.HasChanges(DataRowState.Added))
                {
                    int nextId=-1;
                    // Only row 0 gets an id. An empty (or DBNull) value or "-1" counts as
                    // unassigned; for example, a blank new row gets the next value of the
                    // ecorep__ecorep_id sequence here.
                    if(_DataModel.Tables["ecorep"].Rows[0]["ecorep_id"].ToString().Length == 0 || _DataModel.Tables["ecorep"].Rows[0]["ecorep_id"].ToString() == "-1")
                    {
                        ActiveDatabase.DatabaseHandler.NextSequenceId(ref nextId, "ecorep__ecorep_id");                 
                        _DataModel.Tables["ecorep"].Rows[0]["ecorep_id"] = nextId;
                    }
                    
                    // Ad created_date and created_by to all added rows. created_date and modified_date are not set from default value, because they should always stay together.
                    foreach (DataRow dr in _DataModel.Tables["ecorep"].Rows)
                    {
                        if (dr.RowState == DataRowState.Added)
                        {
                            dr["created_by"] = cStartData.JTUser;
                            dr["created_date"] = DateTime.Now;
                        }
                    }
                    // The ecorep row is inserted first. Its id, which is now fixed, is copied into
                    // every added address row below.
                    SetStatusFlag(TableName.Ecorep, DataRowState.Added);
                    HelpClasses.InsertIntoTable(_DataModel, "ecorep");

                    foreach (DataRow repRow in _DataModel.Tables["repaddress"].Rows)
                    {
                        if (repRow.RowState == DataRowState.Added)
                        {
                            if (repRow["repaddress_id"].ToString().Length == 0 || repRow["repaddress_id"].ToString() == "-1")
                            {
                                // nextId is reused, so each added address without an id gets its
                                // own new sequence value.
                                ActiveDatabase.DatabaseHandler.NextSequenceId(ref nextId, "repaddress__repaddress_id");
                                repRow["repaddress_id"] = nextId;
                            }
                          
                            repRow["ecorep_id"] = _DataModel.Tables["ecorep"].Rows[0]["ecorep_id"];
                            repRow["created_by"] = cStartData.JTUser;
                            repRow["created_date"] = DateTime.Now;
                            // The insert flag is set directly here, so SetStatusFlag is not called
                            // for this table in the insert step.
                            repRow[kStatusFlag] = kInsertFlag;
                            repRow.EndEdit();
                        }
                    }

                    HelpClasses.InsertIntoTable(_DataModel, "repaddress");
                }
            }
            catch (DatabaseException ex)
            {
                // "OK" is returned only when no exception occurred; otherwise the message from the
                // database or the exception is returned instead.
                rtnValue = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                rtnValue = ex.Message;
            }
            return rtnValue;
        }

        /// <summary>
        /// For Added rows, status_flag is set to "I". For Modified rows it is set to "U" unless it
        /// already reads "I", so a row that is marked for insert and edited again keeps "I". Other
        /// row states are left alone. ToList takes a snapshot of the matching rows before any
        /// values are written. The enum names differ from the table names only in letter case,
        /// which the DataSet's name lookup accepts.
        /// </summary>
        private void SetStatusFlag(TableName tableName, DataRowState dataRowState)
        {
            switch (dataRowState)
            {
                case DataRowState.Added:
                    _DataModel.Tables[$"{tableName}"].AsEnumerable().Where(r => r.RowState == dataRowState).ToList().ForEach(insertRow => 
                    {
                        insertRow[kStatusFlag] = kInsertFlag;
                    });
                    break;
                case DataRowState.Modified:
                    _DataModel.Tables[$"{tableName}"].AsEnumerable().Where(r => r.RowState == dataRowState && r[kStatusFlag].ToString() != kInsertFlag).ToList().ForEach(insertRow =>
                    {
                        insertRow[kStatusFlag] = kUpdateFlag;
                    });
                    break;
                default:
                    break;
            }            
        }
        
        /// <summary>
        /// Clear removes the rows outright instead of marking them Deleted, so a later Save sends
        /// nothing for them. Addresses are cleared before ecorep.
        /// </summary>
        public void ClearDataset()
        {
            _DataModel.Tables["repaddress"].Clear();
            _DataModel.Tables["ecorep"].Clear();
        }

		/// <summary>
		/// The id must parse as a long before it is put into the SQL text. If the ecorep query
		/// fails, the address query is skipped. Errors are shown to the user and not returned to
		/// the caller.
		/// </summary>
		public override void GetData(string ecorep_id)
		{
			string rtnValue = "OK";
			try
			{
				long id;
				if (!long.TryParse(ecorep_id, out id))
				{
					throw new Exception("Invalid ecorep_id");
				}
				rtnValue = (string)ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "ecorep", @"select * from ecorep where ecorep_id = " + id.ToString());
				
				if (rtnValue != "OK")
				{
					throw new DatabaseException(rtnValue);
				}
				rtnValue = (string)ActiveDatabase.DatabaseHandler.GetDataSet(_DataModel, "repaddress", @"select * from repaddress where ecorep_id = " + id.ToString());
				if (rtnValue != "OK")
				{
					throw new DatabaseException(rtnValue);
				}
			}
			catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
			}
			catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
		}
        
		/// <summary>
		/// Adds one blank row. Its ecorep_id stays unassigned until Save gives it a sequence value.
		/// </summary>
		public void NewCustomer()
		{
            _DataModel.Tables["ecorep"].Rows.Add(_DataModel.Tables["ecorep"].NewRow());
		}
        #endregion
        #region "Private enum"
        enum TableName
        { 
            Ecorep,
            RepAddress
        }
        #endregion "Private enum"

		/// <summary>
		/// For an event beginning with "New", a blank record is created; if the node is an
		/// ECOREPTYPE node, its NodeCode becomes the type. "New_ECOREP_KONT" then replaces that
		/// type with the lowest contact type that allows manual registration. For any other event,
		/// the node's NodeCode is loaded as the id.
		/// </summary>
		public KundeRep(cNodeType jtnode, string s_event)
		{
			neededmodulepriv = "KUNDEREP";
			CreateDataSet();
			if (s_event.StartsWith("New"))
			{
                NewCustomer();
				if (jtnode != null && jtnode.ObjectCategory == "ECOREPTYPE")
				{
                    _DataModel.Tables["ecorep"].Rows[0]["ecorep_type"] = jtnode.NodeCode;
				}
                if (s_event == "New_ECOREP_KONT")
                {
                    // Skal legges til default type.
                    _DataModel.Tables["ecorep"].Rows[0]["ecorep_type"] = HelpClasses.GetDBText("select min(ecorep_type) from ecoreptype where kontakt = 'J' and prevent_manual_registration <> 1");
                }
                
			}
			else
			{
				GetData(jtnode.NodeCode);
            }
            
		}

		/// <summary>
		/// A null, empty or "0" id starts a new record; any other value is passed to GetData, which
		/// rejects ids that are not numeric.
		/// </summary>
		public KundeRep(string ecorep_id)
		{
			neededmodulepriv = "KUNDEREP";
			CreateDataSet();
			if (ecorep_id == null || ecorep_id == "" || ecorep_id == "0")
			{
				NewCustomer();
			}
			else
			{
				GetData(ecorep_id);
			}
		}

		/// <summary>
		/// Returns the two fixed roots (paying customers and non-paying contacts). A third root is
		/// added only when the count query finds at least one type matching that node's own SQLText
		/// condition, so it never appears empty.
		/// </summary>
		public static ArrayList RootNodes()
		{
			ArrayList results = new ArrayList();
			DataTable ds = new DataTable();
			cNodeType jtnode;

			// Rot-node for Kunder for denne firma, som node-struktur
			jtnode = new cNodeType();
			jtnode.NodeName = "Betalende kunder, eller representanter for betalende kunder";
			jtnode.ObjectCategory = "ECOREPTYPEROOT";
			jtnode.ObjectCatType = "Node";
			jtnode.NodeType = "ECOREPTYPEROOT";
			jtnode.NodeLevel = 1;
			jtnode.NodeCode = "Betalende kunder, eller representanter for betalende kunder";
            jtnode.ShowList = true;
			jtnode.DspName = "Betalende kunder, eller representanter for betalende kunder";
			jtnode.NodeIconName = "GroupSmall";
			jtnode.UseSQLInTree = true;
			jtnode.SQLText = "select * from ecoreptype where leie = 'J' order by description";
			jtnode.ObjTable = "ecoreptype";
			jtnode.IsRoot = true;
			jtnode.CanExpand = true;
			results.Add(jtnode);

			jtnode = null;
            // Rot-node for kontakter for denne firma, som node-struktur
            jtnode = new cNodeType();
            jtnode.NodeName = "Kontaktpersoner - ikke betalende";
            jtnode.ObjectCategory = "ECOREPTYPEROOT";
            jtnode.ObjectCatType = "Node";
            jtnode.NodeType = "ECOREPTYPEROOT";
            jtnode.NodeLevel = 1;
            jtnode.NodeCode = "Kontaktpersoner - ikke betalende";
            jtnode.ShowList = true;
            jtnode.DspName = "Kontaktpersoner - ikke betalende";
            jtnode.NodeIconName = "GroupSmall";
            jtnode.UseSQLInTree = true;
            jtnode.SQLText = "select * from ecoreptype where kontakt = 'J' order by description";
            jtnode.ObjTable = "ecoreptype";
            jtnode.IsRoot = true;
            jtnode.CanExpand = true;
            results.Add(jtnode);

            // Only insert root node for other types if at least on type is registered.
            if (HelpClasses.GetDBInt("select count(*) from ecoreptype where " + isyDBC.isyNvl("leie", "'N'") + " = 'N' and " + isyDBC.isyNvl("kontakt", "'N'") + " = 'N'") > 0)
            {
                jtnode = null;
                // Rot-node for Kunder for denne firma, som node-struktur
                jtnode = new cNodeType();
                jtnode.NodeName = "Andre kunde- eller representanttyper";
                jtnode.ObjectCategory = "ECOREPTYPEROOT";
                jtnode.ObjectCatType = "Node";
                jtnode.NodeType = "ECOREPTYPEROOT";
                jtnode.NodeLevel = 1;
                jtnode.NodeCode = "Andre kunde- eller representanttyper";
                jtnode.ShowList = true;
                jtnode.DspName = "Andre kunde- eller representanttyper";
                jtnode.NodeIconName = "GroupSmall";
                jtnode.UseSQLInTree = true;
                jtnode.SQLText = "select * from ecoreptype where " + isyDBC.isyNvl("leie", "'N'") + " = 'N' and " + isyDBC.isyNvl("kontakt", "'N'") + " = 'N' order by description";
                jtnode.ObjTable = "ecoreptype";
                jtnode.IsRoot = true;
                jtnode.CanExpand = true;
                results.Add(jtnode);
            }
            return results;
		}

        /// <summary>
        /// Setting the field to null makes repeated calls do nothing. After this call, any member
        /// that uses _DataModel fails, so the object must not be used again.
        /// </summary>
        public virtual void Dispose()
        {
            if (_DataModel != null)
            {
                _DataModel.Dispose();
                _DataModel = null;
            }
        }
	}
}
