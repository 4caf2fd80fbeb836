/*
 * Loads one equipment record and its related tables into the shared DataSet ds_object, and copies
 * that equipment, with its related rows, below another parent. GetData runs one query per table
 * and puts each result into ds_object, and sets the level, category and property type.
 * CopyEquipment and AddComponentData then read tables already present in ds_object, so those
 * tables must be loaded first. NumericObjectId checks every id before it is put into SQL text.
 * Most methods catch errors and show them to the user, but CopyEquipment returns the message text
 * instead.
 */
using System;
using System.Data;
using System.Globalization;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX 
{
// .............................................................[BEGIN CLASS]
/// <summary>
/// Klasse cEquipment.
/// </summary>
public partial class cEquipment:cObject
{
#region Properties
  /// <summary>
  /// Adds the individual table and relates utstyr.ind_obj to t137uts_tekn.objid, so both of those
  /// tables must already be in ds_object. It then fetches individuals whose funksjon_objectid is
  /// this object. Only when exactly one is found is its objectid written into ind_obj and its
  /// technical properties loaded. Zero or several matches leave ind_obj as it was.
  /// </summary>
  public void AddComponentData() 
  {
    string s_Result = "OK";
    try
    {
      DataTable tblIndivid = cIndividual.IndividTable();
      ds_object.Tables.Add(tblIndivid);
      
      DataRelation relation = new DataRelation("rel_t137uts_tekn", 
        ds_object.Tables["utstyr"].Columns["ind_obj"], ds_object.Tables["t137uts_tekn"].Columns["objid"]);
      ds_object.Relations.Add(relation);

      // A non-integer sobjectid makes NumericObjectId throw FormatException, which ends up in the
      // general Exception handler below.
      s_Result = activeconn.GetDataSet(ref ds_object, "t243individ",
        cIndividual.IndividSelect + " where funksjon_objectid = " + NumericObjectId(sobjectid));
      if (s_Result != "OK")
        throw(new cDBException(s_Result));

      if (ds_object.Tables["t243individ"].Rows.Count == 1)
      {
        ds_object.Tables["utstyr"].Rows[0]["ind_obj"] = ds_object.Tables["t243individ"].Rows[0]["objectid"];
        string s_individ = ds_object.Tables["t243individ"].Rows[0]["objectid"].ToString();
        // The id is read from the row as text and appended without quotes, matching the numeric
        // objid column.
        s_Result = activeconn.GetDataSet(ref ds_object, "t137uts_tekn", oRelTables.Select_t137uts_tekn + " where objid = " + s_individ);
        if (s_Result != "OK")
          throw(new cDBException(s_Result));
      }
    }
    catch (cDBException dbe)
    {
      // Errors are shown to the user and not returned, so the caller cannot tell that the load
      // failed.
      cUserMessage.ShowMessage(dbe.JTMessage);
    }
    catch (Exception e)
    {
      cUserMessage.ExceptionHandling(e);
    }
	}

/// <summary>
/// Builds a private DataSet with the EquipmentTable schema and fetches one equipment by objid. It
/// returns the first row, which still belongs to that local DataSet, or null. When no row is found,
/// the result becomes DBE_DATANOTFOUND, which is shown as a message, and null is returned.
/// </summary>
public static DataRow GetEquipmentDataRow(JTDBConn.cDBConn conn, string s_objectid)
	{
		string s_Result = "OK";
		DataRow dr_return = null;
		try
		{
			DataSet ds = new DataSet();
			DataTable tbl = EquipmentTable();
			ds.Tables.Add(tbl);

			s_Result = conn.GetDataSet(ref ds, "utstyr", "select " + EquipmentFields + " from utstyr where objid = " + NumericObjectId(s_objectid));

			int i_rows = ds.Tables["utstyr"].Rows.Count;

			if (i_rows == 0)
				s_Result = "DBE_DATANOTFOUND";
			else
				dr_return = ds.Tables["utstyr"].Rows[0];

			if (s_Result != "OK")
				throw(new cDBException(s_Result));
		}
		catch (cDBException dbe)
		{
			cUserMessage.ShowMessage(dbe.JTMessage);
		}
		catch (Exception e)
		{
			cUserMessage.ExceptionHandling(e);
		}
		finally
		{

		}
		return dr_return;
	}

	/// <summary>
	/// Accepts every value by always returning "OK".
	/// </summary>
	protected override string CheckObjectProp(string s_value)
	{
		return "OK";
	}

	/// <summary>
	/// Parses with NumberStyles.Integer in the invariant culture, so only digits with optional
	/// surrounding whitespace and a leading sign pass. Examples: " 123 " returns "123", "-5"
	/// returns "-5", and "12a", "" or null throw FormatException. Parsing as decimal lets digit
	/// strings longer than the int or long range through.
	/// </summary>
	private static string NumericObjectId(string s_id)
	{
		decimal d_id;
		if (s_id == null || !decimal.TryParse(s_id, NumberStyles.Integer, CultureInfo.InvariantCulture, out d_id))
			throw new FormatException("Invalid object id: " + s_id);
		return s_id.Trim();
	}

   #endregion

  #region Methods
  /// <summary>
  /// CopyEquipment sets this on the new object to the source ObjectID before saving it.
  /// </summary>
  public string CopyFromEquip
	{
		get
		{
			return s_copyfromequip;
		}
		set
		{
			s_copyfromequip = value;
		}
	}

  /// <summary>
  /// Copies the loaded equipment to the object s_toobject and returns "OK" or an error message. It
  /// does nothing unless exactly one utstyr row is loaded. new_codes maps level numbers "1".."10"
  /// to replacement codes for columns k1..k10. For categories U and ADM, an existing equipment with
  /// the resulting codes one level below the target is reused: its objid is returned in
  /// s_newequipid, and nothing is saved or added to al_copiedobjects.
  /// </summary>
  public string CopyEquipment(ref System.Collections.ArrayList al_copiedobjects, string s_toobject, ref string s_newequipid, System.Collections.Hashtable new_codes,
    bool b_cpycond, bool b_cpyjs, bool b_cpyjscond)
  {
    string s_Result = "OK";
    try
    {
      if (ds_object.Tables["utstyr"].Rows.Count == 1)
      {
        DataRow dr_uts = ds_object.Tables["utstyr"].Rows[0];

        int i_nivaa = Convert.ToInt32(dr_uts["nivaa"]);
        string s_Individoppf = dr_uts["individoppf"].ToString();

        bool b_ExistsInParent = false;
        string s_WhereParentExists = "";

        // The copy goes one level below the target, whose level is read from this object.
        cEquipment oToParent = new cEquipment(activeconn, s_toobject);
        int i_TargetNivaa = oToParent.ObjectLevel;

        if (ObjectCategory == "U" || ObjectCategory == "ADM")
        {
          string s_WhereExists = "";
          // Trace with target level 2, new_codes {"2":"B"} and source k1=A, k3=C. i=1 gives "k1 =
          // 'A'", i=2 appends "k2 = 'B'", which becomes the parent clause, and i=3 appends "k3 =
          // 'C'". Quotes are doubled so each value stays inside its SQL literal.
          for (int i=1; i<=i_TargetNivaa+1; i++)
          {
            string s_temp = "";
            if (new_codes.ContainsKey(i.ToString()))
              s_temp = "k" + i.ToString() + " = '" + new_codes[i.ToString()].ToString().Replace("'", "''") + "'";
            else
              s_temp = "k" + i.ToString() + " = '" + dr_uts["k" + i.ToString()].ToString().Replace("'", "''") + "'";
            
            if (i == 1)
              s_WhereExists = s_temp;
            else
              s_WhereExists = s_WhereExists + " and " + s_temp;

            if (i <= i_TargetNivaa)
              s_WhereParentExists = s_WhereExists;
          }

          // With target level 0, the loop runs only for i=1 and never fills the parent clause, so
          // the parent later falls back to s_toobject.
          if (s_WhereParentExists.Length > 0) 
            s_WhereParentExists = s_WhereParentExists + " and nivaa = " + i_TargetNivaa.ToString();

          DataSet ds2 = new DataSet();
          // The existence query uses target level + 1, the same level the copy gets for U and ADM
          // below.
          s_Result = activeconn.GetDataSet(ref ds2, "utstyr", "select objid from utstyr where " + s_WhereExists + " and nivaa = " + (i_TargetNivaa + 1).ToString());
          if (s_Result != "OK")
            throw( new cDBException(s_Result));
          if (ds2.Tables["utstyr"].Rows.Count > 0)
          {
            // If several rows match, the first one is taken.
            s_newequipid = ds2.Tables["utstyr"].Rows[0][0].ToString();
            b_ExistsInParent = true;
          }
          ds2.Dispose();
          ds2 = null;
        }

        // Copy the equipment itself:
        if (!b_ExistsInParent)
        {
          // The new object must already hold tables with the source's table names, because the
          // NewRow and Rows.Add calls below index its DSObject by those names.
          cEquipment oCopiedObject = new cEquipment(activeconn);
          oCopiedObject.CopyFromEquip = this.ObjectID;

          DataTable tblEquip = ds_object.Tables["utstyr"];

          DataRow drNew = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();
          #region Copy Columns
          // Copy all columns (not ObjectID or parent ObjectID):
          foreach (DataColumn dc in tblEquip.Columns)
          {
            // objid is not copied, so the source id is not reused; after Save, the new id is read
            // from oCopiedObject.ObjectID.
            if (dc.ColumnName.ToLower() == "objid") continue;

            if (dc.ColumnName.ToLower() == "parent_objid") continue;

            // DP copies always get level 1, R copies keep the source level, and every other
            // category gets target level + 1.
            if (dc.ColumnName.ToLower() == "nivaa") 
            {
              if (ObjectCategory == "DP")
                drNew[dc.ColumnName] = 1;
              else if (ObjectCategory == "R")
                drNew[dc.ColumnName] = i_nivaa;
              else
                drNew[dc.ColumnName] = (i_TargetNivaa + 1);
            }
            else if ( dc.ColumnName.ToLower() == "k1" || dc.ColumnName.ToLower() == "k2" || dc.ColumnName.ToLower() == "k3" ||
              dc.ColumnName.ToLower() == "k4" || dc.ColumnName.ToLower() == "k5" || dc.ColumnName.ToLower() == "k6" ||
              dc.ColumnName.ToLower() == "k7" || dc.ColumnName.ToLower() == "k8" || dc.ColumnName.ToLower() == "k9" ||
              dc.ColumnName.ToLower() == "k10")
            {
              // Substring(1) turns "k3" into "3", the key form used in new_codes.
              if (new_codes.ContainsKey(dc.ColumnName.Substring(1)))
                drNew[dc.ColumnName] = new_codes[dc.ColumnName.Substring(1)].ToString();
              else
                drNew[dc.ColumnName] = dr_uts[dc.ColumnName];
            }
            else
              drNew[dc.ColumnName] = dr_uts[dc.ColumnName];
          }
          #endregion

          if (ObjectCategory == "U" || ObjectCategory == "ADM")
          {
            // b_proparent is set by GetData when parent codes are found; only when it is false
            // does InsertMissingParents run, and it runs before the parent query below.
            if (!b_proparent)
            {
              InsertMissingParents(activeconn, drNew);
            }
            // Levels above 1 look up the parent by the parent code clause. If no row matches, the
            // copy aborts with PARENTCODESNOTEXISTS before anything is saved. Level 1 U copies get
            // parent "50", and ADM copies get the target.
            if (i_nivaa > 1)
            {
              // Not equipment, find new parent Equip_Objid
              if (s_WhereParentExists.Length > 0)
              {
                DataSet ds2 = new DataSet();
                s_Result = activeconn.GetDataSet(ref ds2, "utstyr", "select objid from utstyr where "+ s_WhereParentExists);
                if (s_Result != "OK")
                  throw( new cDBException(s_Result));
                if (ds2.Tables["utstyr"].Rows.Count > 0)
                {
                  drNew["parent_objid"] = ds2.Tables["utstyr"].Rows[0][0].ToString();
                }
                else
                {
                  throw(new cDBException(cJTApplicationText.GetUserMessage("PARENTCODESNOTEXISTS")));
                }
                ds2.Dispose();
              }
              else
                drNew["parent_objid"] = s_toobject;
            }
            else
            {
              if (ObjectCategory == "U")
                drNew["parent_objid"] = "50";
              else
                drNew["parent_objid"] = s_toobject;
            }
          }
          else
            drNew["parent_objid"] = s_toobject;

          // The row is added only after parent_objid has been set in every branch.
          oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drNew);

          #region Copy Individ, Techproperties
          // Each related table is copied the same way: every row is duplicated except its objid
          // column.
          tblEquip = null;
          tblEquip = ds_object.Tables["t137uts_tekn"];
          foreach (DataRow dr in tblEquip.Rows)
          {
            DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();

            foreach (DataColumn dc in tblEquip.Columns)
            {
              if (dc.ColumnName.ToLower() == "objid") continue;
              drn2[dc.ColumnName] = dr[dc.ColumnName];
            }
            oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
          }
          #endregion

          #region Copy Budget
          tblEquip = null;
          tblEquip = ds_object.Tables["t85budsjett"];
          foreach (DataRow dr in tblEquip.Rows)
          {
            DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();

            foreach (DataColumn dc in tblEquip.Columns)
            {
              if (dc.ColumnName.ToLower() == "objid") continue;
              drn2[dc.ColumnName] = dr[dc.ColumnName];
            }
            oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
          }
          #endregion

          #region Copy Damagepart
          tblEquip = null;
          tblEquip = ds_object.Tables["t15erstatnings_del"];
          foreach (DataRow dr in tblEquip.Rows)
          {
            DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();

            foreach (DataColumn dc in tblEquip.Columns)
            {
              if (dc.ColumnName.ToLower() == "objid") continue;
              drn2[dc.ColumnName] = dr[dc.ColumnName];
            }
            oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
          }
          #endregion

          #region Copy Document, Image
          tblEquip = null;
          tblEquip = ds_object.Tables["t114dok_utstyr_i"];
          foreach (DataRow dr in tblEquip.Rows)
          {

            DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();
					
            foreach (DataColumn dc in tblEquip.Columns)
            {
              if (dc.ColumnName.ToLower() == "objid") continue;
              drn2[dc.ColumnName] = dr[dc.ColumnName];
            }
            oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
          }

          tblEquip = null;
          tblEquip = ds_object.Tables["t114dok_utstyr_d"];
          foreach (DataRow dr in tblEquip.Rows)
          {
            DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();
					
            foreach (DataColumn dc in tblEquip.Columns)
            {
              if (dc.ColumnName.ToLower() == "objid") continue;
              drn2[dc.ColumnName] = dr[dc.ColumnName];
            }
            oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
          }
          #endregion

          #region Copy RCM
          tblEquip = null;
          tblEquip = ds_object.Tables["rel_rcm_objekt_eq"];
          foreach (DataRow dr in tblEquip.Rows)
          {
            // Rows tagged ANALYSE come from the t163rcm_analyse part of GetData's union query, so
            // only related-object rows are copied.
            if (dr["obj_kategori"].ToString() == "ANALYSE") continue;
            DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();
					
            foreach (DataColumn dc in tblEquip.Columns)
            {
              if (dc.ColumnName.ToLower() == "objectid") continue;
              drn2[dc.ColumnName] = dr[dc.ColumnName];
            }
            oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
          }
          #endregion

          #region Copy Condition
          // Conditions are copied only on request, without objectid, uts_objectid or any column
          // whose name ends in "string".
          if (b_cpycond)
          {
            tblEquip = null;
            tblEquip = ds_object.Tables["t160tilstander"];
            foreach (DataRow dr in tblEquip.Rows)
            {
              DataRow drn2 = oCopiedObject.DSObject.Tables[tblEquip.TableName].NewRow();
					
              foreach (DataColumn dc in tblEquip.Columns)
              {
                if (dc.ColumnName.ToLower() == "objectid") continue;
                if (dc.ColumnName.ToLower() == "uts_objectid") continue;
                if (dc.ColumnName.ToLower().EndsWith("string")) continue;
                drn2[dc.ColumnName] = dr[dc.ColumnName];
              }
              oCopiedObject.DSObject.Tables[tblEquip.TableName].Rows.Add(drn2);
            }
          }
          #endregion

          // Save writes the equipment and all rows added above. On failure it throws, so nothing
          // is recorded in al_copiedobjects.
          s_Result = oCopiedObject.Save();
          if (s_Result != "OK")
            throw(new cDBException(s_Result));

          s_newequipid = oCopiedObject.ObjectID;

          // The copied pair is recorded with type "U" whatever the source category.
          al_copiedobjects.Add(new CopiedObjects(ObjectID, s_newequipid, "U", null, null));

          #region Copy Job Specs
          // Job specifications are copied after Save because they need s_newequipid. An error here
          // is returned even though the equipment copy is already saved.
          if (b_cpyjs)
          {
            DataSet ds_objectcopy = new DataSet();
            s_Result = activeconn.GetDataSet(ref ds_objectcopy, "t29jobb_spesifikasjon", "select objectid from t29jobb_spesifikasjon where objid = " + ObjectID);
            if (s_Result != "OK")
              throw(new cDBException(s_Result));
            if (ds_objectcopy.Tables.Count > 0 && ds_objectcopy.Tables[0].Rows.Count > 0)
            {
              foreach (DataRow drSpes in ds_objectcopy.Tables[0].Rows)
              {
                WELDEBEX.cJobSpes.CopyJobSpesToEquipment(activeconn, cFunctions.ObjectIdToString(drSpes["objectid"]), s_newequipid, b_cpyjscond, false);
              }
            }
            ds_objectcopy.Dispose();
          }
          #endregion
        }
      }
    }
    catch (cDBException dbe)
    {
      // Both kinds of error are turned into the returned string, so callers must compare the
      // result with "OK".
      s_Result = dbe.JTMessage;
    }
    catch (Exception e)
    {
      s_Result = e.Message;
    }
    finally
    {

    }
    return s_Result;
  }

  /// <summary>
  /// Removes the rows but keeps the tables, so their schema stays in ds_object.
  /// DataRowCollection.Clear removes rows outright rather than marking them deleted.
  /// </summary>
  public void ClearBudgetCosts()
  {
    if (ds_object.Tables.Contains("t85budsjett"))
      ds_object.Tables["t85budsjett"].Rows.Clear();
    if (ds_object.Tables.Contains("kostnader"))
      ds_object.Tables["kostnader"].Rows.Clear();
  }

	/// <summary>
	/// Passes ds_object by reference so oBudgetCosts can add or replace tables in it.
	/// </summary>
	public void GetBudgetCosts()
	{
    oBudgetCosts.GetEquipCostData(ref ds_object, ObjectID);
	}

	public void DeleteOneRow_Objrelasjoner(string s_objid, string s_rel_objid)
	{
		oRelTables.DeleteOneRow_Objrelasjoner(s_objid, s_rel_objid);
	}
  #endregion

  #region Methods overriden from cObject

  /// <summary>
  /// Loads the equipment identified by s_nodecode and, only if it exists, all related tables.
  /// sobjectid keeps the raw input, while every query uses the validated, trimmed id. When no
  /// equipment row is found, nothing else is loaded and the level and category fields keep their
  /// previous values.
  /// </summary>
  public override void GetData(string s_nodecode)
  {
    string s_result = "OK";
    try
    {
      sobjectid = s_nodecode;

      s_nodecode = NumericObjectId(s_nodecode);

      ObjectTableName = "utstyr";

      s_result = activeconn.GetDataSet(ref ds_object, "utstyr", "select " + EquipmentFields + " from utstyr where objid = " + s_nodecode);
      if(s_result != "OK")
        throw(new cDBException(s_result));

      if(ds_object.Tables["utstyr"].Rows.Count > 0)
      {
        // The parent code table is reused and cleared rather than recreated. b_proparent is set to
        // true when codes are found, but nothing here resets it to false.
        if (ht_parentcodes == null)
          ht_parentcodes = new ParentCodes();
        else
          ht_parentcodes.Clear();

        cCommonSQL.SetParentCodes(ds_object.Tables["utstyr"].Rows[0], null, ref ht_parentcodes);

        if (ht_parentcodes.Count > 0)
          b_proparent = true;

        s_result = activeconn.GetDataSet(ref ds_object, "t137uts_tekn", oRelTables.Select_t137uts_tekn + " where objid = " + s_nodecode);
        if(s_result != "OK")
          throw(new cDBException(s_result));

        // Budget, media and documents are loaded only with the matching select privilege, so those
        // tables can be absent from ds_object.
        if (cStartData.CheckSelectPriv("budsjett"))
        {
          s_result = oRelTables.GetBudget(ref ds_object, "t85budsjett_obj", s_nodecode);
          if(s_result != "OK")
            throw(new cDBException(s_result));
        }

		s_result = oRelTables.GetConditions(ref ds_object, false, s_nodecode);
        if(s_result != "OK")
          throw(new cDBException(s_result));

			#region Messages
        // Loads messages whose status is other than 'L'; rel_object is compared as quoted text.
        s_result = activeconn.GetDataSet(ref ds_object, "t247varsel", oRelTables.Select_t247varsel + " where status not in ('L') and rel_object = '" + s_nodecode + "'");
        if(s_result != "OK")
          throw(new cDBException(s_result));
		  
			#endregion

        s_result = activeconn.GetDataSet(ref ds_object, "t15erstatnings_del", oRelTables.Select_t15erstatnings_del 
          + " where objid = " + s_nodecode);
        if(s_result != "OK")
          throw(new cDBException(s_result));

        if (cStartData.CheckSelectPriv("media"))
        {
          // Images are documents with a non-zero image_id or registered as BILDESERIE. nvl treats
          // a null image_id as 0 and a null reg_som as DOKUMENT.
          s_result = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr_i", oRelTables.Select_t114dok_utstyr + " where objid = " + s_nodecode +
            " and dok_ref in (select dok_ref from t110dok_dokument where nvl(image_id,0) <> 0 or nvl(reg_som,'DOKUMENT') = 'BILDESERIE')");
          if (s_result != "OK")
          throw(new cDBException(s_result));
        }

				#region Documents
        if (cStartData.CheckSelectPriv("dokument"))
        {
          // For this customer id, when departments are set, documents are further limited to the
          // ValidDepartments condition or a null jobbkat_k.
          if (cStartData.CustomerID == "2001" && cStartData.ValidDepartments.Length > 0)
          {
            s_result = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr_d", oRelTables.Select_t114dok_utstyr + " where objid = " + s_nodecode +
              " and (dok_ref) in (select dok_ref from t110dok_dokument where (nvl(image_id,0) = 0 and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE'))" +
							" and (" + cStartData.ValidDepartments + " or (jobbkat_k is null)))");
            if (s_result != "OK")
              throw(new cDBException(s_result));
          }
          else
          {
						
						// Plain documents are the complement of the image set: image_id is 0 and
						// the type is neither BILDE nor BILDESERIE.
						s_result = activeconn.GetDataSet(ref ds_object, "t114dok_utstyr_d", oRelTables.Select_t114dok_utstyr + " where objid = " + s_nodecode +
            	" and (dok_ref) in (select dok_ref from t110dok_dokument where nvl(image_id,0) = 0 and nvl(reg_som,'DOKUMENT') not in ('BILDE', 'BILDESERIE'))");
            
						if (s_result != "OK")
            	throw(new cDBException(s_result));
          }
        }
			  #endregion

        #region Resources
        s_result = oRelTables.GetResources(ref ds_object, false, s_nodecode);
        if(s_result != "OK")
          throw(new cDBException(s_result));
        #endregion

        #region Getting RCM
        // The union tags this equipment's analyses as ANALYSE beside its related RCM objects;
        // CopyEquipment skips the tagged rows.
        s_result = activeconn.GetDataSet(ref ds_object, "rel_rcm_objekt_eq", "select analyse_id, objid as objectid, 'ANALYSE' as obj_kategori from t163rcm_analyse where objid = " + s_nodecode + 
          " union " + oRelTables.Select_rel_rcm_objekt + " where objectid = " + s_nodecode);
        if(s_result != "OK")
          throw(new cDBException(s_result));
        #endregion

        s_result = activeconn.GetDataSet(ref ds_object, "objrelasjoner", oRelTables.Select_objrelasjoner + " where objid = " + s_nodecode);
        if(s_result != "OK")
          throw(new cDBException(s_result));

			#region Getting accounting journal entries
      // Only entries whose voucher has status GOD are loaded.
      s_result = activeconn.GetDataSet(ref ds_object, "t156konteringselement", oRelTables.Select_t156konteringselement + 
				" where jobt_objectid = " + s_nodecode + " and objectid in (select objectid from t155konteringsbilag where status = 'GOD')");
        if(s_result != "OK")
          throw(new cDBException(s_result));
			#endregion
        
        if(ds_object.Tables["utstyr"].Rows.Count > 0)
        {
          // A null nivaa converts to an empty string, which makes Convert.ToInt32 throw, and that
          // is caught by the general handler.
          i_objectlevel = Convert.ToInt32(ds_object.Tables["utstyr"].Rows[0]["nivaa"].ToString());
          sobjcategory = ds_object.Tables["utstyr"].Rows[0]["kategori"].ToString();
          sobjproptype = ds_object.Tables["utstyr"].Rows[0]["utstyr_k"].ToString();
        }	
      }
    }
    catch (cDBException dbe)
    {
      cUserMessage.ShowMessage(dbe.JTMessage);
    }
    catch (Exception e)
    {
      cUserMessage.ExceptionHandling(e);
    }
    finally
    {
    }
  }

  /// <summary>
  /// Forwards to the overload with arguments 0, true and an empty string.
  /// </summary>
  public override string DeleteData()
  {
    return DeleteData(0, true, "");
  }
  #endregion
  
}
// .............................................................[END CLASS]
}
