/*
 * Fetches consumer price index figures over HTTP as a semicolon-separated text table and stores
 * them in the leacpi table under the type KPI. GetAndStoreLatestKpiValues drives the flow.
 * GetDataFromService returns the raw response, ParseKpiResponse turns the matching rows into
 * KpiEntity items, and SaveKpiValues replaces the stored rows for the covered period inside one
 * transaction. Errors caught during the run come back as text, in place of "OK".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using CommonLibraries.DatabaseManager;
using FDVLib;
using Microsoft.VisualBasic.FileIO;

namespace KpiIntegration
{
    public class Client
    {
        #region Private Fields

        private readonly string serviceUrl;
        /// <summary>
        /// Norwegian number format, used to read index values written with a comma as decimal
        /// separator, so "123,4" parses as 123.4.
        /// </summary>
        private readonly System.Globalization.NumberFormatInfo norwayFormatInfo;

        #endregion

        #region Constructors

        public Client(string kpiServicUrl)
        {
            this.serviceUrl = kpiServicUrl;

            this.norwayFormatInfo = System.Globalization.CultureInfo.GetCultureInfo("no").NumberFormat;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns "OK" when no exception escapes the fetch, parse and save. A DatabaseException
        /// yields its DatabaseMessage and any other exception its Message. Exceptions inside
        /// SaveKpiValues are rolled back there and not rethrown, so they never reach these catch
        /// blocks.
        /// </summary>
        public string GetAndStoreLatestKpiValues()
        {
            var errorMessage = "OK";

            try
            {
                var response = this.GetDataFromService();
                if (response == null)
                {
                    return cJTApplicationText.GetUserMessage("NoResponseFromKpiService");
                }

                var kpiData = this.ParseKpiResponse(response);
                this.SaveKpiValues(kpiData);
            }
            catch (DatabaseException dbException)
            {
                errorMessage = dbException.DatabaseMessage;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            return errorMessage;
        }

        #endregion

        #region Private Methods

        private HttpWebResponse GetDataFromService()
        {
            // Sends a single HTTP/1.0 request with keep-alive off. Errors raised by GetResponse,
            // such as a failed status, surface as exceptions that the caller's catch turns into
            // the returned message.
            var request = (HttpWebRequest) WebRequest.Create(serviceUrl);
            request.KeepAlive = false;
            request.ProtocolVersion = HttpVersion.Version10;

            var response = request.GetResponse();

            return (HttpWebResponse)response;
        }

        /// <summary>
        /// Reads the body as delimited text. Lines starting with # are comments, fields split on
        /// semicolons and may be quoted, and the next line is dropped as a header. Rows whose third
        /// field starts with Konsumprisindeks become entities, kept in the order they appear.
        /// </summary>
        private List<KpiEntity> ParseKpiResponse(HttpWebResponse resp)
        {
            var result = new List<KpiEntity>();

            using (var sr = new StreamReader(resp.GetResponseStream()))
            {
                using (var fieldParser = new TextFieldParser(sr))
                {
                    fieldParser.CommentTokens = new[] { "#" };
                    fieldParser.SetDelimiters(new[] { ";" });
                    fieldParser.HasFieldsEnclosedInQuotes = true;

                    // skip header
                    fieldParser.ReadLine();

                    while (!fieldParser.EndOfData)
                    {
                        var fields = fieldParser.ReadFields();
                        // A kept row needs at least four fields: group, time code, statistic name
                        // and index value. A value the Norwegian format cannot parse throws and
                        // ends the whole run.
                        if (fields != null && fields[2].StartsWith("Konsumprisindeks"))
                        {
                            var item = new KpiEntity
                            {
                                GroupName = fields[0],
                                TimeCode = fields[1],
                                StatisticName = fields[2],
                                IndexValue = double.Parse(fields[3], norwayFormatInfo)
                            };
                            
                            result.Add(item);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Treats the first and last items as the earliest and latest month, so kpiData must be in
        /// time order. An empty list makes First throw, which the catch below rolls back.
        /// </summary>
        private void SaveKpiValues(List<KpiEntity> kpiData)
        {
            const string DeleteAllForType = @"delete from leacpi where leacpi_type = 'KPI' and cpi_year >= {0} and cpi_year <= {1}";
            const string DeleteValuesForLastYear = @"delete from leacpi where leacpi_type = 'KPI' and cpi_year = {0} and cpi_month <= {1}";

            // The fetch runs on the explorer's worker thread, so it saves on a connection of its
            // own (as the program's other workers clone theirs): the UI thread goes on using the
            // active one meanwhile.
            using (DatabaseHandler conn = DatabaseHandler.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider))
            try
            {
                conn.BeginTransaction();

                var firstYear = kpiData.First().Year;
                var lastYear = kpiData.Last().Year;
                var lastMonth = kpiData.Last().Month;

                // start by removing old values
                HelpClasses.ExecuteNonQuery(conn, string.Format(DeleteAllForType, firstYear, lastYear - 1));
                // For data running from 2010-01 to 2014-07, the first delete clears every month of
                // 2010 through 2013 and this one clears months 1 to 7 of 2014. Stored rows before
                // 2010, or after month 7 of 2014, stay.
                HelpClasses.ExecuteNonQuery(conn, string.Format(DeleteValuesForLastYear, lastYear, lastMonth));
                
                // insert new values
                foreach (var item in kpiData)
                {
                    // The invariant culture gives the SQL literal a dot decimal point, for example
                    // 123.4, whatever the thread culture.
                    HelpClasses.ExecuteNonQuery(conn,
                        string.Format("insert into leacpi (leacpi_type, cpi_year, cpi_month, cpi_value) values ('KPI', {0}, {1}, {2})",
                        item.Year, item.Month, item.IndexValue.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }

                // Deletes and inserts commit together, so an exception anywhere before this point
                // rolls all of them back and leaves the previous values in place.
                conn.Commit();
            }
            catch (Exception)
            {
                conn.Rollback();
            }
        }

        #endregion
    }
}
