/*
 * Loads job plan rows into a new dataset, keeping the valid_areas and valid_departments conditions
 * and adding optional week, month and year bounds on forfdato. It then marks the object as a
 * DETREP/DET_JOBS report on t100jobbplan. Each bound is added only when its parameter is
 * non-empty. The report fields are set only after the query reply is OK.
 */
using System;
using System.Data;
using System.Collections;
using DevExpress.XtraReports.UI;
using JTUserMessage;
using JTDBConn;
using WELDEBEX;
namespace JTReports
{

  public class cReportJobsPeriod: cObject
  {

    public cReportJobsPeriod(cDBConn conn,
			     ArrayList al_where,
			     ArrayList al_sort) {

      string strResponse = "OK";

      try { 

	cReportParams p = new cReportParams(al_where,al_sort);

	activeconn = conn;

	ds_object = new System.Data.DataSet();

	cJobPlanRow.JobPlanDataSet(ref ds_object);

	string sSelect = cJobPlanRow.JobPlanSelect 
	  + " where valid_areas and valid_departments";

	// This runs before the user bounds are appended, so only the fixed where text is passed to
	// ReplaceSQLText.
	sSelect = cJTGetDataLists.ReplaceSQLText(activeconn,sSelect); //replace SQL-text

	// 'IW' is the ISO week number, and it is compared without the year, so UkeFra 10 with UkeTil
	// 12 matches weeks 10 to 12 of every year unless year bounds are also given.
	if (p.UkeFra.Length > 0) {

	    sSelect = sSelect 
	      + " and to_number(to_char(forfdato,'IW')) >= to_number('" 
	      + p.UkeFra.Replace("'", "''") + "')";
	}
	  
	  if (p.UkeTil.Length > 0) {

	    sSelect = sSelect 
	      + " and to_number(to_char(forfdato,'IW')) <= to_number('" 
	      + p.UkeTil.Replace("'", "''") + "')";
	  }
	  
	  // Month bounds work the same way on the month number alone, so MndFra 3 with MndTil 5
	  // matches March to May of any year.
	  if (p.MndFra.Length > 0) {

	    sSelect = sSelect 
	      + " and to_number(to_char(forfdato,'MM')) >= to_number('" 
	      + p.MndFra.Replace("'", "''") + "')";
	}
	  
	  if (p.MndTil.Length > 0) {

	    sSelect = sSelect 
	      + " and to_number(to_char(forfdato,'MM')) <= to_number('" 
	      + p.MndTil.Replace("'", "''") + "')";
	  }
	  
	  if (p.AarFra.Length > 0) {

	    sSelect = sSelect 
	      + " and to_number(to_char(forfdato,'YYYY')) >= to_number('" 
	      + p.AarFra.Replace("'", "''") + "')";
	  }
	  
	  if (p.AarTil.Length > 0) {

	    sSelect = sSelect 
	      + " and to_number(to_char(forfdato,'YYYY')) <= to_number('" 
	      + p.AarTil.Replace("'", "''") + "')";
	  }
	  
	  // Rows are sorted by day, then utstyr_n, then overskrift.
	  strResponse = activeconn.GetDataSet(ref ds_object,"t100jobbplan",sSelect + " order by to_char(forfdato,'J'), utstyr_n, overskrift");

	  if (strResponse != "OK") {
	    throw new cDBException(strResponse);
	  }

	  ObjectCategory = "DETREP";
	  ObjectVariant  = "DET_JOBS";

	  ObjectTableName = "t100jobbplan";

	  ObjectLevel    = 1;
	  ObjectID	 = "0";

      }
      catch(cDBException) { 
      }
      catch(Exception) {
      }

    }
  }
}
