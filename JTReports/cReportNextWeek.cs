/*
 * Loads the job plan rows due in the week that comes one week after today into a new dataset, and
 * marks the object as a DETREP/DET_JOBS report on t100jobbplan. The where and sort lists passed in
 * are not read; the period comes only from sysdate.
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

  public class cReportNextWeek : cObject
  {
    public cReportNextWeek(cDBConn conn,
			   ArrayList al_where,
			   ArrayList al_sort) {

      string strResponse = "OK";

      try { 

	activeconn = conn;

	ds_object = new System.Data.DataSet();

	cJobPlanRow.JobPlanDataSet(ref ds_object);

	// The week number and the calendar year of forfdato must both equal those of the date seven
	// days after today.
	string sSelect = cJobPlanRow.JobPlanSelect 
	  + " where valid_areas and valid_departments" 
	  + " and to_char(forfdato,'IW') = to_char(sysdate + 7,'IW')" 
	  + " and to_char(forfdato,'YYYY') = to_char(sysdate + 7,'YYYY')";

	sSelect = cJTGetDataLists.ReplaceSQLText(activeconn,sSelect); //replace SQL-text

	strResponse = activeconn.GetDataSet(ref ds_object,"t100jobbplan",sSelect);

	// Any reply other than "OK" is a failure, and the catch below passes it on to the caller.
	if (strResponse != "OK") {
	  throw new cDBException(strResponse);
	}

	ObjectCategory	= "DETREP";
	ObjectVariant	= "DET_JOBS";

	ObjectTableName = "t100jobbplan";

	ObjectLevel     = 1;
	ObjectID	= "0";

      }
      catch(cDBException) { 
	throw;
      }
      catch(Exception) {
	throw;
      }

    }

  }

}
