/*
 * Maps three database tables, t45reserve_del, t142mottak and t45reserve_del_pa_lager, to ADO.NET
 * DataTables and saves their rows through the shared activeconn object. Set_..._Command methods
 * register a SQL statement with ? placeholders, followed by one parameter per placeholder in the
 * same order. The _DataSet methods add an empty typed table whose name the save methods look up. A
 * save method finds its table in the DataSet and stamps audit columns (and a tick timestamp or a
 * sequential melding_id) on Added or Modified rows. It then builds its command right before
 * handing the table to activeconn, and returns "OK" or an error text.
 */
using System;
using JTDBConn;
using JTLib;
using JTUserMessage;
using System.Data;
using System.Windows.Forms;

namespace WELDEBEX
{
   public partial class cRelTables :IDisposable
   {

       #region delete t45reserve_del add ...

      /// <summary>
      /// Builds the update command for t45reserve_del on activeconn. Each ? in the SQL is matched
      /// by one registered parameter in the same order: 40 set values followed by the two where
      /// values, 42 in all. Adding a column means adding it at the same position in both the string
      /// and the parameter list. The where clause matches on timestamp as well as resdel_k, so the
      /// update touches no row whose stored timestamp differs from the value bound last.
      /// </summary>
      public void Set_t45reserve_del_UpdateCommand()
      {
         try
         {
            string SQL;
            SQL = "Update t45reserve_del set resdel_k = ?,navn = ?,status = ?,statusdato = ?,kritikalitet = ?,lev_k = ?,kategori = ?," +
                "lang_beskrivelse = ?,altlev = ?,utstyr_k = ?,fabrikat = ?,type_bet = ?,serienr = ?,enhet = ?,pris = ?,valuta_k = ?," +
                "prisdato = ?,levtid = ?,alt_k = ?,sertifikat = ?,vdlhold_k = ?,tegnnr = ?,vekt = ?,fabrikat_nr = ?,modell_nr = ?," +
                "lager_k = ?,inst_k = ?,tek_data = ?,elnummer1 = ?,elnummer2 = ?,elnummer3 = ?,merknad = ?,pos_nr = ?,holdbarhet = ?," + "image_id = ?," +
                "opprettet_av = ?,opprettet_dato = ?,endret_av = ?,endret_dato = ?,timestamp = ?" +
                " where resdel_k = ? and timestamp = ?";

            // The command text is set first; every parameter call that follows names "Update", the
            // same kind as this command.
            activeconn.NewUpdateCommand(SQL);
            // resdel_k is registered here through NewParameterNew for the set list and again at
            // the end through NewParameterOld for the where clause. The set list can therefore
            // write a key value different from the one bound to the where clause.
            activeconn.NewParameterNew("Update", "resdel_k", "varchar2", 255);
            activeconn.NewParameter("Update", "navn", "varchar2", 255);
            activeconn.NewParameter("Update", "status", "varchar2", 30);
            activeconn.NewParameter("Update", "statusdato", "date", 70);
            activeconn.NewParameter("Update", "kritikalitet", "varchar2", 30);
            activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
            activeconn.NewParameter("Update", "kategori", "varchar2", 255);
            activeconn.NewParameter("Update", "lang_beskrivelse", "varchar2", 4000);
            activeconn.NewParameter("Update", "altlev", "varchar2", 500);
            activeconn.NewParameter("Update", "utstyr_k", "varchar2", 30);
            activeconn.NewParameter("Update", "fabrikat", "varchar2", 255);
            activeconn.NewParameter("Update", "type_bet", "varchar2", 255);
            activeconn.NewParameter("Update", "serienr", "varchar2", 255);
            activeconn.NewParameter("Update", "enhet", "varchar2", 30);
            activeconn.NewParameter("Update", "pris", "double", 0);
            activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
            activeconn.NewParameter("Update", "prisdato", "date", 70);
            activeconn.NewParameter("Update", "levtid", "int", 0);
            activeconn.NewParameter("Update", "alt_k", "varchar2", 30);
            activeconn.NewParameter("Update", "sertifikat", "varchar2", 60);
            activeconn.NewParameter("Update", "vdlhold_k", "varchar2", 10);
            activeconn.NewParameter("Update", "tegnnr", "varchar2", 30);
            activeconn.NewParameter("Update", "vekt", "double", 0);
            activeconn.NewParameter("Update", "fabrikat_nr", "varchar2", 255);
            activeconn.NewParameter("Update", "modell_nr", "varchar2", 255);
            activeconn.NewParameter("Update", "lager_k", "varchar2", 10);
            activeconn.NewParameter("Update", "inst_k", "varchar2", 10);
            activeconn.NewParameter("Update", "tek_data", "varchar2", 2000);
            activeconn.NewParameter("Update", "elnummer1", "varchar2", 2);
            activeconn.NewParameter("Update", "elnummer2", "varchar2", 3);
            activeconn.NewParameter("Update", "elnummer3", "varchar2", 2);
            activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
            activeconn.NewParameter("Update", "pos_nr", "varchar2", 255);
            activeconn.NewParameter("Update", "holdbarhet", "varchar2", 255);
            activeconn.NewParameter("Update", "image_id", "int", 0 );

            activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
            activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
            activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
            activeconn.NewParameter("Update", "endret_dato", "date", 70);

            // timestamp is the last set value. Save_t45reserve_del_update writes a fresh JTTicks
            // string into it for each Modified row before this command runs, so every saved change
            // stores a new value that the next update's where clause must match.
            activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
            // These two feed the where clause in the order resdel_k then timestamp, matching the
            // two trailing placeholders.
            activeconn.NewParameterOld("Update", "resdel_k", "varchar2", 255);
            activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
         }
         catch (Exception e)
         {
         }
      }

      /// <summary>
      /// Adds an empty t45reserve_del table to the given DataSet, with one typed column for each of
      /// the 40 columns in the update's set list. The table name is the key the
      /// Save_t45reserve_del_ methods look up; renaming it would make them find null and return
      /// "OK" without writing. DataTableCollection.Add throws DuplicateNameException if the DataSet
      /// already holds a table with this name; the catch absorbs it and the existing table stays.
      /// </summary>
      public void t45reserve_del_DataSet(ref DataSet ds_object)
      {
         try
         {
            DataTable dt_object = new DataTable("t45reserve_del");
            dt_object.Columns.Add(new DataColumn("resdel_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("navn", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("status", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("statusdato", typeof(System.DateTime)));
            dt_object.Columns.Add(new DataColumn("kritikalitet", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("lev_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("kategori", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("lang_beskrivelse", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("altlev", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("utstyr_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("fabrikat", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("type_bet", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("serienr", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("enhet", typeof(System.String)));
            // pris and vekt are Double, and levtid and image_id are Int32, in line with the double
            // and int parameter types of the update command.
            dt_object.Columns.Add(new DataColumn("pris", typeof(System.Double)));
            dt_object.Columns.Add(new DataColumn("valuta_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("prisdato", typeof(System.DateTime)));
            dt_object.Columns.Add(new DataColumn("levtid", typeof(System.Int32)));
            dt_object.Columns.Add(new DataColumn("alt_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("sertifikat", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("vdlhold_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("tegnnr", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("vekt", typeof(System.Double)));
            dt_object.Columns.Add(new DataColumn("fabrikat_nr", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("modell_nr", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("lager_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("inst_k", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("tek_data", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("elnummer1", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("elnummer2", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("elnummer3", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("merknad", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("pos_nr", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("holdbarhet", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("image_id", typeof(System.Int32)));

            dt_object.Columns.Add(new DataColumn("opprettet_av", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("opprettet_dato", typeof(System.DateTime)));
            dt_object.Columns.Add(new DataColumn("endret_av", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime)));

            dt_object.Columns.Add(new DataColumn("timestamp", typeof(System.String)));
            ds_object.Tables.Add(dt_object);
         }
         catch (Exception e)
         {
         }
      }

		/// <summary>
		/// Passes the whole t45reserve_del table to activeconn.DeleteFromTable; which rows it
		/// removes is decided by that call. Returns "OK" when the DataSet has no such table, and
		/// otherwise the text from DeleteFromTable or the message of a caught exception.
		/// cDBException is caught first so its JTMessage is used instead of the generic Message.
		/// </summary>
		public string Save_t45reserve_del_delete(ref DataSet ds)
		{
			string RetMessage = "OK";
			try
			{
				// DataTableCollection's string indexer returns null for an unknown name, which the
				// check below turns into an "OK" result with nothing deleted.
				DataTable dt_readtable = ds.Tables["t45reserve_del"];

				if (dt_readtable != null)
				{
					// The delete command is built immediately before use, as every save method
					// here does, so the command activeconn runs is the one for this table.
					Set_t45reserve_del_DeleteCommand();
					RetMessage = activeconn.DeleteFromTable(ref dt_readtable);
				}
			}
			catch (cDBException en_dB)
			{
				RetMessage = en_dB.JTMessage;
			}
			catch (Exception e)
			{
				RetMessage = e.Message;
			}
			finally
			{

			}

			return RetMessage;
		}

      /// <summary>
      /// Stamps each Added row with a tick-based timestamp, the current user and the current time,
      /// then builds the insert command and passes the whole table to activeconn.InsertIntoTable.
      /// The result is "OK" if the table is absent, and otherwise whatever InsertIntoTable or a
      /// caught exception reports.
      /// </summary>
      public string Save_t45reserve_del_insert(ref DataSet ds_object)
      {
         string RetMessage = "OK";
         try
         {
            DataTable dt_writetable = ds_object.Tables["t45reserve_del"];
            if (dt_writetable != null)
            {
               DataRow dr;

					for (int j = 0; j < dt_writetable.Rows.Count; j++)
					{
						dr = dt_writetable.Rows[j];

						// Only rows in the Added state are stamped, so rows loaded from the
						// database or already modified keep their audit values.
						if (dr.RowState == DataRowState.Added)
						{
							// This is the timestamp value that Set_t45reserve_del_UpdateCommand
							// compares in its where clause on a later update of the row.
							dr["timestamp"] = cFunctions.JTTicks().ToString();
							dr["opprettet_av"] = cStartData.JTUser;
							dr["opprettet_dato"] = DateTime.Now;
							// Setting values on an Added row leaves it in the Added state, so
							// InsertIntoTable still sees it as new after EndEdit.
							dr.EndEdit();
						}
					}
					Set_t45reserve_del_InsertCommand();
               // Whatever InsertIntoTable returns replaces the initial "OK".
               RetMessage = activeconn.InsertIntoTable(ref dt_writetable);
            }
         }
         catch (cDBException en_dB)
         {
            RetMessage = en_dB.JTMessage;
         }
         catch (Exception e)
         {
            RetMessage = e.Message;
         }
         finally
         {

         }

         return RetMessage;
      }


      /// <summary>
      /// Same flow as the insert, but for rows in the Modified state. Each of those rows gets a new
      /// timestamp and the endret_av and endret_dato audit values before UpdateTable runs. The
      /// update command then sets that new timestamp where resdel_k and the timestamp bound through
      /// NewParameterOld match.
      /// </summary>
      public string Save_t45reserve_del_update(ref DataSet ds_object)
      {
         string RetMessage = "OK";
         try
         {
            DataTable dt_writetable = ds_object.Tables["t45reserve_del"];
            if (dt_writetable != null)
            {
               DataRow dr;

					for (int j = 0; j < dt_writetable.Rows.Count; j++)
					{
						dr = dt_writetable.Rows[j];

						// Added and Deleted rows pass through unchanged, and opprettet_av and
						// opprettet_dato keep whatever the row already holds.
						if (dr.RowState == DataRowState.Modified)
						{
							dr["timestamp"] = cFunctions.JTTicks().ToString();
							dr["endret_av"] = cStartData.JTUser;
							dr["endret_dato"] = DateTime.Now;
							dr.EndEdit();
						}
					}

					Set_t45reserve_del_UpdateCommand();
               RetMessage = activeconn.UpdateTable(ref dt_writetable);
            }
         }
         catch (cDBException en_dB)
         {
            RetMessage = en_dB.JTMessage;
         }
         catch (Exception e)
         {
            RetMessage = e.Message;
         }
         finally
         {

         }

         return RetMessage;
      }



       #endregion

        #region delete t142mottak add update

      public static string Fields_t142mottak
      {
         get
         {
            return fields_t142mottak;
         }
      }

      /// <summary>
      /// Lists the same 31 columns, in the same order, as the table built by t142mottak_DataSet and
      /// the insert command, and has no where clause.
      /// </summary>
      public static string Select_t142mottak
      {
         get
         {
            return "select melding_id,overskrift,dato," +
               "bruker,bruker_txt,bruker_resp,status,statusdato," +
               "forkastet,forkast_id,arbord_txt,objectid,plassering,avventes,endret_id," +
               "kilde,type,prioritet,viktig,vis_web," +
               "kategori,arsak," +
               "disiplin,avd,fra_person,fra_tlf,fra_epost" +
               ",opprettet_av,opprettet_dato,endret_av,endret_dato from t142mottak";

         }
      }


      /// <summary>
      /// Returns one more than the highest melding_id in t142mottak. activeconn.GetInteger fills
      /// next_id by reference; a result other than "OK" is turned into a cDBException and shown to
      /// the user through cUserMessage. The finally block adds one on every path. With a stored
      /// maximum of 41 it returns 42; if next_id stays at its starting value of 1 after a failure,
      /// it returns 2.
      /// </summary>
      public int GetNextMottakNr()
      {
         string errMessage = "OK";
         int next_id = 1;
         try
         {
				// Anything but "OK" from GetInteger is treated as failure by the check below.
				errMessage = activeconn.GetInteger("select max(melding_id) from t142mottak", ref next_id);
				if (errMessage != "OK")
				{
					throw new cDBException(errMessage);
				}
			}
         catch(cDBException dbe)
         {
				// Database errors are shown to the user here rather than passed to the caller, so
				// Save_t142mottak_insert still goes on to insert using the fallback number.
				cUserMessage.ShowMessage(dbe.JTMessage);
			}
         catch (Exception e)
         {

         }
         finally
         {
            // Incrementing in finally rather than after the try means the error paths also yield
            // an incremented value.
            next_id++;
         }

         return next_id;
      }


      /// <summary>
      /// Deletes by melding_id alone; the single where parameter is registered through
      /// NewParameterOld.
      /// </summary>
      public void Set_t142mottak_DeleteCommand()
      {
         try
         {
            string SQL;
            SQL = "Delete from t142mottak where melding_id = ?";

            activeconn.NewDeleteCommand(SQL);
            activeconn.NewParameterOld("Delete", "melding_id", "varchar2", 30);
         }
         catch (Exception e)
         {
         }
      }

      /// <summary>
      /// Builds the insert for t142mottak with one parameter per column, registered in the same
      /// order as the column list and the placeholders. melding_id is bound from the row, so
      /// Save_t142mottak_insert assigns it before this command runs.
      /// </summary>
      public void Set_t142mottak_InsertCommand()
      {
         try
         {
            string SQL;
            SQL = "insert into t142mottak (melding_id,overskrift,dato,bruker,bruker_txt,bruker_resp,status,statusdato,forkastet,"+
            "forkast_id,arbord_txt,objectid,plassering,avventes,endret_id,kilde,type,prioritet,viktig,vis_web,kategori,arsak,disiplin,avd,fra_person,fra_tlf,fra_epost,opprettet_av,opprettet_dato,endret_av,endret_dato) " +
            "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            activeconn.NewInsertCommand(SQL);
            activeconn.NewParameter("Insert", "melding_id", "int", 0);
            activeconn.NewParameter("Insert", "overskrift", "varchar2", 255);
            activeconn.NewParameter("Insert", "dato", "date", 70);
            activeconn.NewParameter("Insert", "bruker", "varchar2", 10);
            activeconn.NewParameter("Insert", "bruker_txt", "varchar2", 2000);
            activeconn.NewParameter("Insert", "bruker_resp", "varchar2", 2000);
            activeconn.NewParameter("Insert", "status", "varchar2", 30);
            activeconn.NewParameter("Insert", "statusdato", "date", 70);
            activeconn.NewParameter("Insert", "forkastet", "varchar2", 1);
            activeconn.NewParameter("Insert", "forkast_id", "varchar2", 10);
            activeconn.NewParameter("Insert", "arbord_txt", "varchar2", 2000);
            activeconn.NewParameter("Insert", "objectid", "int", 0);
            activeconn.NewParameter("Insert", "plassering", "varchar2", 255);
            activeconn.NewParameter("Insert", "avventes", "date", 1);
            activeconn.NewParameter("Insert", "endret_id", "int", 10);
            activeconn.NewParameter("Insert", "kilde", "varchar2", 1);
            activeconn.NewParameter("Insert", "type", "varchar2", 1);
            activeconn.NewParameter("Insert", "prioritet", "varchar2", 1);
            activeconn.NewParameter("Insert", "viktig", "varchar2", 1);
            activeconn.NewParameter("Insert", "vis_web", "varchar2", 1);
            activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
            activeconn.NewParameter("Insert", "arsak", "varchar2", 10);
            activeconn.NewParameter("Insert", "disiplin", "varchar2", 10);
            activeconn.NewParameter("Insert", "avd", "varchar2", 10);
            activeconn.NewParameter("Insert", "fra_person", "varchar2", 255);
            activeconn.NewParameter("Insert", "fra_tlf", "varchar2", 255);
            activeconn.NewParameter("Insert", "fra_epost", "varchar2", 255);
            activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
            activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
            activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
            activeconn.NewParameter("Insert", "endret_dato", "date", 70);
         }
         catch (Exception e)
         {
         }
      }



    /// <summary>
    /// The update is keyed on melding_id only and has no timestamp column. Unlike the
    /// t45reserve_del update, its where clause does not compare any value that changes on each
    /// save. There are 31 set values plus one where value, so 32 parameters.
    /// </summary>
    public void Set_t142mottak_UpdateCommand()
    {
      try
      {
        string SQL;
        SQL = "Update t142mottak set melding_id = ?,overskrift = ?,dato = ?,bruker = ?,bruker_txt = ?,bruker_resp = ?,status = ?," +
        "statusdato = ?,forkastet = ?,forkast_id = ?,arbord_txt = ?,objectid = ?,plassering = ?,avventes = ?,endret_id = ?," +
        "kilde = ?,type = ?,prioritet = ?,viktig = ?,vis_web = ?,kategori = ?,arsak = ?,disiplin = ?,avd = ?,"+
        "fra_person = ?,fra_tlf = ?,fra_epost = ?,opprettet_av = ?,opprettet_dato = ?,endret_av = ?,endret_dato = ?" +
        " where melding_id = ?";

        activeconn.NewUpdateCommand(SQL);
        // melding_id is both set and matched: the set value is registered through NewParameterNew
        // here, and the where value through NewParameterOld at the end.
        activeconn.NewParameterNew("Update", "melding_id", "int", 0);
        activeconn.NewParameter("Update", "overskrift", "varchar2", 255);
        activeconn.NewParameter("Update", "dato", "date", 70);
        activeconn.NewParameter("Update", "bruker", "varchar2", 10);
        activeconn.NewParameter("Update", "bruker_txt", "varchar2", 2000);
        activeconn.NewParameter("Update", "bruker_resp", "varchar2", 2000);
        activeconn.NewParameter("Update", "status", "varchar2", 30);
        activeconn.NewParameter("Update", "statusdato", "date", 70);
        activeconn.NewParameter("Update", "forkastet", "varchar2", 1);
        activeconn.NewParameter("Update", "forkast_id", "varchar2", 10);
        activeconn.NewParameter("Update", "arbord_txt", "varchar2", 2000);
        activeconn.NewParameter("Update", "objectid", "int", 0);
        activeconn.NewParameter("Update", "plassering", "varchar2", 255);
        activeconn.NewParameter("Update", "avventes", "date", 1);
        activeconn.NewParameter("Update", "endret_id", "int", 10);
        activeconn.NewParameter("Update", "kilde", "varchar2", 1);
        activeconn.NewParameter("Update", "type", "varchar2", 1);
        activeconn.NewParameter("Update", "prioritet", "varchar2", 1);
        activeconn.NewParameter("Update", "viktig", "varchar2", 1);
        activeconn.NewParameter("Update", "vis_web", "varchar2", 1);
        activeconn.NewParameter("Update", "kategori", "varchar2", 10);
        activeconn.NewParameter("Update", "arsak", "varchar2", 10);
        activeconn.NewParameter("Update", "disiplin", "varchar2", 10);
        activeconn.NewParameter("Update", "avd", "varchar2", 10);
         activeconn.NewParameter("Update", "fra_person", "varchar2", 255);
          activeconn.NewParameter("Update", "fra_tlf", "varchar2", 255);
         activeconn.NewParameter("Update", "fra_epost", "varchar2", 255);


        activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
        activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
        activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
        activeconn.NewParameter("Update", "endret_dato", "date", 70);

        activeconn.NewParameterOld("Update", "melding_id", "int", 0);
      }
      catch (Exception e)
      {
      }
    }



      /// <summary>
      /// Builds the empty t142mottak table in the same column order as Select_t142mottak. It
      /// follows the same name-lookup and duplicate-name behaviour as t45reserve_del_DataSet.
      /// </summary>
      public void t142mottak_DataSet(ref DataSet ds_object)
      {
         try
         {
            DataTable dt_object = new DataTable("t142mottak");
            dt_object.Columns.Add(new DataColumn("melding_id", typeof(System.Int32)));
            dt_object.Columns.Add(new DataColumn("overskrift", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("dato", typeof(System.DateTime)));
            dt_object.Columns.Add(new DataColumn("bruker", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("bruker_txt", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("bruker_resp", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("status", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("statusdato", typeof(System.DateTime)));
            dt_object.Columns.Add(new DataColumn("forkastet", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("forkast_id", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("arbord_txt", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
            dt_object.Columns.Add(new DataColumn("plassering", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("avventes", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("endret_id", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("kilde", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("type", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("prioritet", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("viktig", typeof(System.String)));
             dt_object.Columns.Add(new DataColumn("vis_web", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("kategori", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("arsak", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("disiplin", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("avd", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("fra_person", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("fra_tlf", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("fra_epost", typeof(System.String)));
			
            dt_object.Columns.Add(new DataColumn("opprettet_av", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("opprettet_dato", typeof(System.DateTime)));
            dt_object.Columns.Add(new DataColumn("endret_av", typeof(System.String)));
            dt_object.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime)));
            ds_object.Tables.Add(dt_object);
         }
         catch (Exception e)
         {
         }
      }

		/// <summary>
		/// Same pattern as Save_t45reserve_del_delete, applied to t142mottak: "OK" when the table
		/// is missing, otherwise the DeleteFromTable result or the caught exception text.
		/// </summary>
		public string Save_t142mottak_delete(ref DataSet ds)
		{
			string RetMessage = "OK";
			try
			{
				DataTable dt_readtable = ds.Tables["t142mottak"];

				if (dt_readtable != null)
				{
					Set_t142mottak_DeleteCommand();
					RetMessage = activeconn.DeleteFromTable(ref dt_readtable);
				}
			}
			catch (cDBException en_dB)
			{
				RetMessage = en_dB.JTMessage;
			}
			catch (Exception e)
			{
				RetMessage = e.Message;
			}
			finally
			{

			}

			return RetMessage;
		}

      /// <summary>
      /// Gives every Added row a consecutive melding_id starting at GetNextMottakNr, then stamps
      /// the creator and creation time and inserts the table. The database is asked for the maximum
      /// once, on the first Added row, and later rows count up from it. With a stored maximum of 41
      /// and three new rows, they receive 42, 43 and 44. With no Added rows, GetNextMottakNr is
      /// never called.
      /// </summary>
      public string Save_t142mottak_insert(ref DataSet ds_object)
      {
         string RetMessage = "OK";
         try
         {
            DataTable dt_writetable = ds_object.Tables["t142mottak"];
            if (dt_writetable != null)
            {
               DataRow dr;
               // -1 marks that no id has been fetched yet in this call.
               int new_id = -1;

               for (int j = 0; j < dt_writetable.Rows.Count; j++)
               {
                  dr = dt_writetable.Rows[j];

                  if (dr.RowState == DataRowState.Added)
                  {
                     if (new_id == -1)
                     {
                        new_id = GetNextMottakNr();
                     }
                     dr["melding_id"] = new_id;
                     dr["opprettet_av"] = cStartData.JTUser;
                     dr["opprettet_dato"] = DateTime.Now;
                     dr.EndEdit();
                     // Incremented after each assignment so the next Added row gets the following
                     // number rather than the same one.
                     new_id++;
                  }
               }

               Set_t142mottak_InsertCommand();
               RetMessage = activeconn.InsertIntoTable(ref dt_writetable);
            }
         }
         catch (cDBException en_dB)
         {
            RetMessage = en_dB.JTMessage;
         }
         catch (Exception e)
         {
            RetMessage = e.Message;
         }
         finally
         {

         }

         return RetMessage;
      }


		/// <summary>
		/// Stamps endret_av and endret_dato on Modified rows, then runs the melding_id-keyed
		/// update. No timestamp is refreshed because t142mottak's commands have no such column.
		/// </summary>
		public string Save_t142mottak_update(ref DataSet ds_object)
		{
			string RetMessage = "OK";
			try
			{
				DataTable dt_writetable = ds_object.Tables["t142mottak"];
				if (dt_writetable != null)
				{
					DataRow dr;

					for (int j = 0; j < dt_writetable.Rows.Count; j++)
					{
						dr = dt_writetable.Rows[j];

						if (dr.RowState == DataRowState.Modified)
						{
							dr["endret_av"] = cStartData.JTUser;
							dr["endret_dato"] = DateTime.Now;
							dr.EndEdit();
						}
					}

					Set_t142mottak_UpdateCommand();
					RetMessage = activeconn.UpdateTable(ref dt_writetable);
				}
			}
			catch (cDBException en_dB)
			{
				RetMessage = en_dB.JTMessage;
			}
			catch (Exception e)
			{
				RetMessage = e.Message;
			}
			finally
			{

			}

			return RetMessage;
		}


      #endregion


		#region delete t45reserve_del_pa_lager add/update

		public static string Select_t45reserve_pa_lager_del
		{
			get
			{
				return sel_t45reserve_del_pa_lager;

			}
		}


		/// <summary>
		/// Rows of t45reserve_del_pa_lager are identified by the pair resdel_k and reslager_k. Both
		/// delete parameters are registered with plain NewParameter, in the same order as the two
		/// placeholders.
		/// </summary>
		public void Set_t45reserve_del_pa_lager_DeleteCommand()
		{
			try
			{
				string SQL;
				SQL = "Delete from t45reserve_del_pa_lager where resdel_k = ? and reslager_k = ?";

				activeconn.NewDeleteCommand(SQL);
				activeconn.NewParameter("Delete", "resdel_k", "varchar2", 255);
				activeconn.NewParameter("Delete", "reslager_k", "varchar2", 10);
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Inserts 24 columns through 24 placeholders and 24 parameters registered in matching
		/// order. Adding a column means adding it at the same position in the column list, the
		/// values list and the parameter list.
		/// </summary>
		public void Set_t45reserve_del_pa_lager_InsertCommand()
		{
			try
			{
				string SQL;
				SQL = "insert into t45reserve_del_pa_lager (resdel_k,reslager_k,min_jn,nuant,sjekkdato,maxant,minant," +
					  "utdato,utant,aktivert,ukurant,siste_innkjop,st_pa_lager,st_siste_sjekk,merkelapp_t,reol,seksjon,hylle,skuff"

				+ ",fifo_pris,fifo_valuta,fifo_bestref_k,fifo_bestref_indeks,fifo_rest) "
				+ "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? ,?, ?, ?, ?)";

				activeconn.NewInsertCommand(SQL);
				activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
				activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "min_jn", "varchar2", 3);
				activeconn.NewParameter("Insert", "nuant", "double", 0);
				activeconn.NewParameter("Insert", "sjekkdato", "date", 70);
				activeconn.NewParameter("Insert", "maxant", "double", 0);
				activeconn.NewParameter("Insert", "minant", "double", 0);
				activeconn.NewParameter("Insert", "utdato", "date", 70);
				activeconn.NewParameter("Insert", "utant", "double", 0);
				activeconn.NewParameter("Insert", "aktivert", "varchar2", 2);
				activeconn.NewParameter("Insert", "ukurant", "varchar2", 2);
				activeconn.NewParameter("Insert", "siste_innkjop", "date", 70);
				activeconn.NewParameter("Insert", "st_pa_lager", "int", 0);
				activeconn.NewParameter("Insert", "st_siste_sjekk", "date", 70);
				activeconn.NewParameter("Insert", "merkelapp_t", "varchar2", 500);
				activeconn.NewParameter("Insert", "reol", "varchar2", 10);
				activeconn.NewParameter("Insert", "seksjon", "varchar2", 10);
				activeconn.NewParameter("Insert", "hylle", "varchar2", 10);
				activeconn.NewParameter("Insert", "skuff", "varchar2", 10);
				activeconn.NewParameter("Insert", "fifo_pris", "double", 0);
				activeconn.NewParameter("Insert", "fifo_valuta", "varchar2", 3);
				activeconn.NewParameter("Insert", "fifo_bestref_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "fifo_bestref_indeks", "int", 0);
				activeconn.NewParameter("Insert", "fifo_rest", "double", 0);
						
			}
			catch (Exception e)
			{
			}
		}


		/// <summary>
		/// Both key columns appear in the set list through NewParameterNew and again in the where
		/// clause through NewParameterOld. The set values can therefore give a row a different
		/// resdel_k or reslager_k than the pair used to match it. There are 24 set values plus 2
		/// where values, so 26 parameters.
		/// </summary>
		public void Set_t45reserve_del_pa_lager_UpdateCommand()
		{
			try
			{
				string SQL;
				SQL = "Update t45reserve_del_pa_lager set resdel_k = ?,reslager_k = ?,min_jn = ?,nuant = ?,"
					+ "sjekkdato = ?,maxant = ?,minant = ?,utdato = ?,utant = ?,aktivert = ?,ukurant = ?,siste_innkjop = ?,"
					+ "st_pa_lager = ?,st_siste_sjekk = ?,merkelapp_t = ?,reol = ?,seksjon = ?,hylle = ?,skuff = ?"
					+",fifo_pris = ?,fifo_valuta = ?,fifo_bestref_k = ?,fifo_bestref_indeks = ?,fifo_rest = ?"
					 + " where resdel_k = ? and reslager_k = ?";

				activeconn.NewUpdateCommand(SQL);
				activeconn.NewParameterNew("Update", "resdel_k", "varchar2", 255);
				activeconn.NewParameterNew("Update", "reslager_k", "varchar2", 10);
				activeconn.NewParameter("Update", "min_jn", "varchar2", 3);
				activeconn.NewParameter("Update", "nuant", "double", 0);
				activeconn.NewParameter("Update", "sjekkdato", "date", 70);
				activeconn.NewParameter("Update", "maxant", "double", 0);
				activeconn.NewParameter("Update", "minant", "double", 0);
				activeconn.NewParameter("Update", "utdato", "date", 70);
				activeconn.NewParameter("Update", "utant", "double", 0);
				activeconn.NewParameter("Update", "aktivert", "varchar2", 2);
				activeconn.NewParameter("Update", "ukurant", "varchar2", 2);
				activeconn.NewParameter("Update", "siste_innkjop", "date", 70);
				activeconn.NewParameter("Update", "st_pa_lager", "int", 0);
				activeconn.NewParameter("Update", "st_siste_sjekk", "date", 70);
				activeconn.NewParameter("Update", "merkelapp_t", "varchar2", 500);
				activeconn.NewParameter("Update", "reol", "varchar2", 10);
				activeconn.NewParameter("Update", "seksjon", "varchar2", 10);
				activeconn.NewParameter("Update", "hylle", "varchar2", 10);
				activeconn.NewParameter("Update", "skuff", "varchar2", 10);
				activeconn.NewParameter("Update", "fifo_pris", "double", 0);
				activeconn.NewParameter("Update", "fifo_valuta", "varchar2", 3);
				activeconn.NewParameter("Update", "fifo_bestref_k", "varchar2", 30);
				activeconn.NewParameter("Update", "fifo_bestref_indeks", "int", 0);
				activeconn.NewParameter("Update", "fifo_rest", "double", 0);
				// The where parameters are registered last, resdel_k then reslager_k, matching the
				// two trailing placeholders.
				activeconn.NewParameterOld("Update", "resdel_k", "varchar2", 255);
				activeconn.NewParameterOld("Update", "reslager_k", "varchar2", 10);
			}
			catch (Exception e)
			{
			}
		}
		#endregion

   }
}
