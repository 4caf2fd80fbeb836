/*
 * Looks up application texts, meaning menu texts and user messages, by code. When b_useres is set
 * they come from JTRes resources; otherwise they come from the database table programtekster, in
 * the column for the language given by cStartData.LangSuffix. Message overloads then fill numbered
 * placeholders #1 to #4 in the database text. SetCulture and GetJTText always pass straight
 * through to JTRes.
 */
using System;

namespace JTLib
{
  public class cJTApplicationText
  {
        public cJTApplicationText()
        {
            JTRes.cJTApplicationTextRes jt = new JTRes.cJTApplicationTextRes();
        }
        /// <summary>
        /// While false, menu texts and user messages are read from the database through GetDBText
        /// instead of from JTRes.
        /// </summary>
        private static bool b_useres = false;

        /// <summary>
        /// Returns the stored text for s_code from the given connection. It returns "" when the
        /// stored value is "NOTVALID", and errors never leave this method.
        /// </summary>
        static private string GetDBText(JTDBConn.cDBConn conn, string s_code)
        {
            string s_ret = "OK";
            string s_data = "";
            try
            {
                // The column name follows the language suffix, so a suffix "da" reads tekst_da.
                // Single quotes in the code are doubled, so O'K is sent as 'O''K', and a null code
                // is queried as ''.
                string s_sql = "select tekst_" + cStartData.LangSuffix +
                               " from programtekster where kode = '" + (s_code ?? "").Replace("'", "''") + "'";
                s_ret = conn.GetText(s_sql, ref s_data);
                if (s_ret != "OK")
                {
                    // Thrown only to reach the empty catch below, so s_data is returned as GetText
                    // left it.
                    throw new JTDBConn.cDBException(s_ret);
                }
                if (s_data == "NOTVALID")
                {
                    s_data = "";
                }
            }
            catch (JTDBConn.cDBException)
            {
            }
            catch (Exception)
            {
            }
            return s_data;
        }

        public static void SetCulture(string s_cult)       
        {
            JTRes.cJTApplicationTextRes.SetCulture(s_cult);            
        }
        
        //Funktioner til hentning af forskellige typer tekst

        public static string GetJTText(String s_text)
        {
            return JTRes.cJTApplicationTextRes.GetJTText(s_text);
        }

        public static string GetMenuText(String s_text)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetMenuText(s_text);
            }
            // Uses the shared active connection, unlike the GetUserMessage overload that takes
            // conn.
            return GetDBText(JTDBConn.cActiveConn.ActiveConn, s_text);

        }

        public static string GetUserMessage(JTDBConn.cDBConn conn, String s_text)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetUserMessage(s_text);
            }
            return GetDBText(conn, s_text);
        }

        public static string GetUserMessage(String s_text)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetUserMessage(s_text);
            }
            return GetDBText(JTDBConn.cActiveConn.ActiveConn, s_text);
        }

        public static string GetUserMessage(String s_text, string s_replace1)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetUserMessage(s_text, s_replace1);
            }
            string s_tekst = GetDBText(JTDBConn.cActiveConn.ActiveConn, s_text);
            // For example "File #1 missing" with "a.txt" gives "File a.txt missing". A null value
            // removes "#1".
            s_tekst = s_tekst.Replace("#1", s_replace1);
            return s_tekst;
        }

        public static string GetUserMessage(String s_text, string s_replace1, string s_replace2)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetUserMessage(s_text, s_replace1, s_replace2);
            }
            string s_tekst = GetDBText(JTDBConn.cActiveConn.ActiveConn, s_text);
            // Placeholders are replaced in ascending order, so a value passed for #1 that contains
            // "#2" is itself replaced in the next step.
            s_tekst = s_tekst.Replace("#1", s_replace1);
            s_tekst = s_tekst.Replace("#2", s_replace2);
            return s_tekst;
        }

        public static string GetUserMessage(String s_text, string s_replace1, string s_replace2, string s_replace3)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetUserMessage(s_text, s_replace1, s_replace2);
            }
            string s_tekst = GetDBText(JTDBConn.cActiveConn.ActiveConn, s_text);
            s_tekst = s_tekst.Replace("#1", s_replace1);
            s_tekst = s_tekst.Replace("#2", s_replace2);
            s_tekst = s_tekst.Replace("#3", s_replace3);
            return s_tekst;
        }

        public static string GetUserMessage(String s_text, string s_replace1, string s_replace2, string s_replace3, string s_replace4)
        {
            if (b_useres)
            {
                return JTRes.cJTApplicationTextRes.GetUserMessage(s_text, s_replace1, s_replace2);
            }
            string s_tekst = GetDBText(JTDBConn.cActiveConn.ActiveConn, s_text);
            s_tekst = s_tekst.Replace("#1", s_replace1);
            s_tekst = s_tekst.Replace("#2", s_replace2);
            s_tekst = s_tekst.Replace("#3", s_replace3);
            s_tekst = s_tekst.Replace("#4", s_replace4);
            return s_tekst;
        }
    }
}
