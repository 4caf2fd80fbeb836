using System;

using System.Data;

using System.Xml;

using System.Net;

using System.IO;


using JTDBConn;
using JTLib;
using NordeNia;

using System.Windows.Forms;



namespace WELDEBEX
{
    /// <summary>
    /// Module container class for reading from/writing to
    /// data from external systems.
    /// </summary>
    public class cAgressoData : object
    {
        /// <summary>
        /// Connection used by every database call here: instance methods use it directly, and the
        /// static helpers receive it as a parameter from GetExternalData or ReadXMLResult.
        /// </summary>
        private cDBConn activeconn;

        /// <summary>
        /// Stays null until WoText is assigned, which lets GetWOXML tell text that was never set
        /// apart from an empty text when it decides whether to fetch stored text for endreordre.
        /// </summary>
        private string s_WOtext;

        /// <summary>
        /// Sets work order text
        /// </summary>
        public string WoText
        {
            // There is no getter, so the value is only consumed by GetWOXML inside this class.
            set
            {
                s_WOtext = value;
            }
        }

        /// <summary>
        /// Set from the &lt;ordrenr&gt; element of each nyordre or endreordre request in
        /// GetExternalData and passed to LogExternalError when a reply is an exception. Other
        /// methods leave it unchanged, so an error reply to a lookup call is logged with the
        /// previous order number, or "" if none has been sent yet.
        /// </summary>
        private string AO_No = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="conn">DB connection object</param>
        public cAgressoData(cDBConn conn)
        {
            // Only the reference is stored; opening and closing the connection stay with the
            // caller.
            activeconn = conn;
        }

        /// <summary>
        /// Escapes single quotes in a value used in a sql literal
        /// </summary>
        /// <param name="s_value">Value</param>
        /// <returns>Escaped value</returns>
        private static string SqlQuote(string s_value)
        {
            // Null maps to an empty literal so the concatenated SQL stays well formed.
            if (s_value == null)
                return "";
            // Doubling each quote keeps the value inside its surrounding '...' literal, e.g. a'b
            // becomes a''b.
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Splits wo text with >60 chars into rows (separeted with newline char)
        /// Max 10 rows split.
        /// </summary>
        /// <param name="s_WOTextIn">Wo text</param>
        /// <param name="s_WOTextOut">Output wo text</param>
        /// <returns></returns>
        private string splitWOText(string s_WOTextIn, ref string s_WOTextOut)
        {
            string s_rc = "OK";
            try
            {
                // Existing newlines are flattened to spaces first, so the only line breaks in the
                // result are the ones inserted between 60-character rows.
                s_WOTextIn = s_WOTextIn.Replace("\n", " ");
                int ilength = s_WOTextIn.Length;

                // Text of 60 characters or fewer is passed through unchanged as a single row.
                if (ilength > 60)
                {
                    bool firstrow = true;
                    bool dorow = true;
                    int i_from = 0;
                    // i_from is the start of the next row, i_restcnt counts characters not yet
                    // consumed, and i_count2 counts full 60-character rows written so far.
                    int i_count = 60;
                    int i_count2 = 0;

                    int i_restcnt = ilength;
                    // Trace for 130 characters: row one is 0-59 (rest 70), row two is 60-119 (rest
                    // 10), then the else branch appends the last 10 characters and stops, giving
                    // rows of 60, 60 and 10 joined by newlines.
                    while (dorow)
                    {
                        // The test is strictly greater than 60, so a last row of exactly 60
                        // characters is written by the else branch; 120 characters end as 60 plus
                        // 60.
                        if (i_restcnt > 60)
                        {
                            if (firstrow)
                                s_WOTextOut = s_WOTextIn.Substring(i_from, i_count);
                            else
                                s_WOTextOut = s_WOTextOut + "\n" + s_WOTextIn.Substring(i_from, i_count);

                            i_count2++;
                            firstrow = false;
                            i_restcnt = i_restcnt - 60;
                            i_from = i_from + 60;
                        }
                        else
                        {
                            if (i_restcnt > 0)
                            {
                                s_WOTextOut = s_WOTextOut + "\n" + s_WOTextIn.Substring(i_from, i_restcnt);
                            }
                            dorow = false;
                        }
                        // After ten full rows the loop stops. 600 characters still fit as nine
                        // full rows plus a final row of 60, but at 601 the tenth full row triggers
                        // the stop and the trailing character is not appended.
                        if (i_count2 == 10) break;
                    }
                }
                else
                    s_WOTextOut = s_WOTextIn;
            }
            catch (Exception ex)
            {
                // A null input fails at Replace and lands here; s_WOTextOut then keeps whatever
                // the caller passed in.
                s_rc = ex.Message;
            }
            return s_rc;
        }

        /// <summary>
        /// Gets missing wo text from job spes text or text box
        /// </summary>
        /// <param name="s_objectid">Internal object id</param>
        /// <param name="s_js_objectid">Internal object id for job spes</param>
        /// <param name="s_wotext">Complete work order text</param>
        /// <returns>Status flags -  "OK" ok, otherwise error message</returns>
        public string getMissingWOText(string s_objectid, string s_js_objectid, ref string s_wotext)
        {
            string s_rc = "OK";
            string rs = "";
            string s_sql = "";

            // Cleared up front, so every failure returns an empty text instead of the caller's
            // earlier value.
            s_wotext = "";

            MemoryStream stream = null;

            stream = new MemoryStream();

            try
            {
                // A non-blank job-spec id selects the jobspes_t column, otherwise the tekst
                // column. Both queries use Oracle's nvl(dbms_lob.getlength(...),0) > 0 to skip
                // rows whose LOB is null or empty, and both are keyed on s_objectid; s_js_objectid
                // only decides the column.
                if (s_js_objectid != null && s_js_objectid.Trim() != String.Empty )
                {
                    s_sql = "select jobspes_t from t24jobb_historikk where nvl(dbms_lob.getlength(jobspes_t),0) > 0 and objectid= '" + SqlQuote(s_objectid) + "'";
                }
                else
                {
                    s_sql = "select tekst from t24jobb_historikk where nvl(dbms_lob.getlength(tekst),0) > 0 and objectid= '" + SqlQuote(s_objectid) + "'";
                }

                // ReadBlob writes the stored RTF bytes into the memory stream.
                rs = activeconn.ReadBlob(s_sql, ref stream);

                // "NotFound" is accepted as a normal outcome, and the stream is then loaded as it
                // stands.
                if (rs != "OK" && rs != "NotFound")
                {
                    throw new cDBException(rs);
                }

                // Rewound so LoadFile starts at the first byte that ReadBlob wrote.
                stream.Position = 0;
                // The control is never displayed; it serves only to turn RTF into plain text
                // through its Text property.
                System.Windows.Forms.RichTextBox rtBox = new System.Windows.Forms.RichTextBox();
                rtBox.LoadFile(stream, System.Windows.Forms.RichTextBoxStreamType.RichText);

                // The cap of 600 characters equals the ten rows of 60 that splitWOText emits; a
                // 750-character text keeps its first 600.
                if (rtBox.Text.Length < 600)
                    s_wotext = rtBox.Text.Substring(0);
                else
                    s_wotext = rtBox.Text.Substring(0, 600);
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }


            return s_rc;

        }

        /// <summary>
        /// Building xml data for given method
        /// </summary>
        /// <param name="s_metoded">Method: nyordre, endreordre</param>
        /// <param name="d_row">Result row from findworequest</param>
        /// <param name="s_outputXML">Output xml</param>
        /// <returns>Status flag: OK, OK, otherwise error message</returns>
        public string GetWOXML(string s_metoded, DataRow d_row, ref string s_outputXML)
        {
            string s_rc = "OK";

            try
            {
                // A null row is rejected with ERRORBUILDWOXML. s_outputXML is only assembled after
                // every check below has passed, so on any failure it keeps the caller's value.
                if (d_row != null)
                {
                    string s_user = string.Empty;

	                // get user initials
	                activeconn.GetText("select os_bruker from jt_users where upper(bruker) = upper('" + SqlQuote(cStartData.JTUser) + "')", ref s_user);

	                // get equipment objectid
	                string s_objid = d_row["objid"].ToString();
	                // DataRow values are read through ToString, so a DBNull column becomes "" and
	                // fails the blank check with INVALIDEQUIPID.
	                if (s_objid == null || s_objid.Trim() == String.Empty ) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
	                

	                // get equipment area
	                string s_area = "";

                    // Area and group are resolved per equipment object through cFunctions. Any
                    // status other than "OK" is rethrown as is, and a blank or "NOTVALID" code is
                    // rejected with its own user message.
                    s_rc = cFunctions.GetSingleEquipCode(activeconn, cFunctions.GetAreaCodeName(), s_objid, ref s_area);
                    if (s_rc != "OK") 
                        throw new Exception(s_rc);

		            if (s_area == null || s_area.Trim() == String.Empty || s_area == "NOTVALID") 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDAREA"));

	                // get equipment group
	                string s_group ="";
                    // The group code is sent as <objektnr> in the request.
                    s_rc = cFunctions.GetSingleEquipCode(activeconn, cFunctions.GetGroupCodeName(), s_objid, ref s_group);
	                if (s_rc != "OK") 
                        throw new Exception(s_rc);
	                if (s_group == null || s_group.Trim() == String.Empty || s_group == "NOTVALID") 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDGROUP"));

	                // get building address
                    string s_address = d_row["navn"].ToString();
                    // The navn column is sent as the site address <anleggsadresse>.
                    if (s_address == null || s_address.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDWONAME"));
                    // Kept to 50 characters, e.g. a 64-character name loses its last 14.
                    if (s_address.Length > 50) 
                        s_address = s_address.Substring(0, 50);

            	
  	                // get work request
	                string s_reqno = d_row["altjobb_k"].ToString();
	                // altjobb_k becomes <ordrenr>, which GetExternalData later reads back into
	                // AO_No.
	                if (s_reqno == null || s_reqno.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDWONO"));

	                // get ao no
	                string s_ao = d_row["ordre_id"].ToString();
                    		
	                // get from date
	                DateTime d_dato = Convert.ToDateTime(d_row["plan_dato"].ToString());
	                // plan_dato goes through its string form into Convert.ToDateTime under the
	                // current culture, so a DBNull value ("") throws a FormatException before this
	                // check. The XML always carries day.month.four-digit year. ordre_id, read just
	                // above, has no blank check.
	                string s_dato = d_dato.ToString("dd.MM.yyyy");
	                if (s_dato == null || s_dato.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDFROMDATE"));
	                
	                // get to date
	                DateTime d_dato2 = Convert.ToDateTime(d_row["ferdig_dato"].ToString());
	                // ferdig_dato follows the same parsing and formatting as plan_dato and fills
	                // <til_dato>.
	                string s_dato2 = d_dato2.ToString("dd.MM.yyyy");
	                if (s_dato2 == null || s_dato2.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDTODATE"));

	                // get responsible initials
	                string s_ansvarlig = d_row["ansvarlig"].ToString();
	                if (s_ansvarlig == null || s_ansvarlig.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDRESP"));

                    // check responsible account for name and
                    // in case of valid name user name
                    string s_ansvarligtext = "";

                    // The lookup result replaces the raw value when it is non-blank and not
                    // "NOTVALID". Otherwise the raw value is kept, cut to 12 characters, e.g. 14
                    // characters become their first 12.
                    s_rc = cFunctions.GetInitOnName(activeconn, s_ansvarlig, ref s_ansvarligtext);
                    if (s_rc != "OK") throw new Exception(s_rc);

                    if (s_ansvarligtext != null && s_ansvarligtext.Trim() != string.Empty && s_ansvarligtext != "NOTVALID")
                        s_ansvarlig = s_ansvarligtext;
                    else
                    {
                        if (s_ansvarlig.Length > 12) s_ansvarlig = s_ansvarlig.Substring(0, 12);
                    }

	                // get departement
	                string s_avd = d_row["utf_avd"].ToString();
	                // utf_avd fills <ansvarsnr>.
	                if (s_avd == null || s_avd.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDUTFAVD")); 

	                // get project
	                string s_prj = d_row["prosjekt_k"].ToString();
	                // prosjekt_k fills <prosjektnr>.
	                if (s_prj == null || s_prj.Trim() == String.Empty) 
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDPROJECT"));

	                // wo text
	                string s_rc2 = "";
                    
                    // Copied to a local, so the fallback lookup fills the local without changing
                    // s_WOtext.
                    string s_wotextin = s_WOtext;
                    // Only endreordre with WoText never assigned falls back to stored text. An
                    // empty string set by the caller counts as set, and nyordre has no fallback.
                    if (s_wotextin == null && s_metoded == "endreordre")
                        s_rc = getMissingWOText(d_row["objectid"].ToString(), d_row["js_objectid"].ToString(), ref s_wotextin);

                    // s_rc2 starts as "", so a failed split leaves the description empty. This
                    // assignment replaces the status from getMissingWOText, and it is the status
                    // this method returns when nothing after it throws.
                    s_rc = splitWOText(s_wotextin, ref s_rc2);

	                // The XML is built by plain concatenation. Only the three CDATA sections
	                // protect their content; the other values are inserted as they are. The
	                // ISO-8859-1 declaration matches the encoding SendXMLToServer uses for the
	                // body.
	                s_outputXML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?>";
	                s_outputXML = s_outputXML + "<bkkdata>";
	                s_outputXML = s_outputXML + "<systemnavn>ARBORDRE</systemnavn>";
	                // s_user is the os_bruker value looked up for cStartData.JTUser at the top of
	                // this method.
	                s_outputXML = s_outputXML + "<brukernavn>" + s_user + "</brukernavn>";
	                s_outputXML = s_outputXML + "<metode>" + s_metoded + "</metode>";
	                s_outputXML = s_outputXML + "<parametre>";
	                s_outputXML = s_outputXML + "<selskap>BL</selskap>";
	                s_outputXML = s_outputXML + "<virksomhetsomraade>" + s_area + "</virksomhetsomraade>";
	                // <ordreansvar> carries ordre_id, the one row value here without a blank
	                // check.
	                s_outputXML = s_outputXML + "<ordreansvar>" + s_ao + "</ordreansvar>";
	                s_outputXML = s_outputXML + "<ansvarsnr>" + s_avd + "</ansvarsnr>";
	                s_outputXML = s_outputXML + "<prosjektnr>" + s_prj + "</prosjektnr>";
	                // GetExternalData reads this element back with //ordrenr/text(), so it must
	                // keep a non-empty text node or that lookup fails.
	                s_outputXML = s_outputXML + "<ordrenr>" + s_reqno + "</ordrenr>";
	                s_outputXML = s_outputXML + "<objektnr>" + s_group + "</objektnr>";
	                s_outputXML = s_outputXML + "<fra_dato>" + s_dato + "</fra_dato>";
	                s_outputXML = s_outputXML + "<til_dato>" + s_dato2 + "</til_dato>";
	                s_outputXML = s_outputXML + "<anleggsadresse>";
	                // CDATA lets the address, contact and description contain characters such as &
	                // and < without escaping.
	                s_outputXML = s_outputXML + "<![CDATA[" + s_address + "]]>";
	                s_outputXML = s_outputXML + "</anleggsadresse>";
	                s_outputXML = s_outputXML + "<kontaktperson>";
	                s_outputXML = s_outputXML + "<![CDATA[" + s_ansvarlig + "]]>";
	                s_outputXML = s_outputXML + "</kontaktperson>";
	                s_outputXML = s_outputXML + "<beskrivelse>";
	                // The description holds the row-split text, with \n between rows of at most 60
	                // characters.
	                s_outputXML = s_outputXML + "<![CDATA[" + s_rc2 + "]]>";
	                s_outputXML = s_outputXML + "</beskrivelse>";
	                s_outputXML = s_outputXML + "</parametre>";
	                s_outputXML = s_outputXML + "</bkkdata>";
	            }
                else 
                    throw new Exception(cJTApplicationText.GetUserMessage("ERRORBUILDWOXML"));
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;

        }

       
        /// <summary>
        /// Calls externals system for info by method and string input param.
        /// </summary>
        /// <param name="s_metode">Method</param>
        /// <param name="s_input">String input parameter</param>
        /// <param name="s_output">Output string</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        public string GetExternalData(string s_metode, string s_input, ref string s_output)
        {
            string s_rc = "OK";
            string s_outputPar = "";

            try
            {
                // retrieve user
                string s_user = string.Empty;

                // The os_bruker of the logged-in JT user fills <brukernavn> in the requests built
                // here; nyordre and endreordre send the caller's XML, which already carries its
                // own.
                activeconn.GetText("select os_bruker from jt_users where upper(bruker) = upper('" + SqlQuote(cStartData.JTUser) + "')", ref s_user);
	    
                XmlDocument doc;
                XmlNode docNode;
                // s_XML stays "" for an unrecognised method, and that is what triggers the
                // INVALIDMETHOD error after the chain.
                string s_XML = "";
                string s_result = "";
 	            

                // build xml for request
                if (s_metode == "hentavdelinger") 
                    s_XML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>"+s_user+"</brukernavn><metode>hentavdelinger</metode><parametre><selskap>BL</selskap></parametre></bkkdata>";
	            else if (s_metode == "hentprosjekter") 
		            s_XML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>"+s_user+"</brukernavn><metode>hentprosjekter</metode><parametre><selskap>BL</selskap></parametre></bkkdata>";
	            else if (s_metode == "hentansatte") 
                    s_XML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>" + s_user + "</brukernavn><metode>hentansatte</metode><parametre><selskap>BL</selskap></parametre></bkkdata>";
                else if (s_metode == "NyKomp")
                    s_XML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>NIS</systemnavn><brukernavn>" + s_user + "</brukernavn><metode>NyKomp</metode><parametre><alt_k>" + s_input + "</alt_k></parametre></bkkdata>";
                else if (s_metode == "finnnesteordrenr")
                {
                    // Both bounds at zero count as an unset interval. The same bounds are sent to
                    // the server and checked again by GetOrderNo on the reply.
                    if (cStartData.AO_min == 0 && cStartData.AO_max == 0)
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDINTERVALL"));
                    // Only this branch uses systemnavn ARBORDRE with an interval; NyKomp is the
                    // only request built with systemnavn NIS, which GetServerAdress routes to the
                    // NIS address.
                    s_XML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>" + s_user + "</brukernavn><metode>finnnesteordrenr</metode><parametre><selskap>BL</selskap><minverdi>" + cStartData.AO_min + "</minverdi><maxverdi>" + cStartData.AO_max + "</maxverdi></parametre></bkkdata>";
                }
                else if (s_metode == "nyordre")
                {
                    // nyordre sends the caller's XML unchanged, normally produced by GetWOXML.
                    // Apart from these two methods, s_input is only used by NyKomp as <alt_k>.
                    s_XML = s_input;

                    doc = new XmlDocument();
                    // LoadXml throws on malformed input, and a missing or empty <ordrenr> gives a
                    // null node, so reading Value throws. Either case ends in the catch before
                    // anything is sent.
                    doc.LoadXml(s_XML);
                    docNode = doc.SelectSingleNode("//ordrenr/text()");
                    // Recorded so that ReadXMLResult can log an error reply against this order.
                    AO_No = docNode.Value;
                }
                else if (s_metode == "endreordre") 
                {
                    s_XML = s_input;

                    doc = new XmlDocument();
                    doc.LoadXml(s_XML);
                    docNode = doc.SelectSingleNode("//ordrenr/text()");
                    // endreordre handles its input and AO_No exactly like nyordre.
                    AO_No = docNode.Value;
                }
                else
                    s_XML = "";

                if (s_XML != "")
                {
                    // Simulation replaces only the HTTP round trip. The canned reply still goes
                    // through ReadXMLResult, so the table updates and range checks run as usual.
                    if (cStartData.SimulerResultat)
                        s_rc = SendXMLToServerSimuler(activeconn, s_XML, ref s_outputPar, s_metode);
                    else
                        s_rc = SendXMLToServer(s_XML, ref s_outputPar);

                    if (s_rc != "OK") 
                        throw new Exception(s_rc);

                    // ReadXMLResult raises server-side exceptions and applies the reply to the
                    // database for lookup methods.
                    s_rc = ReadXMLResult(activeconn, s_outputPar, s_metode, ref s_result);
                    if (s_rc != "OK") 
                        throw new Exception(s_rc);
                    // Written only after sending and reading both succeed. Only finnnesteordrenr
                    // fills a value; the other methods return "".
                    s_output = s_result;
                }
                else
                    throw new Exception(cJTApplicationText.GetUserMessage("INVALIDMETHOD") + ": " + s_metode);

            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;

        }

        /// <summary>
        /// Sends xml request to server and returns xml response.
        /// </summary>
        /// <param name="s_xml">Xml request</param>
        /// <param name="s_resultxml">Xml response</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string SendXMLToServer(
            string s_xml,
            ref string s_resultxml)
        {
            string s_rc = "OK";

            try
            {
                // The endpoint is chosen from <systemnavn>. If parsing fails, GetServerAdress
                // returns the exception text instead of an address, and building a Uri from that
                // text fails, so the error surfaces from the catch below as a URI error.
                string s_server = GetServerAdress(s_xml);

                // create request
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(s_server));
                request.Method = "POST";
                request.ContentType = "application/xml";
                request.Accept = "application/xml";

                // create bytearray from xml data
                Byte[] xmlData = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(s_xml);

                // Set length
                request.ContentLength = xmlData.Length;

                // write to request stream
                using (Stream outputStream = request.GetRequestStream())
                {
                    // The using block closes the request stream before GetResponse is called,
                    // which completes the body.
                    outputStream.Write(xmlData, 0, xmlData.Length);
                }

                // make response
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                // get encoding
                System.Text.Encoding encode = System.Text.Encoding.GetEncoding("ISO-8859-1");

                // read stream
                using (System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream(), encode))
                {

                    s_resultxml = sr.ReadToEnd();
                }

            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Simulates operation of external systsem. 
        /// Sends xml request to server and returns xml response.
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="s_xml">Xml request</param>
        /// <param name="s_resultxml">Xml response</param>
        /// <param name="s_metoded">Method</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string SendXMLToServerSimuler(
            cDBConn conn,
            string s_xml,
            ref string s_resultxml,
            string s_metoded)
        {
            string s_rc = "OK";

            try
            {
                string s_path = string.Empty;

                // path_log is concatenated directly with the method name, so the request file is
                // <path_log><method>.xml with no separator added.
                conn.GetText("select path_log from jt_kunde", ref s_path);

                // The request is saved before a reply is chosen, so an unknown method still leaves
                // a file before the error is raised.
                using (Logger log = new Logger(s_path + s_metoded + ".xml", false))
                {
                    log.add(s_xml);
                }

                // The canned lists use the element names that GetDepartmentData, GetProjectData
                // and GetResourceData read (avdeling/avdnr/avdnavn, prosjekt/nr/navn,
                // ansatt/ansattnr/initialer/personnavn).
                if (s_metoded == "hentavdelinger")
                {
                    s_resultxml = "<?xml version='1.0' encoding='iso-8859-1' ?><bkkdata><parametre><avdeling><avdnr>349405</avdnr><avdnavn>NORLALIX Bredbånd samband5</avdnavn></avdeling><avdeling><avdnr>349402</avdnr><avdnavn>NORLALIX Bredbånd radiosamband</avdnavn></avdeling><avdeling><avdnr>349403</avdnr><avdnavn>NORLALIX Bredbånd Diverse</avdnavn></avdeling><avdeling><avdnr>349411</avdnr><avdnavn>Telenor Samband</avdnavn></avdeling></parametre></bkkdata>";

                }
                else if(s_metoded == "hentprosjekter") 
                {
                    s_resultxml = "<?xml version='1.0' encoding='iso-8859-1' ?><bkkdata><parametre><prosjekt><nr>349401</nr><navn>NORLALIX Bredbånd samband</navn></prosjekt><prosjekt><nr>349402</nr><navn>NORLALIX Bredbånd radiosamband</navn></prosjekt><prosjekt><nr>349403</nr><navn>NORLALIX Bredbånd Diverse</navn></prosjekt><prosjekt><nr>349411</nr><navn>Telenor Samband</navn></prosjekt></parametre></bkkdata>";

                }
                else if (s_metoded == "hentansatte") 
		        {
			        s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><parametre><ansatt><ansattnr>7092</ansattnr><initialer>on1001</initialer><personnavn>Nordmann Ola</personnavn></ansatt><ansatt><ansattnr>924</ansattnr><initialer>kt1002</initialer><personnavn>Testesen Kari</personnavn></ansatt><ansatt><ansattnr>7718</ansattnr><initialer>pe1003</initialer><personnavn>Eksempel Per</personnavn></ansatt></parametre></bkkdata>";
		        }
                else if (s_metoded == "NyKomp")
                {
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>NyKomp</navn><melding>Ok</melding><status>1</status></transaksjon></bkkdata>";
                }
                else if (s_metoded == "finnnesteordrenr")
                {
                   
                    int ordreNr = 0;
                    // The next value of objid_seq is negated, so simulated order numbers are
                    // negative, e.g. 1234 becomes -1234. GetOrderNo accepts that only if the
                    // AO_min..AO_max interval covers it.
                    conn.GetInteger("select objid_seq.nextval from dual", ref ordreNr);
                    ordreNr = ordreNr * (-1);
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>finnnesteordrenr</navn><nesteordrenr>" + ordreNr.ToString() + "</nesteordrenr></transaksjon></bkkdata>";

                }
		        else if (s_metoded == "nyordre") 
		        {
			        // ReadXMLResult does not read the contents of nyordre, endreordre or NyKomp
			        // replies, so these fixed success messages only need a root other than
			        // <exception>.
			        s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>nyordre</navn><melding>Ok</melding><status>1</status></transaksjon></bkkdata>";
		        }
		        else if (s_metoded == "endreordre")
		        {
			        s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>endreordre</navn><melding>Ok</melding><status>1</status></transaksjon></bkkdata>";
		        }

                else 
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("INVALIDMETHOD") + ": " + s_metoded);
                }
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Read result from external system call. 
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="s_xml">Xml response from external system call</param>
        /// <param name="s_metode">Method</param>
        /// <param name="s_output">String outpput</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private string ReadXMLResult(
            cDBConn conn,
            string s_xml,
            string s_metode,
            ref string s_output)
        {
            string s_rc = "OK";
            string s_ret="";

            try
            {
                XmlDocument doc;
                XmlNode docNode;
                string s_doctype;


                doc = new XmlDocument();
                // With no resolver, parsing the reply fetches no external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(s_xml);
                docNode = doc.DocumentElement;

                // An <exception> root marks a server-side error; any other root is treated as a
                // normal reply for the method.
                s_doctype = docNode.Name.ToString();
                if (s_doctype == "exception")
                {
                    // Error from  call
                    XmlNode docNodeErrorName;
                    XmlNode docNodeErrorText;
                    string s_errName = "";
                    string s_errText = "";
                    string s_tmp = "";

                    // If navn or melding is missing, the node is null and reading Value throws.
                    // The outer catch then returns that exception's message and nothing is logged.
                    docNodeErrorName = doc.SelectSingleNode("/exception/navn/text()");
                    docNodeErrorText = doc.SelectSingleNode("/exception/melding/text()");

                    s_errName = docNodeErrorName.Value;
                    s_errText = docNodeErrorText.Value;

                    // Logging failures and the logging status are discarded, so the user always
                    // gets the server's melding text.
                    try
                    {
                        s_tmp = LogExternalError(conn, s_errName, s_errText, AO_No);
                    }
                    catch (Exception)
                    {
                    }


                    throw new Exception(cJTApplicationText.GetUserMessage("AGRESSOERROR") + ": " + s_errText);
                }

                // Replies for endreordre, nyordre and NyKomp pass here without their content being
                // examined.
                switch (s_metode)
                {
                    // get department data
                    case "hentavdelinger":
                        s_rc = GetDepartmentData(conn, doc);
                        if (s_rc != "OK") throw new Exception(s_rc);
                        break;
                    // get project data
                    case "hentprosjekter":
                        s_rc = GetProjectData(conn, doc);
                        if (s_rc != "OK") throw new Exception(s_rc);
                        break;
                    // get resource data
                    case "hentansatte":
                        s_rc = GetResourceData(conn, doc);
                        if (s_rc != "OK") throw new Exception(s_rc);
                        break;
                    case "endreordre":
                        break;
                    case "nyordre":
                        break;
                    case "finnnesteordrenr":
                        // s_ret goes to s_output only when the number is in range; otherwise the
                        // caller's output keeps its value.
                        s_rc = GetOrderNo(conn, doc, ref s_ret);
                        if (s_rc != "OK") throw new Exception(s_rc);
                        s_output = s_ret;
                        break;
                    case "NyKomp":
                        break;
                    default:
                        throw new Exception(cJTApplicationText.GetUserMessage("INVALIDMETHOD") + ": " + s_metode);
                }


            }
            catch (Exception ex)
            {
                 s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Get order number from data
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="doc">Xml document </param>
        /// <param name="saono">Output ao no</param>
        /// <returns></returns>
        private static string GetOrderNo(cDBConn conn, XmlDocument doc,ref string saono)
        {
            string s_rc = "OK";

            try
            {
                // A missing <nesteordrenr> gives a null node, and reading Value throws.
                XmlNode docNode = doc.SelectSingleNode("//nesteordrenr/text()");
                // saono is written before the range check, so the out variable holds the value
                // even when the check fails.
                saono = docNode.Value;

                // Converted under the current culture; non-numeric text throws a FormatException.
                double ao = Convert.ToDouble(saono);
                double ao_min = Convert.ToDouble(cStartData.AO_min);
                double ao_max = Convert.ToDouble(cStartData.AO_max);

                // Both bounds are inclusive: with AO_min 1000 and AO_max 1999, 1999 passes and
                // 2000 is rejected.
                if (ao > ao_max || ao < ao_min) 
                    throw new Exception(cJTApplicationText.GetUserMessage("WONONOTININTERVALL"));

                

            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;

        }

        /// <summary>
        /// Collect resource data from xml dock and
        /// update menu table
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="doc">XML document</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string GetResourceData(
            cDBConn conn, 
            XmlDocument doc)
        {
            string s_rc = "OK";

            try
            {
                XmlNodeList list;
                XmlNode docNodeCode;
                XmlNode docNodeName;
                XmlNode docNodeInit;
                string s_code;
                string s_init;
                string s_name;

                // The relative path from the document node only matches when the root element is
                // <bkkdata>.
                list = doc.SelectNodes("bkkdata/parametre/ansatt");

                // Mark phase: every listed employee ends with flagged = 'J' through
                // InsertResourceData, and the sweep afterwards deactivates INTERN persons left
                // unflagged. The sweep must run after all rows are marked, and a failure inside
                // the loop skips it. A reply with no ansatt elements marks nothing, so the sweep
                // then sets every INTERN person to status I.
                for (int i = 0; i < list.Count; i++)
                {
                    docNodeCode = list.Item(i).SelectSingleNode("ansattnr");
                    docNodeName = list.Item(i).SelectSingleNode("personnavn");
                    docNodeInit = list.Item(i).SelectSingleNode("initialer");


                    // A missing ansattnr, personnavn or initialer child gives a null node, and
                    // InnerText throws.
                    s_code = docNodeCode.InnerText;
                    s_name = docNodeName.InnerText;
                    s_init = docNodeInit.InnerText;

                    // Insert/update t146person for external
                    s_rc = InsertResourceData(conn, s_code, s_name, s_init);
                    if (s_rc != "OK") throw new Exception(s_rc);
                }

                // update all other records not updated during this call
                s_rc = UpdateResourceStatus(conn);

                if (s_rc != "OK") throw new Exception(s_rc);
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Collect project data from xml dock and
        /// update menu table
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="doc">XML document</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string GetProjectData(
            cDBConn conn, 
            XmlDocument doc)
        {
            string s_rc = "OK";

            try
            {
                XmlNodeList list;
                XmlNode docNodeCode;
                XmlNode docNodeName;
                string s_code;
                string s_name;

                // Same mark-and-sweep as for employees: each listed project is flagged or
                // inserted, then UpdateProjectStatus closes every project not flagged in this run.
                list = doc.SelectNodes("bkkdata/parametre/prosjekt");

                for (int i = 0; i < list.Count; i++)
                {
                    docNodeCode = list.Item(i).SelectSingleNode("nr");
                    docNodeName = list.Item(i).SelectSingleNode("navn");

                    s_code = docNodeCode.InnerText;
                    s_name = docNodeName.InnerText;

                    // Insert/update t112dok_prosjekt
                    s_rc = InsertProjectData(conn, s_code, s_name);
                    if (s_rc != "OK") throw new Exception(s_rc);
                }

                // update all other records not updated during this call
                s_rc = UpdateProjectStatus(conn);

                if (s_rc != "OK") throw new Exception(s_rc);
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Collect department data from xml dock and
        /// update menu table
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="doc">XML document</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string GetDepartmentData(
            cDBConn conn, 
            XmlDocument doc)
        {
            string s_rc = "OK";

            try
            {
                XmlNodeList list;
                XmlNode docNodeCode;
                XmlNode docNodeName;
                string s_code;
                string s_name;

                // Same mark-and-sweep for departments; an empty list leads UpdateDepartmentStatus
                // to set every department to status I.
                list = doc.SelectNodes("bkkdata/parametre/avdeling");

                for (int i = 0; i < list.Count; i++)
                {
                    docNodeCode = list.Item(i).SelectSingleNode("avdnr");
                    docNodeName = list.Item(i).SelectSingleNode("avdnavn");

                    s_code = docNodeCode.InnerText;
                    s_name = docNodeName.InnerText;

                    // Insert/update t23jobb_kategori
                    s_rc = InsertDepartmentData(conn, s_code, s_name);
                    if (s_rc != "OK") throw new Exception(s_rc);
                }

                // update all other records not updated during this call
                s_rc = UpdateDepartmentStatus(conn);

                if (s_rc != "OK") throw new Exception(s_rc);
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Insert/update department data
        /// </summary>
        /// <param name="conn">DB command object</param>
        /// <param name="s_code">Department code</param>
        /// <param name="s_name">Department name</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string InsertDepartmentData(
            cDBConn conn,
            string s_code,
            string s_name)
        {
            string s_rc = "OK";

            try
            {
                // check for record
                int i_cnt = 0;

                // The code is matched case-insensitively, so "ab1" and "AB1" count as the same
                // department.
                s_rc = conn.GetInteger("select count(*) from t23jobb_kategori where upper(jobbkat_k) = upper('" + SqlQuote(s_code) + "')", ref i_cnt);
                if (s_rc != "OK") throw new cDBException(s_rc);

                if (i_cnt > 0)
                {
                    conn.NewUpdateCommand("update t23jobb_kategori set flagged = 'J' where upper(jobbkat_k) = upper('" + SqlQuote(s_code) + "')");

                    int aaa = 0;
                    s_rc = conn.ExecuteUpdateSQL(ref aaa);
                    if (s_rc != "OK") throw new cDBException(s_rc);
                }
                else
                {
                    int i_count = 0;
                    // The new indeks is the highest existing one plus one, e.g. maximum 7 gives 8;
                    // on an empty table nvl yields 0, so the first row gets 1.
                    s_rc = conn.GetInteger("select nvl(max(indeks), 0) from t23jobb_kategori", ref i_count);
                    if (s_rc != "OK") 
                        throw new Exception(s_rc);
                    i_count++;

                    // The parameters below are added in the same order as the column list, and the
                    // one department name fills all six language columns.
                    conn.NewInsertCommand("insert into t23jobb_kategori (jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks, flagged) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");

                    conn.NewParameterValue("Insert", "jobbkat_k", "varchar2", 10, s_code);
                    conn.NewParameterValue("Insert", "beskrivelse_no", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_en", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_se", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_de", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_es", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_fr", "varchar2", 255, s_name);
                    // New rows start active ('A') and flagged 'J', so the sweep later in the same
                    // call leaves them active.
                    conn.NewParameterValue("Insert", "status", "varchar2", 255, "A");
                    conn.NewParameterValue("Insert", "indeks", "int", 0, i_count);
                    conn.NewParameterValue("Insert", "flagged", "varchar2", 1, "J");

                    int res = -1;
                    s_rc = conn.ExecuteInsertSQL(ref res);
                    if (s_rc != "OK") 
                        throw new Exception(s_rc);
                }
            }
            catch (cDBException ex)
            {
                s_rc = ex.Message;
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }



        /// <summary>
        /// Insert/update employee data
        /// </summary>
        /// <param name="conn">DB command object</param>
        /// <param name="s_code">Employee code</param>
        /// <param name="s_name">Employee name</param>
        /// <param name="s_init">Employee initials</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string InsertResourceData(
            cDBConn conn,
            string s_code,
            string s_name,
            string s_init)
        {
            string s_rc = "OK";

            try
            {
                int i_cnt = 0;

                // Only persons with firma_k INTERN are considered, matched case-insensitively on
                // person_k; persons of other firms with the same code are neither flagged nor
                // swept.
                s_rc = conn.GetInteger("select count(*) from t146person where upper(person_k) = upper('" + SqlQuote(s_code) + "') and upper(firma_k) = 'INTERN'", ref i_cnt);
                if (s_rc != "OK") throw new cDBException(s_rc);

                if (i_cnt > 0)
                {
                    conn.NewUpdateCommand("update t146person set flagged = 'J' where upper(person_k) = upper('" + SqlQuote(s_code) + "') and upper(firma_k) = 'INTERN'");

                    int aaa = 0;
                    s_rc = conn.ExecuteUpdateSQL(ref aaa);
                    if (s_rc != "OK") throw new cDBException(s_rc);
                }
                else
                {
                    int i_objectId = 0;
                    // The new row takes its objectid from the connection's NextObjectId; a failure
                    // there stops the insert.
                    s_rc = conn.NextObjectId(ref i_objectId);
                    if (s_rc != "OK") throw new Exception(s_rc);

                    conn.NewInsertCommand("insert into t146person (firma_k, person_k, initialer, person_t, objectid, flagged, status, ansvbestill, ansvutfor, utfor) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");

                    conn.NewParameterValue("Insert", "firma_k", "varchar2", 30, "INTERN");
                    conn.NewParameterValue("Insert", "person_k", "varchar2", 10, s_code);
                    conn.NewParameterValue("Insert", "initialer", "varchar2", 10, s_init);
                    conn.NewParameterValue("Insert", "person_t", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "objectid", "int", 0, i_objectId);
                    conn.NewParameterValue("Insert", "flagged", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "status", "varchar2", 10, "A");
                    // New employees get 'J' in ansvbestill, ansvutfor and utfor, and start active
                    // with status 'A'.
                    conn.NewParameterValue("Insert", "ansvbestill", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "ansvutfor", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "utfor", "varchar2", 1, "J");

                    int res = -1;
                    s_rc = conn.ExecuteInsertSQL(ref res);
                    if (s_rc != "OK") throw new Exception(s_rc);
                }
            }
            catch (cDBException ex)
            {
                s_rc = ex.Message;
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Insert/update project data
        /// </summary>
        /// <param name="conn">DB command object</param>
        /// <param name="s_code">Project code</param>
        /// <param name="s_name">Project name</param>
        /// <returns>Status flag: "OK" ok, otherwise error message</returns>
        private static string InsertProjectData(
            cDBConn conn,
            string s_code,
            string s_name)
        {
            string s_rc = "OK";

            try
            {
                int i_cnt = 0;

                // Projects are matched case-insensitively on prosj_ref.
                s_rc = conn.GetInteger("select count(*) from t112dok_prosjekt where upper(prosj_ref) = upper('" + SqlQuote(s_code) + "')", ref i_cnt);
                if (s_rc != "OK") throw new cDBException(s_rc);

                if (i_cnt > 0)
                {
                    // An existing project is only flagged, so one closed to 'S' by an earlier
                    // sweep keeps that status.
                    conn.NewUpdateCommand("update t112dok_prosjekt set flagged = 'J' where upper(prosj_ref) = upper('" + SqlQuote(s_code) + "')");

                    int aaa = 0;
                    s_rc = conn.ExecuteUpdateSQL(ref aaa);
                    if (s_rc != "OK") throw new cDBException(s_rc);
                }
                else
                {
                    int i_objectId = 0;
                    s_rc = conn.NextObjectId(ref i_objectId);
                    if (s_rc != "OK") throw new Exception(s_rc);

                    conn.NewInsertCommand("insert into t112dok_prosjekt (prosj_ref, prosj_navn, status, objectid, flagged, opprettet_av, opprettet_dato) values (?, ?, ?, ?, ?, ?, ?)");

                    conn.NewParameterValue("Insert", "prosj_ref", "varchar2", 30, s_code);
                    conn.NewParameterValue("Insert", "prosj_navn", "varchar2", 255, s_name);
                    // New projects start with status 'R'; the sweep in UpdateProjectStatus sets
                    // unlisted projects to 'S'.
                    conn.NewParameterValue("Insert", "status", "varchar2", 1, "R");
                    conn.NewParameterValue("Insert", "objectid", "int", 0, i_objectId);
                    conn.NewParameterValue("Insert", "flagged", "varchar2", 1, "J");
                    // The creator is recorded as the logged-in JT user, with the current local
                    // time.
                    conn.NewParameterValue("Insert", "opprettet_av", "varchar2", 10, cStartData.JTUser);
                    conn.NewParameterValue("Insert", "opprettet_dato", "date", 70, DateTime.Now);

                    int res = -1;
                    s_rc = conn.ExecuteInsertSQL(ref res);
                    if (s_rc != "OK") 
                        throw new Exception(s_rc);
                }
            }
            catch (cDBException ex)
            {
                s_rc = ex.Message;
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Update resource status
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <returns>Succes/error string</returns>
        private static string UpdateResourceStatus(cDBConn conn)
        {
            string s_erMld = "";

            try
            {
                // Sweep: INTERN persons not flagged during this run, with null counting as 'N',
                // become inactive ('I').
                conn.NewUpdateCommand("update t146person set status = 'I' where nvl(flagged,'N') = 'N' and upper(firma_k) = 'INTERN'");

                int n_Res = 0;
                s_erMld = conn.ExecuteUpdateSQL(ref n_Res);
                if (s_erMld != "OK")
                    throw new Exception("Feil ved oppdatering av status for ressurs: " + s_erMld);

                // The reset covers every row in t146person, not only INTERN, and runs only after
                // the status update succeeded, so every flag is 'N' before the next
                // synchronisation.
                conn.NewUpdateCommand("update t146person set flagged = 'N'");

                int aaa = 0;
                s_erMld = conn.ExecuteUpdateSQL(ref aaa);
                if (s_erMld != "OK")
                    throw new Exception("Feil ved oppdatering av flagg: " + s_erMld);
            }
            catch (cDBException ex)
            {
                s_erMld = ex.Message;
            }
            catch (Exception ex)
            {
                s_erMld = ex.Message;
            }

            // On success this holds "OK" from the last ExecuteUpdateSQL call.
            return s_erMld;
        }

        /// <summary>
        /// Update project status
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <returns>Succes/error string</returns>
        private static string UpdateProjectStatus(cDBConn conn)
        {
            string s_rc = "";

            try
            {
                // Projects not flagged during this run, with null counting as 'N', are set to 'S'.
                conn.NewUpdateCommand("update t112dok_prosjekt set status = 'S' where nvl(flagged,'N') = 'N'");

                int n_Res = 0;
                s_rc = conn.ExecuteUpdateSQL(ref n_Res);
                if (s_rc != "OK")
                    throw new Exception("Feil ved avslutting av gamle prosjekter: " + s_rc);

                // Every project's flag is reset to 'N' so the next run starts unmarked.
                conn.NewUpdateCommand("update t112dok_prosjekt set flagged = 'N'");

                int aaa = 0;
                s_rc = conn.ExecuteUpdateSQL(ref aaa);
                if (s_rc != "OK")
                    throw new Exception("Feil ved oppdatering av flagg: " + s_rc);
            }
            catch (cDBException ex)
            {
                s_rc = ex.Message;
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }



        /// <summary>
        /// Update department status
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <returns>Succes/error string</returns>
        private static string UpdateDepartmentStatus(cDBConn conn)
        {
            string s_rc = "";

            try
            {
                // Departments not flagged during this run, with null counting as 'N', are set to
                // 'I'.
                conn.NewUpdateCommand("update t23jobb_kategori set status = 'I' where nvl(flagged,'N') = 'N'");

                int n_Res = 0;
                s_rc = conn.ExecuteUpdateSQL(ref n_Res);
                if (s_rc != "OK")
                    throw new Exception("Feil ved lukking av gamle avdelinger: " + s_rc);

                // Every department's flag is reset to 'N' for the next run.
                conn.NewUpdateCommand("update t23jobb_kategori set flagged = 'N'");

                int aaa = 0;
                s_rc = conn.ExecuteUpdateSQL(ref aaa);
                if (s_rc != "OK")
                    throw new Exception("Feil ved oppdatering av flagg: " + s_rc);
            }
            catch (cDBException ex)
            {
                s_rc = ex.Message;
            }
            catch (Exception ex)
            {
                s_rc = ex.Message;
            }

            return s_rc;
        }

        /// <summary>
        /// Resolve servername from xml data
        /// </summary>
        /// <param name="s_xml">Xml data</param>
        /// <returns>url to server</returns>
        private static string GetServerAdress(string s_xml)
        {
            string s_erMld = "";

            try
            {
                XmlDocument doc;
                XmlNode docNode;

                doc = new XmlDocument();
                doc.LoadXml(s_xml);
                // Only the value "NIS" selects cStartData.NISServerAdress; any other system name,
                // such as ARBORDRE, goes to cStartData.AgressoServerAdress.
                docNode = doc.SelectSingleNode("/bkkdata/systemnavn/text()");

                if (docNode.Value == "NIS")
                    return cStartData.NISServerAdress;
                else
                    return cStartData.AgressoServerAdress;
            }
            catch (Exception ex)
            {
                // On failure the exception message is returned in place of an address, and the
                // caller receives it as a URL string.
                s_erMld = ex.Message;
            }

            return s_erMld;
        }

        /// <summary>
        /// Logs external error.
        /// </summary>
        /// <param name="conn">DB connection object</param>
        /// <param name="s_name">Name</param>
        /// <param name="s_text">Description</param>
        /// <param name="s_aono">Ao no</param>
        /// <returns>ok or error</returns>
        private static string LogExternalError(cDBConn conn, string s_name, string s_text, string s_aono)
        {

            string s_erMld = "OK";
            try
            {
                // Each error reply adds one row holding the current time, the server's message
                // text and name, and the order number held in AO_No.
                conn.NewInsertCommand("insert into oko_status (dato, tekst, navn, arbordre) values (?, ?, ?, ?)");

                conn.NewParameterValue("Insert", "dato", "date", 70, DateTime.Now);
                conn.NewParameterValue("Insert", "tekst", "varchar2", 255, s_text);
                conn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                conn.NewParameterValue("Insert", "arbordre", "varchar2", 255, s_aono);

                int n_rowsAffected = -1;

                s_erMld = conn.ExecuteInsertSQL(ref n_rowsAffected);
                if (s_erMld != "OK")
                    throw new Exception(s_erMld);

            }
            catch (Exception ex)
            {
                s_erMld = ex.Message;
            }

            return s_erMld;
        }
    }
}
