/*
 * Builds work-order and lookup requests as XML, sends them to an external HTTP endpoint or to a
 * local simulation, and applies the replies to the local database. GetExternalData is the entry
 * point: it builds or accepts the request XML, sends it through SendXMLToServer or
 * SendXMLToServerSimuler depending on cStartData.SimulerResultat, and passes the reply to
 * ReadXMLResult. ReadXMLResult either logs an error reply or hands the reply to an import routine.
 * GetWOXML produces the order XML that callers pass back in for nyordre and endreordre, and it
 * uses the description set through WoText beforehand. The department, project and employee imports
 * all follow one pattern: each item in the reply is inserted or flagged, rows left unflagged are
 * given an inactive status, and then all flags are cleared. Most methods report an outcome by
 * returning "OK" or an error message instead of throwing.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Net;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL
{
    /// <summary>
    /// One instance holds a database handler plus per-call state (the description text and the last
    /// order number), so calls made on the same instance share that state.
    /// </summary>
    public class cAgressoData
    {
        /// <summary>
        /// Used by every database call in the instance methods; the static helpers receive a
        /// handler as a parameter instead.
        /// </summary>
        DatabaseHandler activeconn;
        /// <summary>
        /// Description text consumed by the next GetWOXML call. While it is null, GetWOXML reads
        /// the stored text from the database for endreordre.
        /// </summary>
        string s_WOtext;
        /// <summary>
        /// Order number from the last nyordre or endreordre request sent through GetExternalData.
        /// It keeps its value across later calls on the same instance, and it is written with any
        /// error reply that ReadXMLResult logs.
        /// </summary>
        string AO_No = "";
        /// <summary>
        /// Only stores the handler; nothing is queried until a method runs.
        /// </summary>
        public cAgressoData(DatabaseHandler conn)
        {
            activeconn = conn;
        }

        /// <summary>
        /// Write-only: there is no getter, and the value is read only inside GetWOXML.
        /// </summary>
        public string WoText
        {
            set { s_WOtext = value; }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, and turns null
        /// into an empty string; for example a'b becomes a''b.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return (s_value == null) ? "" : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps description text into 60-character lines joined by "\n", after turning existing
        /// newlines into spaces. Text of 60 characters or fewer is returned unchanged. For 130
        /// characters the result is three lines of 60, 60 and 10. At exactly 120 characters there
        /// are two lines, because the remainder is zero. The loop stops once ten full lines are
        /// written, so at most 600 characters come out. Failures such as a null input are caught
        /// and returned as the message.
        /// </summary>
        private string splitWOText(string s_WOTextIn, ref string s_WOTextOut)
        {
            string s_errortxt = "OK";
            try
            {
                // Flattening newlines first means the only line breaks in the output are the ones
                // this method inserts.
                s_WOTextIn = s_WOTextIn.Replace("\n", " ");
                int i_length = s_WOTextIn.Length;
                if (i_length > 60)
                {
                    bool firsttime = true;
                    bool goon = true;
                    int i_pos = 0;
                    int i_chop = 60;
                    int i_count = 0;
                    int i_rest = i_length;
                    while (goon)
                    {
                        if (i_rest > 60)
                        {
                            if (firsttime)
                            {
                                // The first line gets no leading separator; every later line is
                                // prefixed with "\n".
                                s_WOTextOut = s_WOTextIn.Substring(i_pos, i_chop);
                            }
                            else
                            {
                                s_WOTextOut = s_WOTextOut + "\n" + s_WOTextIn.Substring(i_pos, i_chop);
                            }
                            i_count += 1;
                            firsttime = false;
                            i_rest = i_rest - 60;
                            i_pos = i_pos + 60;
                        }
                        else
                        {
                            // A zero remainder means the text ended exactly on a 60-character
                            // boundary, so no empty trailing line is added.
                            if (i_rest > 0)
                            {
                                s_WOTextOut = s_WOTextOut + "\n" + s_WOTextIn.Substring(i_pos, i_rest);
                            }
                            goon = false;
                        }
                        // Only full 60-character chunks raise the count, so the cap is reached at
                        // 600 characters; with 650 input characters, the last 50 are never
                        // appended.
                        if (i_count == 10)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    s_WOTextOut = s_WOTextIn;
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Reads the stored description of a work order from its history row, converts the rich
        /// text to plain text and returns at most 600 characters, which matches the output limit of
        /// splitWOText. A non-blank js_objectid selects the jobspes_t column, otherwise tekst is
        /// read. In both queries, only rows whose value has a non-zero length match.
        /// </summary>
        public string getMissingWOText(string s_objectid, string s_js_objectid, ref string s_wotext)
        {
            string s_errortxt = "OK";
            string s_text = "";
            string s_readSQL = "";
            s_wotext = "";
            MemoryStream theBlob = null;
            theBlob = new MemoryStream();
            try
            {
                // Parsing to long and back puts only a plain number into the SQL text; a
                // non-numeric id raises a FormatException, which is returned as the message.
                string s_id = long.Parse(s_objectid).ToString();
                if ((s_js_objectid != null) && (s_js_objectid.Trim() != String.Empty))
                {
                    s_readSQL = "select jobspes_t from t24jobb_historikk where " + FDVLib.isyDBC.isyNvl("dbms_lob.getlength(jobspes_t)", "0") + " > 0 and objectid= " + s_id;
                }
                else
                {
                    s_readSQL = "select tekst from t24jobb_historikk where " + FDVLib.isyDBC.isyNvl("dbms_lob.getlength(tekst)", "0") + " > 0 and objectid= " + s_id;
                }
                // ReadBlob reports its status as a string. "NotFound" is accepted here, and
                // processing goes on with the stream as ReadBlob left it.
                s_text = activeconn.ReadBlob(s_readSQL, ref theBlob);
                if (((s_text != "OK") && (s_text != "NotFound")))
                {
                    throw new DatabaseException(s_text);
                }
                // Rewinding lets LoadFile read the blob from its start, whatever position ReadBlob
                // left.
                theBlob.Position = 0;
                // The RichTextBox serves only as a converter: loading the RTF into it and reading
                // Text strips the formatting.
                RichTextBox defaultText = new RichTextBox();
                defaultText.LoadFile(theBlob, RichTextBoxStreamType.RichText);
                // A 750-character text yields its first 600 characters; a 200-character text is
                // returned whole.
                if (defaultText.Text.Length >= 600)
                {
                    s_wotext = defaultText.Text.Substring(0, 600);
                }
                else
                {
                    s_wotext = defaultText.Text.Substring(0);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        /// <summary>
        /// Builds the request XML for one work order from a data row. Fields are checked in a fixed
        /// order, and the first empty or invalid value throws a message looked up by key, so the
        /// caller gets exactly one reason. Area and group codes are looked up for the equipment id.
        /// The contact is replaced by initials when a lookup finds them. The description comes from
        /// WoText or, for endreordre with no text set, from the database. s_outputXML is written
        /// only after every check passes.
        /// </summary>
        public string GetWOXML(string s_metoded, DataRow d_row, ref string s_outputXML)
        {
            string s_errortxt = "OK";
            try
            {
                if (d_row != null)
                {
                    string s_user = String.Empty;
                    // The brukernavn value is os_bruker from the jt_users row whose bruker matches
                    // cStartData.JTUser, compared case-insensitively.
                    activeconn.GetText("select os_bruker from jt_users where upper(bruker) = upper('" + SqlText(FDVLib.cStartData.JTUser) + "')", ref s_user);
                    string s_eqid = d_row["objid"].ToString();
                    if ((s_eqid == null) || (s_eqid.Trim() == String.Empty))
                    {
                        // Each validation throws here, and the catch at the end turns the message
                        // into the return value.
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDEQUIPID"));
                    }
                    string s_avdkode = "";
                    // GetSingleEquipCode returns its own status; the NOTVALID value in the
                    // returned code is handled below as a separate invalid case.
                    s_errortxt = FDVLib.cFunctions.GetSingleEquipCode(activeconn, FDVLib.cFunctions.GetAreaCodeName(), s_eqid, ref s_avdkode);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    // A blank result and the NOTVALID marker both count as a missing area code.
                    if ((s_avdkode == null) || (s_avdkode.Trim() == String.Empty) || (s_avdkode == "NOTVALID"))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDAREA"));
                    }
                    string s_objektkode = "";
                    s_errortxt = FDVLib.cFunctions.GetSingleEquipCode(activeconn, FDVLib.cFunctions.GetGroupCodeName(), s_eqid, ref s_objektkode);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    // Same rule as the area code: blank or NOTVALID means no usable group code.
                    if ((s_objektkode == null) || (s_objektkode.Trim() == String.Empty) || (s_objektkode == "NOTVALID"))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDGROUP"));
                    }
                    string s_sted = d_row["navn"].ToString();
                    if ((s_sted == null) || (s_sted.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDWONAME"));
                    }
                    // The address is cut to 50 characters, so a 70-character name keeps its first
                    // 50.
                    if (s_sted.Length > 50)
                    {
                        s_sted = s_sted.Substring(0, 50);
                    }
                    string s_aono = d_row["altjobb_k"].ToString();
                    if ((s_aono == null) || (s_aono.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDWONO"));
                    }
                    string s_akode = d_row["ordre_id"].ToString();
                    // Convert.ToDateTime throws a FormatException for an empty or unparsable
                    // value, and that message is returned rather than INVALIDFROMDATE.
                    DateTime d_plandato = Convert.ToDateTime(d_row["plan_dato"].ToString());
                    // Dates are sent as two-digit day, two-digit month and four-digit year,
                    // separated by dots.
                    string s_fradato = d_plandato.ToString("dd.MM.yyyy");
                    if ((s_fradato == null) || (s_fradato.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDFROMDATE"));
                    }
                    DateTime d_plandato2 = Convert.ToDateTime(d_row["ferdig_dato"].ToString());
                    string s_tildato = d_plandato2.ToString("dd.MM.yyyy");
                    if ((s_tildato == null) || (s_tildato.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDTODATE"));
                    }
                    string s_kontakt = d_row["ansvarlig"].ToString();
                    if ((s_kontakt == null) || (s_kontakt.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDRESP"));
                    }
                    string s_outitext = "";
                    // GetInitOnName maps the responsible person's name to initials; the initials
                    // replace the name only when they are found and not NOTVALID.
                    s_errortxt = FDVLib.cFunctions.GetInitOnName(activeconn, s_kontakt, ref s_outitext);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    if ((s_outitext != null) && (s_outitext.Trim() != String.Empty) && (s_outitext != "NOTVALID"))
                    {
                        s_kontakt = s_outitext;
                    }
                    else
                    {
                        // Without initials, the name itself is sent, cut to 12 characters, so a
                        // 15-character name loses its last 3.
                        if (s_kontakt.Length > 12)
                        {
                            s_kontakt = s_kontakt.Substring(0, 12);
                        }
                    }
                    string s_ansvnr = d_row["utf_avd"].ToString();
                    if ((s_ansvnr == null) || (s_ansvnr.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDUTFAVD"));
                    }
                    string s_projnr = d_row["prosjekt_k"].ToString();
                    if ((s_projnr == null) || (s_projnr.Trim() == String.Empty))
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDPROJECT"));
                    }
                    string s_outwotext = "";
                    string s_wotextin = s_WOtext;
                    // Only endreordre falls back to the stored description; for nyordre, the text
                    // must come from WoText.
                    if (s_wotextin == null && s_metoded == "endreordre")
                    {
                        s_errortxt = getMissingWOText(d_row["objectid"].ToString(), d_row["js_objectid"].ToString(), ref s_wotextin);
                    }
                    // GetWOXML returns whatever splitWOText returns, and the XML below is built
                    // either way. With a null text, the split reports an error and beskrivelse
                    // stays empty.
                    s_errortxt = splitWOText(s_wotextin, ref s_outwotext);
                    // The prolog declares ISO-8859-1, which SendXMLToServer matches when it
                    // encodes the body.
                    s_outputXML = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?>";
                    s_outputXML = s_outputXML + "<bkkdata>";
                    s_outputXML = s_outputXML + "<systemnavn>ARBORDRE</systemnavn>";
                    s_outputXML = s_outputXML + "<brukernavn>" + s_user + "</brukernavn>";
                    s_outputXML = s_outputXML + "<metode>" + s_metoded + "</metode>";
                    s_outputXML = s_outputXML + "<parametre>";
                    s_outputXML = s_outputXML + "<selskap>BL</selskap>";
                    // Only anleggsadresse, kontaktperson and beskrivelse are wrapped in CDATA. The
                    // other values are inserted without escaping, so they must contain no markup
                    // characters.
                    s_outputXML = s_outputXML + "<virksomhetsomraade>" + s_avdkode + "</virksomhetsomraade>";
                    s_outputXML = s_outputXML + "<ordreansvar>" + s_akode + "</ordreansvar>";
                    s_outputXML = s_outputXML + "<ansvarsnr>" + s_ansvnr + "</ansvarsnr>";
                    s_outputXML = s_outputXML + "<prosjektnr>" + s_projnr + "</prosjektnr>";
                    s_outputXML = s_outputXML + "<ordrenr>" + s_aono + "</ordrenr>";
                    s_outputXML = s_outputXML + "<objektnr>" + s_objektkode + "</objektnr>";
                    s_outputXML = s_outputXML + "<fra_dato>" + s_fradato + "</fra_dato>";
                    s_outputXML = s_outputXML + "<til_dato>" + s_tildato + "</til_dato>";
                    s_outputXML = s_outputXML + "<anleggsadresse>";
                    s_outputXML = s_outputXML + "<![CDATA[" + s_sted + "]]>";
                    s_outputXML = s_outputXML + "</anleggsadresse>";
                    s_outputXML = s_outputXML + "<kontaktperson>";
                    s_outputXML = s_outputXML + "<![CDATA[" + s_kontakt + "]]>";
                    s_outputXML = s_outputXML + "</kontaktperson>";
                    s_outputXML = s_outputXML + "<beskrivelse>";
                    s_outputXML = s_outputXML + "<![CDATA[" + s_outwotext + "]]>";
                    s_outputXML = s_outputXML + "</beskrivelse>";
                    s_outputXML = s_outputXML + "</parametre>";
                    s_outputXML = s_outputXML + "</bkkdata>";
                }
                else
                {
                    // A null row is the only case in which no field is read; it fails with
                    // ERRORBUILDWOXML.
                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("ERRORBUILDWOXML"));
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
            
        }

        /// <summary>
        /// Sends one request to the external system and returns its processed result. The method
        /// name picks the request. The three hent methods and finnnesteordrenr build fixed XML,
        /// NyKomp wraps s_input as alt_k, and nyordre and endreordre send s_input as given.
        /// s_output is written only after both the send and ReadXMLResult report OK. It is empty
        /// for every method except finnnesteordrenr, which yields the next order number.
        /// </summary>
        public string GetExternalData(string s_metode, string s_input, ref string s_output)
        {
            string s_errortxt = "OK";
            string s_resultout = "";
            try
            {
                string s_navn = String.Empty;
                // Same user lookup as in GetWOXML; the result fills brukernavn in the fixed
                // requests.
                activeconn.GetText("select os_bruker from jt_users where upper(bruker) = upper('" + SqlText(FDVLib.cStartData.JTUser) + "')", ref s_navn);
                string s_xml = "";
                string s_outputXML = "";
                if (s_metode == "hentavdelinger")
                {
                    s_xml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>" + s_navn + "</brukernavn><metode>hentavdelinger</metode><parametre><selskap>BL</selskap></parametre></bkkdata>";
                }
                else if (s_metode == "hentprosjekter")
                {
                    s_xml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>" + s_navn + "</brukernavn><metode>hentprosjekter</metode><parametre><selskap>BL</selskap></parametre></bkkdata>";
                }
                else if (s_metode == "hentansatte")
                {
                    s_xml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>" + s_navn + "</brukernavn><metode>hentansatte</metode><parametre><selskap>BL</selskap></parametre></bkkdata>";
                }
                else if (s_metode == "NyKomp")
                {
                    // NyKomp uses a different systemnavn, and GetServerAdress reads that name to
                    // choose the NIS server address.
                    s_xml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>NIS</systemnavn><brukernavn>" + s_navn + "</brukernavn><metode>NyKomp</metode><parametre><alt_k>" + s_input + "</alt_k></parametre></bkkdata>";
                }
                else if (s_metode == "finnnesteordrenr")
                {
                    // Two zero bounds mean no order-number range is configured, so the request is
                    // refused before anything is sent.
                    if (FDVLib.cStartData.AO_min == 0 && FDVLib.cStartData.AO_max == 0)
                    {
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDINTERVALL"));
                    }
                    s_xml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><systemnavn>ARBORDRE</systemnavn><brukernavn>" + s_navn + "</brukernavn><metode>finnnesteordrenr</metode><parametre><selskap>BL</selskap><minverdi>" + FDVLib.cStartData.AO_min + "</minverdi><maxverdi>" + FDVLib.cStartData.AO_max + "</maxverdi></parametre></bkkdata>";
                }
                else if (s_metode == "nyordre")
                {
                    // The caller supplies the complete order XML, normally the output of GetWOXML.
                    s_xml = s_input;   
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(s_xml);
                    // The order number is kept in AO_No so that an error reply can be logged
                    // against it. XML without an ordrenr text node raises a
                    // NullReferenceException, which is returned as the message.
                    XmlNode AONode = doc.SelectSingleNode("//ordrenr/text()");
                    AO_No = AONode.Value;
                }
                else if (s_metode == "endreordre")
                {
                    s_xml = s_input;               
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(s_xml);
                    XmlNode AONode = doc.SelectSingleNode("//ordrenr/text()");                
                    AO_No = AONode.Value;
                }                
                else
                {
                    s_xml = "";
                }
                // An empty request means the method name matched no branch above, so the method
                // fails with INVALIDMETHOD before sending.
                if (s_xml != "")
                {
                    // With SimulerResultat set, no HTTP call is made: the request is written to a
                    // log file and a fixed reply is used instead.
                    if (FDVLib.cStartData.SimulerResultat)
                    {
                        s_errortxt = SendXMLToServerSimuler(activeconn, s_xml, ref s_outputXML, s_metode);
                    }
                    else
                    {
                        s_errortxt = SendXMLToServer(s_xml, ref s_outputXML);
                    }
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    // Both real and simulated replies go through the same parsing and import code.
                    s_errortxt = ReadXMLResult(activeconn, s_outputXML, s_metode, ref s_resultout);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    s_output = s_resultout;
                }
                else
                {
                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDMETHOD") + ": " + s_metode);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        
        /// <summary>
        /// Posts the XML and returns the raw reply. The body is sent as ISO-8859-1 bytes, as its
        /// prolog declares, and the reply is decoded as ISO-8859-1.
        /// </summary>
        static string SendXMLToServer(string s_xml, ref string s_resultxml)
        {
            string s_errortxt = "OK";
            try
            {
                // The target address depends on the request's systemnavn, which GetServerAdress
                // reads by parsing the XML again.
                HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(new Uri(GetServerAdress(s_xml)));
                webReq.Method = "POST";
                webReq.ContentType = "application/xml";
                webReq.Accept = "application/xml";
                // ISO-8859-1 uses one byte per character, so ContentLength equals the string
                // length; characters it cannot represent are replaced during encoding.
                byte[] dataToPost = Encoding.GetEncoding("ISO-8859-1").GetBytes(s_xml);
                webReq.ContentLength = dataToPost.Length;
                Stream reqStrm = webReq.GetRequestStream();
                reqStrm.Write(dataToPost, 0, dataToPost.Length);
                reqStrm.Close();
                // The request stream was closed above, before GetResponse is called. An HTTP error
                // status surfaces as a WebException, which is returned as its message.
                HttpWebResponse webResp = (HttpWebResponse)webReq.GetResponse();
                Encoding enc = System.Text.Encoding.GetEncoding("ISO-8859-1");
                Stream responseStream = webResp.GetResponseStream();
                using (StreamReader reader = new StreamReader(responseStream, enc))
                {
                    s_resultxml = reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Stands in for the external server. It writes the request XML to a file named after the
        /// method in the log directory read from jt_kunde, then returns a fixed reply for that
        /// method. An unknown method fails with INVALIDMETHOD.
        /// </summary>
        static string SendXMLToServerSimuler(DatabaseHandler conn, string s_xml, ref string s_resultxml, string s_metoded)
        {
            string s_errortxt = "OK";
            try
            {
                FDVLib.Logger L;
                string s_logkatalog = String.Empty;
                conn.GetText("select path_log from jt_kunde", ref s_logkatalog);
                // The file path is the directory text joined directly to the method name plus
                // ".xml", so path_log must end with a separator for the file to land inside that
                // directory.
                L = new FDVLib.Logger(s_logkatalog + s_metoded + ".xml", false);
                L.add(s_xml);
                L.Dispose();
                // The fixed replies use the element paths that GetDepartmentData, GetProjectData
                // and GetResourceData read, so simulated runs exercise the real import code.
                if (s_metoded == "hentavdelinger")
                {
                    s_resultxml = "<?xml version='1.0' encoding='iso-8859-1' ?><bkkdata><parametre><avdeling><avdnr>349405</avdnr><avdnavn>NORLALIX Bredbånd samband5</avdnavn></avdeling><avdeling><avdnr>349402</avdnr><avdnavn>NORLALIX Bredb?nd radiosamband</avdnavn></avdeling><avdeling><avdnr>349403</avdnr><avdnavn>NORLALIX Bredb?nd Diverse</avdnavn></avdeling><avdeling><avdnr>349411</avdnr><avdnavn>Fjordlink Samband</avdnavn></avdeling></parametre></bkkdata>";
                }
                else if (s_metoded == "hentprosjekter")
                {
                    s_resultxml = "<?xml version='1.0' encoding='iso-8859-1' ?><bkkdata><parametre><prosjekt><nr>349401</nr><navn>NORLALIX Bredb?nd samband</navn></prosjekt><prosjekt><nr>349402</nr><navn>NORLALIX Bredb?nd radiosamband</navn></prosjekt><prosjekt><nr>349403</nr><navn>NORLALIX Bredb?nd Diverse</navn></prosjekt><prosjekt><nr>349411</nr><navn>Fjordlink Samband</navn></prosjekt></parametre></bkkdata>";
                }
                else if (s_metoded == "hentansatte")
                {
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><parametre><ansatt><ansattnr>7092</ansattnr><initialer>pn1001</initialer><personnavn>Nilsen Per</personnavn></ansatt><ansatt><ansattnr>924</ansattnr><initialer>kh1002</initialer><personnavn>Holm Kari</personnavn></ansatt><ansatt><ansattnr>7718</ansattnr><initialer>sd1003</initialer><personnavn>Dahl &#216;ystein</personnavn></ansatt></parametre></bkkdata>";
                }
                else if (s_metoded == "NyKomp")
                {
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>NyKomp</navn><melding>Ok</melding><status>1</status></transaksjon></bkkdata>";
                }
                else if (s_metoded == "finnnesteordrenr")
                {
                    // The next sequence value is negated; for example, 1234 becomes -1234.
                    // GetOrderNo still checks this value against AO_min and AO_max, so it passes
                    // only if the configured interval includes it.
                    int i_nytt = 0;
                    conn.GetInteger("select objid_seq.nextval from dual", ref i_nytt);
                    i_nytt = i_nytt * -1;
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>finnnesteordrenr</navn><nesteordrenr>" + i_nytt.ToString() + "</nesteordrenr></transaksjon></bkkdata>";
                }
                else if (s_metoded == "nyordre")
                {
                    // Order and NyKomp replies carry only a status, which ReadXMLResult does not
                    // inspect.
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>nyordre</navn><melding>Ok</melding><status>1</status></transaksjon></bkkdata>";
                }
                else if (s_metoded == "endreordre")
                {
                    s_resultxml = "<?xml version='1.0' encoding='ISO-8859-1' standalone='yes'?><bkkdata><transaksjon><navn>endreordre</navn><melding>Ok</melding><status>1</status></transaksjon></bkkdata>";
                }
                else
                {
                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDMETHOD") + ": " + s_metoded);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Parses a reply and acts on it. A root element named exception marks an error reply: its
        /// navn and melding are logged to oko_status with the current AO_No, and the method fails
        /// with the melding text. Otherwise the method name selects an import routine. For nyordre,
        /// endreordre and NyKomp, the reply is accepted without further reading. Only
        /// finnnesteordrenr writes s_output.
        /// </summary>
        private string ReadXMLResult(DatabaseHandler conn, string s_xml, string s_metode, ref string s_output)
        {
            string s_errortxt = "OK";
            string s_outvalue = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(s_xml);
                if (doc.DocumentElement.Name.ToString() == "exception")
                {
                    XmlNode namenode = doc.SelectSingleNode("/exception/navn/text()");
                    XmlNode textnode = doc.SelectSingleNode("/exception/melding/text()");
                    // An error reply missing navn or melding throws here; the outer catch returns
                    // that message, and nothing is logged.
                    string s_name = namenode.Value;
                    string s_text = textnode.Value;
                    // A failed log write is ignored, so the caller sees the reply's own error
                    // text.
                    try
                    {
                        s_errortxt = LogExternalError(conn, s_name, s_text, AO_No);
                    }
                    catch (Exception)
                    {
                    }
                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("AGRESSOERROR") + ": " + s_text);
                }
                // An unknown name fails with INVALIDMETHOD; GetExternalData only passes names it
                // built a request for.
                switch (s_metode)
                {
                    case "hentavdelinger":
                        s_errortxt = GetDepartmentData(conn, doc);
                        if (s_errortxt != "OK")
                        {
                            throw new Exception(s_errortxt);
                        }
                        break;
                    case "hentprosjekter":
                        s_errortxt = GetProjectData(conn, doc);
                        if (s_errortxt != "OK")
                        {
                            throw new Exception(s_errortxt);
                        }
                        break;
                    case "hentansatte":
                        s_errortxt = GetResourceData(conn, doc);
                        if (s_errortxt != "OK")
                        {
                            throw new Exception(s_errortxt);
                        }
                        break;
                    case "finnnesteordrenr":
                        // The number is copied to s_output only after GetOrderNo accepts it.
                        s_errortxt = GetOrderNo(conn, doc, ref s_outvalue);
                        if (s_errortxt != "OK")
                        {
                            throw new Exception(s_errortxt);
                        }
                        s_output = s_outvalue;
                        break;
                    case "nyordre":
                    case "endreordre":
                    case "NyKomp":
                        break;
                   default:
                        throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDMETHOD") + ": " + s_metode);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Reads nesteordrenr from the reply and accepts it only inside the configured range,
        /// bounds included. With AO_min 100000 and AO_max 199999, the value 199999 passes and
        /// 200000 fails with WONONOTININTERVALL. saono is assigned before the check, but
        /// ReadXMLResult copies it out only on OK.
        /// </summary>
        private static string GetOrderNo(DatabaseHandler conn, XmlDocument doc, ref string saono)
        {
            string s_errortxt = "OK";
            try
            {
                XmlNode ordrenrnode = doc.SelectSingleNode("//nesteordrenr/text()");
                saono = ordrenrnode.Value;
                // A missing node or a non-numeric value throws, and the message is returned.
                double d_valgt = Convert.ToDouble(saono);
                double d_AOMin = Convert.ToDouble(FDVLib.cStartData.AO_min);
                double d_AOMax = Convert.ToDouble(FDVLib.cStartData.AO_max);
                if (d_valgt > d_AOMax || d_valgt < d_AOMin)                    
                {
                    throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("WONONOTININTERVALL"));
                }
            }                        
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Imports employees. Each ansatt becomes or refreshes a person row, then
        /// UpdateResourceStatus deactivates the rest. The first failing item stops the loop before
        /// the status step, so no row is deactivated in that run. Rows already flagged keep J until
        /// a later run finishes. An empty list flags nothing, so every person row whose flag is N
        /// gets status I.
        /// </summary>
        private static string GetResourceData(DatabaseHandler conn, XmlDocument doc)
        {
            string s_errortxt = "OK";
            try
            {
                XmlNodeList resultNodes;
                // The path is relative to the document node, so it matches only when the root
                // element is bkkdata.
                resultNodes = doc.SelectNodes("bkkdata/parametre/ansatt");
                for (int i = 0; i < resultNodes.Count; i++)
                {
                    // A missing child element leaves the node null; reading its InnerText then
                    // throws, and the import ends with that message.
                    XmlNode node = resultNodes.Item(i).SelectSingleNode("ansattnr");
                    XmlNode node2 = resultNodes.Item(i).SelectSingleNode("personnavn");
                    XmlNode node3 = resultNodes.Item(i).SelectSingleNode("initialer");
                    string s_code = node.InnerText;
                    string s_name = node2.InnerText;
                    string s_init = node3.InnerText;
                    s_errortxt = InsertResourceData(conn, s_code, s_name, s_init);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                }
                // Runs only after every listed employee has been flagged; running it earlier would
                // deactivate people still in the list.
                s_errortxt = UpdateResourceStatus(conn);
                if (s_errortxt != "OK")
                {
                    throw new Exception(s_errortxt);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Imports projects with the same flag pattern as employees. Each prosjekt is inserted or
        /// flagged through InsertProjectData, and UpdateProjectStatus then closes every unflagged
        /// project. A failure on any item ends the run before any project is closed.
        /// </summary>
        private static string GetProjectData(DatabaseHandler conn, XmlDocument doc)
        {
            string s_errortxt = "OK";
            try
            {
                XmlNodeList resultNodes;
                resultNodes = doc.SelectNodes("bkkdata/parametre/prosjekt");
                for (int i = 0; i < resultNodes.Count; i++)
                {
                    XmlNode node = resultNodes.Item(i).SelectSingleNode("nr");
                    XmlNode node2 = resultNodes.Item(i).SelectSingleNode("navn");
                    string s_code = node.InnerText;
                    string s_name = node2.InnerText;
                    s_errortxt = InsertProjectData(conn, s_code, s_name);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                }
                s_errortxt = UpdateProjectStatus(conn);
                if (s_errortxt != "OK")
                {
                    throw new Exception(s_errortxt);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        private static string GetDepartmentData(DatabaseHandler conn, XmlDocument doc)
        {
            string s_errortxt = "OK";
            try
            {
                XmlNodeList resultNodes;
                resultNodes = doc.SelectNodes("bkkdata/parametre/avdeling");
                for (int i = 0; i < resultNodes.Count; i++)
                {
                    XmlNode node = resultNodes.Item(i).SelectSingleNode("avdnr");
                    XmlNode node2 = resultNodes.Item(i).SelectSingleNode("avdnavn");
                    string s_code = node.InnerText;
                    string s_name = node2.InnerText;
                    s_errortxt = InsertDepartmentData(conn, s_code, s_name);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                }
                s_errortxt = UpdateDepartmentStatus(conn);
                if (s_errortxt != "OK")
                {
                    throw new Exception(s_errortxt);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Inserts or updates a department in t23jobb_kategori, matching the code
        /// case-insensitively. An existing row is only flagged J; a new row is inserted already
        /// flagged, with status A. The flag tells UpdateDepartmentStatus that the code was present
        /// in this import.
        /// </summary>
        private static string InsertDepartmentData(DatabaseHandler conn, string s_code, string s_name)
        {
            string s_errortxt = "OK";
            try
            {
                int i_antrader = 0;
                s_errortxt = conn.GetInteger("select count(*) from t23jobb_kategori where upper(jobbkat_k) = upper('" + SqlText(s_code) + "')", ref i_antrader);
                if (s_errortxt != "OK")
                {
                    throw new DatabaseException(s_errortxt);
                }
                if (i_antrader > 0)
                {
                    conn.NewUpdateCommand("update t23jobb_kategori set flagged = 'J' where upper(jobbkat_k) = upper('" + SqlText(s_code) + "')");
                    int i_rows = 0;
                    s_errortxt = conn.ExecuteUpdateSQL(ref i_rows);
                    if (s_errortxt != "OK")
                    {
                        throw new DatabaseException(s_errortxt);
                    }
                }
                else
                {
                    int i_indeks = 0;
                    // The new index is the current maximum plus one, so a maximum of 7 yields 8.
                    // The isyNvl wrapper supplies 0 in place of a missing maximum, which makes the
                    // first index 1.
                    s_errortxt = conn.GetInteger("select " + FDVLib.isyDBC.isyNvl("max(indeks)", "0") + " from t23jobb_kategori", ref i_indeks);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    i_indeks = i_indeks + 1;
                    // The one name in the reply fills every language description column.
                    conn.NewInsertCommand("insert into t23jobb_kategori (jobbkat_k, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, status, indeks, flagged) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                    // The parameters are added in the same order as the columns and question marks
                    // in the statement above.
                    conn.NewParameterValue("Insert", "jobbkat_k", "varchar2", 10, s_code);
                    conn.NewParameterValue("Insert", "beskrivelse_no", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_en", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_se", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_de", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_es", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "beskrivelse_fr", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "status", "varchar2", 255, "A");
                    conn.NewParameterValue("Insert", "indeks", "int", 0, i_indeks);
                    conn.NewParameterValue("Insert", "flagged", "varchar2", 1, "J");
                    int i_antrader2 = -1;
                    s_errortxt = conn.ExecuteInsertSQL(ref i_antrader2);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_errortxt = e.Message;
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Inserts or updates an employee in t146person, matching person_k case-insensitively and
        /// only among rows whose firma_k is INTERN. A new row gets an object id from NextObjectId,
        /// status A, and J in flagged and in the three responsibility columns.
        /// </summary>
        private static string InsertResourceData(DatabaseHandler conn, string s_code, string s_name, string s_init)
        {
            string s_errortxt = "OK";
            try
            {
                int i_antrader = 0;
                s_errortxt = conn.GetInteger("select count(*) from t146person where upper(person_k) = upper('" + SqlText(s_code) + "') and upper(firma_k) = 'INTERN'", ref i_antrader);
                if (s_errortxt != "OK")
                {
                    throw new DatabaseException(s_errortxt);
                }
                if (i_antrader > 0)
                {
                    conn.NewUpdateCommand("update t146person set flagged = 'J' where upper(person_k) = upper('" + SqlText(s_code) + "') and upper(firma_k) = 'INTERN'");
                    int i_rows = 0;
                    s_errortxt = conn.ExecuteUpdateSQL(ref i_rows);
                    if (s_errortxt != "OK")
                    {
                        throw new DatabaseException(s_errortxt);
                    }
                }
                else
                {
                    int i_objid = 0;
                    // NextObjectId supplies the objectid for the new row; its status is checked
                    // before the insert is prepared.
                    s_errortxt = conn.NextObjectId(ref i_objid);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    conn.NewInsertCommand("insert into t146person (firma_k, person_k, initialer, person_t, objectid, flagged, status, ansvbestill, ansvutfor, utfor) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                    conn.NewParameterValue("Insert", "firma_k", "varchar2", 30, "INTERN");
                    conn.NewParameterValue("Insert", "person_k", "varchar2", 10, s_code);
                    conn.NewParameterValue("Insert", "initialer", "varchar2", 10, s_init);
                    conn.NewParameterValue("Insert", "person_t", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "objectid", "int", 0, i_objid);
                    conn.NewParameterValue("Insert", "flagged", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "status", "varchar2", 10, "A");
                    conn.NewParameterValue("Insert", "ansvbestill", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "ansvutfor", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "utfor", "varchar2", 1, "J");
                    int i_antrader2 = -1;
                    s_errortxt = conn.ExecuteInsertSQL(ref i_antrader2);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_errortxt = e.Message;
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }

        /// <summary>
        /// Inserts or updates a project in t112dok_prosjekt, matching prosj_ref case-insensitively.
        /// A new row gets status R, a new object id, and the current user and time as creator.
        /// </summary>
        private static string InsertProjectData(DatabaseHandler conn, string s_code, string s_name)
        {
            string s_errortxt = "OK";
            try
            {
                int i_antrader = 0;
                s_errortxt = conn.GetInteger("select count(*) from t112dok_prosjekt where upper(prosj_ref) = upper('" + SqlText(s_code) + "')", ref i_antrader);
                if (s_errortxt != "OK")
                {
                    throw new DatabaseException(s_errortxt);
                }
                if (i_antrader > 0)
                {
                    conn.NewUpdateCommand("update t112dok_prosjekt set flagged = 'J' where upper(prosj_ref) = upper('" + SqlText(s_code) + "')");
                    int i_rows = 0;
                    s_errortxt = conn.ExecuteUpdateSQL(ref i_rows);
                    if (s_errortxt != "OK")
                    {
                        throw new DatabaseException(s_errortxt);
                    }
                }
                else
                {
                    int i_objid = 0;
                    s_errortxt = conn.NextObjectId(ref i_objid);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                    conn.NewInsertCommand("insert into t112dok_prosjekt (prosj_ref, prosj_navn, status, objectid, flagged, opprettet_av, opprettet_dato) values (?, ?, ?, ?, ?, ?, ?)");
                    conn.NewParameterValue("Insert", "prosj_ref", "varchar2", 30, s_code);
                    conn.NewParameterValue("Insert", "prosj_navn", "varchar2", 255, s_name);
                    conn.NewParameterValue("Insert", "status", "varchar2", 1, "R");
                    conn.NewParameterValue("Insert", "objectid", "int", 0, i_objid);
                    conn.NewParameterValue("Insert", "flagged", "varchar2", 1, "J");
                    conn.NewParameterValue("Insert", "opprettet_av", "varchar2", 10, FDVLib.cStartData.JTUser);
                    conn.NewParameterValue("Insert", "opprettet_dato", "date", 70, DateTime.Now);
                    int i_antrader2 = -1;
                    s_errortxt = conn.ExecuteInsertSQL(ref i_antrader2);
                    if (s_errortxt != "OK")
                    {
                        throw new Exception(s_errortxt);
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_errortxt = e.Message;
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        /// <summary>
        /// Second half of the employee import. Each row whose flag is N gets status I, then all
        /// flags are reset to N so the next import starts over. This order matters: resetting first
        /// would make every row look unseen and deactivate them all. Both updates cover the whole
        /// table, not only INTERN rows.
        /// </summary>
        private static string UpdateResourceStatus(DatabaseHandler conn)
        {
            string s_errortxt = "";
            try
            {
                conn.NewUpdateCommand("update t146person set status = 'I' where " + FDVLib.isyDBC.isyNvl("flagged", "'N'") + " = 'N'");
                int i_rows = 0;
                s_errortxt = conn.ExecuteUpdateSQL(ref i_rows);
                if (s_errortxt != "OK")
                {
                    throw new Exception("Feil ved oppdatering av status for ressurs: " + s_errortxt);
                }
                // No where clause: every row is reset, including the ones just kept active, ready
                // for the next import.
                conn.NewUpdateCommand("update t146person set flagged = 'N'");
                int i_rows2 = 0;
                s_errortxt = conn.ExecuteUpdateSQL(ref i_rows2);
                if (s_errortxt != "OK")
                {
                    throw new Exception("Feil ved oppdatering av flagg: " + s_errortxt);
                }
            }
            catch (DatabaseException e)
            {
                s_errortxt = e.Message;
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        /// <summary>
        /// Second half of the project import. Unflagged projects get status S, then every flag is
        /// reset to N. The status update must run before the reset.
        /// </summary>
        private static string UpdateProjectStatus(DatabaseHandler conn)
        {
            string s_errortxt = "";
            try
            {
                conn.NewUpdateCommand("update t112dok_prosjekt set status = 'S' where " + FDVLib.isyDBC.isyNvl("flagged", "'N'") + " = 'N'");
                int i_rows = 0;
                s_errortxt = conn.ExecuteUpdateSQL(ref i_rows);
                if (s_errortxt != "OK")
                {
                    throw new Exception("Feil ved avslutting av gamle prosjekter: " + s_errortxt);
                }
                conn.NewUpdateCommand("update t112dok_prosjekt set flagged = 'N'");
                int i_rows2 = 0;
                s_errortxt = conn.ExecuteUpdateSQL(ref i_rows2);
                if (s_errortxt != "OK")
                {
                    throw new Exception("Feil ved oppdatering av flagg: " + s_errortxt);
                }
            }
            catch (DatabaseException e)
            {
                s_errortxt = e.Message;
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        /// <summary>
        /// Second half of the department import. Unflagged departments get status I, then every
        /// flag is reset to N. The status update must run before the reset.
        /// </summary>
        private static string UpdateDepartmentStatus(DatabaseHandler conn)
        {
            string s_errortxt = "";
            try
            {
                conn.NewUpdateCommand("update t23jobb_kategori set status = 'I' where " + FDVLib.isyDBC.isyNvl("flagged", "'N'") + " = 'N'");
                int i_rows = 0;
                s_errortxt = conn.ExecuteUpdateSQL(ref i_rows);
                if (s_errortxt != "OK")
                {
                    throw new Exception("Feil ved lukking av gamle avdelinger: " + s_errortxt);
                }
                conn.NewUpdateCommand("update t23jobb_kategori set flagged = 'N'");
                int i_rows2 = 0;
                s_errortxt = conn.ExecuteUpdateSQL(ref i_rows2);
                if (s_errortxt != "OK")
                {
                    throw new Exception("Feil ved oppdatering av flagg: " + s_errortxt);
                }
            }
            catch (DatabaseException e)
            {
                s_errortxt = e.Message;
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        /// <summary>
        /// Chooses the endpoint from the request's systemnavn: NIS selects NISServerAdress, and any
        /// other name selects the other configured address. If the XML cannot be parsed or has no
        /// systemnavn, the exception message is returned in place of an address.
        /// </summary>
        private static string GetServerAdress(string s_xml)
        {
            string s_errortxt = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(s_xml);
                if (doc.SelectSingleNode("/bkkdata/systemnavn/text()").Value == "NIS")
                {
                    return FDVLib.cStartData.NISServerAdress;
                }
                else
                {
                    return FDVLib.cStartData.AgressoServerAdress;
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
        /// <summary>
        /// Records an error reply in oko_status with the current time, the reply's navn and
        /// melding, and the related order number. The order number is empty when no order request
        /// has been sent on this instance. It returns the insert status rather than throwing.
        /// </summary>
        private static string LogExternalError(DatabaseHandler conn, string s_name, string s_text, string s_aono)
        {
            string s_errortxt = "OK";
            try
            {
                conn.NewInsertCommand("insert into oko_status (dato, tekst, navn, arbordre) values (?, ?, ?, ?)");
                conn.NewParameterValue("Insert", "dato", "date", 70, DateTime.Now);
                conn.NewParameterValue("Insert", "tekst", "varchar2", 255, s_text);
                conn.NewParameterValue("Insert", "navn", "varchar2", 255, s_name);
                conn.NewParameterValue("Insert", "arbordre", "varchar2", 255, s_aono);
                int i_antrader2 = -1;
                s_errortxt = conn.ExecuteInsertSQL(ref i_antrader2);
                if (s_errortxt != "OK")
                {
                    throw new Exception(s_errortxt);
                }
            }
            catch (Exception e)
            {
                s_errortxt = e.Message;
            }
            return s_errortxt;
        }
    }
}
