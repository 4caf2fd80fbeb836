/*
 * Fetches jobs with systemstatus 'L' for one object, or for every object picked by an equipment
 * filter, whose start date lies in a date range, into the job dataset, then marks the object as a
 * DETREP/DET_EQHIST report on t24jobb_historikk. The where and sort lists become a cReportParams
 * that supplies the object id, the equipment flag and both dates. A non-OK database reply is
 * raised as cDBException and rethrown to the caller.
 */
using System;
using System.Collections;
using DevExpress.XtraReports.UI;
using JTUserMessage;
using JTDBConn;
using WELDEBEX;

namespace JTReports
{
  public class cReportHistoryOneObject : cObject
  {

    public cReportHistoryOneObject(cDBConn conn,
				   ArrayList al_where,
				   ArrayList al_sort) {

      string strResponse = "OK";

      try { 

	cReportParams p = new cReportParams(al_where,al_sort);

	activeconn = conn;

	ds_object = cJob.JobDataSet();

	// With an empty Objectid no query runs, so the dataset stays empty but the report fields below
	// are still set.
	if (p.Objectid.Length > 0) {

	  string sSelect = "";

	  if (p.EquipAccu) {

	    cNodeType node = new cNodeType();
	    node.NodeCode = p.Objectid;
	    // The returned filter is pasted unquoted as the where clause of the utstyr subquery.
	    string efilt = cJTGetDataLists.GetEquipCode(conn,node);

	    sSelect = cJob.JobSelect 
	      + " where systemstatus = 'L' and objid in (select objid from utstyr u where "+efilt+")";
	  }
	  else {

	    // Doubling single quotes keeps the id a literal, so O'B is sent as 'O''B'.
	    sSelect = cJob.JobSelect 
	      + " where systemstatus = 'L' and objid = '" + p.Objectid.Replace("'", "''") + "'";
	  }

	  // Dates are compared as Julian day numbers, so the time of day is ignored and both ends are
	  // inclusive; FraDato = TilDato returns that single day.
	  strResponse = activeconn.GetDataSet(ref ds_object,"t24jobb_historikk",
					      sSelect
					      + " and to_number(to_char(pabegynt_dato,'J')) >= to_number(to_char(to_date('" 
					      + p.FraDato.ToString("dd.MM.yyyy") 
					      + "','dd.mm.yyyy'),'J'))"
					      + " and to_number(to_char(pabegynt_dato,'J')) <= to_number(to_char(to_date('" 
					      + p.TilDato.ToString("dd.MM.yyyy") 
					      + "','dd.mm.yyyy'),'J'))"
					      + " order by to_char(pabegynt_dato,'J'), navn");
	  if (strResponse != "OK") {
	    throw new cDBException(strResponse);
	  }

	}

	ObjectCategory	= "DETREP";
	ObjectVariant	= "DET_EQHIST";

	ObjectTableName	= "t24jobb_historikk";

	ObjectLevel	= 1;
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
