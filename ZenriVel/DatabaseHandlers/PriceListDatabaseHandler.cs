/*
 * Reads the price list table proleaadd into PriceList objects and writes edited lists back.
 * FetchPriceList keeps the loaded DataTable, a DataSet holding it, and the column mappings in
 * instance fields. SavePriceList changes that same table before saving it, so FetchPriceList must
 * run first on the same instance. SetDataRow copies mapped property values into a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;

using ZenriVel.ExtensionMethods;

using ZenriVel.Model.Contracts;
using ZenriVel.Model.PriceLists;
using ZenriVel.Mappings;

namespace ZenriVel.DatabaseHandlers
{
    public class PriceListDatabaseHandler
    {
        /// <summary>
        /// Table loaded by FetchPriceList; SavePriceList finds, adds and changes rows here.
        /// </summary>
        private DataTable dtPriceList;
        private DataSet dsPriceList;

        /// <summary>
        /// Maps PriceList property names to proleaadd column names; set by FetchPriceList and used
        /// by SetDataRow.
        /// </summary>
        private Dictionary<string, string> priceListMappings;

        // henter prislisten fra database
        public List<PriceList> FetchPriceList()
        {
            priceListMappings = PriceList.PriceListMapping();

            string sql = @"select * "
                        + " from proleaadd";

            dtPriceList = HelpClasses.GetDataTable(sql);

            dsPriceList = new DataSet();
            dsPriceList.Tables.Add(dtPriceList);
            dtPriceList.TableName = "proleaadd";

            if (dtPriceList != null)
            {
                return dtPriceList.ToList<PriceList>(priceListMappings).ToList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Walks every public property by reflection and handles only those with a mapping. A cell
        /// is written only when its string form differs from the value's, with null counting as
        /// empty, so a cell "250" and a value of 250 leave the row as it is.
        /// </summary>
        private void SetDataRow(object contract, DataRow contractDataRow)
        {
            foreach (PropertyInfo propInfo in contract.GetType().GetProperties())
            {
                if (priceListMappings.ContainsKey(propInfo.Name))
                {
                    object contractPropertyValue = propInfo.GetValue(contract, null);

                    if (contractDataRow[priceListMappings[propInfo.Name]].ToString() != (contractPropertyValue == null ? string.Empty : contractPropertyValue.ToString()))
                    {
                        contractDataRow.SetDataCell(priceListMappings[propInfo.Name], contractPropertyValue);
                    }
                }
            }
        }

        // Lagre prisliste 
        public string SavePriceList(List<PriceList> priceList)
        {
            // Holds "OK" on success, otherwise the first database or exception message.
            string retVal = "OK";

            try
            {
                // row for row i prislisten
                foreach (PriceList plist in priceList)
                {
                    // Enkel sjekk om KostnadstypeID er tom!
                    if (plist.CostTypeId == 0)
                    {
                        // Returns at once without saving; rows already changed for earlier entries
                        // stay changed in the in-memory table.
                        return "KostnadstypeID må angis for at prisen kan lagres.";
                    }

                    // finn rader med proleaadd_id som er denne prislisteid
                    DataRow[] rows = dtPriceList.Select("proleaadd_id = " + plist.PriceListId.ToString());

                    DataRow newRow = null;

                    // hvis ikke, opprett rad for prisen
                    if (rows.Length == 0)
                    {
                        // opprett datarad som prisen skal settes inn i
                        newRow = dtPriceList.NewRow();

                        // sett proleaadd_id
                        plist.PriceListId = HelpClasses.NextSequenceId("proleaadd__proleaadd_id");
                        plist.PriceRegulationBy = cStartData.JTUser;
                        plist.PriceRegulationDate = System.DateTime.Now;

                        // sett inn raden i datatabellen
                        dtPriceList.Rows.Add(newRow);
                    }
                    // hvis den fins, finn denne raden
                    else if (rows.Length > 0)
                    {
                        // hent rad
                        newRow = rows[0];
                    }

                    // overfør dataverdier
                    SetDataRow(plist, newRow);
                }              

                // lagre data
                retVal = HelpClasses.DeleteFromTable(dsPriceList, "proleaadd");
                // Delete, insert and update run in that order. A result other than "OK" throws a
                // DatabaseException, which skips the later steps and is returned as its
                // DatabaseMessage.
                if (retVal != "OK")
                    throw new DatabaseException(retVal);

                retVal = HelpClasses.InsertIntoTable(dsPriceList, "proleaadd");
                if (retVal != "OK")
                    throw new DatabaseException(retVal);

                retVal = HelpClasses.UpdateTable(dsPriceList, "proleaadd");
                if (retVal != "OK")
                    throw new DatabaseException(retVal);

            }
            // håndter databasefeil
            catch (DatabaseException ex)
            {
                retVal = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                // Any other exception is reported by its message instead of reaching the caller.
                retVal = ex.Message;
            }

            // returner OK, eller feil
            return retVal;
        }
    }
}
