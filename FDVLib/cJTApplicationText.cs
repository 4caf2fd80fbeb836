using System;
using System.Linq;
using System.Resources;

using CommonLibraries.ApplicationResources;
using CommonLibraries.DatabaseManager;

namespace FDVLib
{
    /// <summary>
    /// FASTDV texts, specific for JTWin, using languages and translation strings from database.
    /// </summary>
    public class cJTApplicationText
    {
        /// <summary>
        /// Constructor for FASTDV wrapper class for translation strings.
        /// No connection to database is set up until a method for retrieving text is called.
        /// </summary>
        public cJTApplicationText()
        {
            // The new instance is not kept. Only the effect of constructing it is used.
            new ApplicationResources();
        }

        /// <summary>
        /// Get a text from database.
        /// If there is a problem, or no text is defined for the requested code, an empty string is returned.
        /// </summary>
        /// <param name="conn">Connection</param>
        /// <param name="s_code">Code ("kode") used as unique key</param>
        /// <returns>Text</returns>
        static private string GetDBText( DatabaseHandler conn, string s_code )
        {
            string s_ret = "OK";
            string s_text = "";

            try
            {

                // The code has every single quote doubled so it can sit inside the SQL string
                // literal, so O'Brien is sent as 'O''Brien'. A null code is looked up as the empty
                // code. The column is chosen by appending cStartData.LangSuffix to "tekst_", so
                // the suffix must match an existing column name.
                string s_sql = "select tekst_" + cStartData.LangSuffix + " from programtekster where kode = '" + ( s_code ?? "" ).Replace( "'", "''" ) + "'";
                s_ret = conn.GetText( s_sql, ref s_text );
                if( s_ret != "OK" )
                {
                    // This exception is caught just below, so any status other than "OK" ends as
                    // an empty string rather than reaching the caller.
                    throw new DatabaseException( s_ret );
                }
                // "NOTVALID" is the value the handler returns in place of a text here, and it is
                // turned into an empty string so callers never show it.
                if( s_text == "NOTVALID" )
	            {
                    s_text = ""; 
	            }

            }
            catch( DatabaseException )
            { } 
            catch( Exception )
            { } 
                   
            // This is an empty string on any failure, so callers cannot tell a missing code from a
            // database error.
            return s_text;
       
        }

        /// <summary>
        /// Culture changer, which changes the language for the assembly as requested. NB: Some pages do not respect this change until page is re-instantiated.
        /// If an assembly does not have resources for the given language, the default language is used.
        /// Culture given as string, format "en-UK"
        /// Should be called at startup only, as it resets default (language neutral) resources.
        /// Incorrect input is ignored, default language is used.
        /// </summary>
        /// <param name="s_cult">Culture</param>
        public static void SetCulture( string s_cult )
        {
            // This only forwards the culture. Texts read from the database follow LangSuffix
            // instead and are not changed by this call.
            ApplicationResources.SetCulture( s_cult );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the application language.
        /// </summary>
        /// <param name="s_text">Text code (key).</param>
        /// <returns>Text.</returns>
        public static string GetApplicationText( string s_text )
        {
            return ApplicationResources.GetApplicationText( s_text );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language.
        /// </summary>
        /// <param name="s_text">Text code (key)</param>
        /// <returns>Text.</returns>
        public static string GetMenuText( string s_text )
        {
            // The lookup uses the active database connection at the time of the call, so it
            // follows any change of the active database.
            return GetDBText( ActiveDatabase.DatabaseHandler, s_text );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language. For message texts, where another database connection than the "active" may be used.
        /// </summary>
        /// <param name="conn">Database connection</param>
        /// <param name="s_text">Text code (key)</param>
        /// <returns>Text</returns>
        public static string GetUserMessage( DatabaseHandler conn, string s_text )
        {
            // The caller chooses the connection. The language column still comes from
            // cStartData.LangSuffix and not from that connection.
            return GetDBText( conn, s_text );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language. For message texts.
        /// </summary>
        /// <param name="s_text">Text code (key)</param>
        /// <returns>Text</returns>
        public static string GetUserMessage( string s_text )
        {
            return GetDBText( ActiveDatabase.DatabaseHandler, s_text );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language. For message texts, with replacement in the translation text, tolerance: infinite.
        /// </summary>
        /// <param name="s_text">Text code (key)</param>
        /// <param name="s_replace1">String to replace, for all occurrences of #1 in the translation, #2, #3 etc. may also be used if more substitution strings are needed.</param>
        /// <returns>Text</returns>
        public static string GetUserMessage( string s_text, string s_replace1 )
        {
            // String.Replace swaps every occurrence. A null value removes "#1" from the text. "#1"
            // also matches the start of "#10", and "#2" and higher stay in the text.
            return GetDBText( ActiveDatabase.DatabaseHandler, s_text ).Replace( "#1", s_replace1 );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language. For message texts, with replacement in the translation text, tolerance: infinite.
        /// </summary>
        /// <param name="s_text">Text code (key)</param>
        /// <param name="s_replace1">String to replace, for all occurrences of #1</param>
        /// <param name="s_replace2">String to replace, for all occurrences of #2</param>
        /// <returns>Text</returns>
        public static string GetUserMessage( string s_text, string s_replace1, string s_replace2 )
        {
            // Placeholders are filled in order, so a value given for #1 that itself contains "#2"
            // is replaced again by the second value.
            return GetDBText( ActiveDatabase.DatabaseHandler, s_text ).Replace( "#1", s_replace1 ).Replace( "#2", s_replace2 );
        }
        
        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language. For message texts, with replacement in the translation text, tolerance: infinite.
        /// </summary>
        /// <param name="s_text">Text code (key)</param>
        /// <param name="s_replace1">String to replace, for all occurrences of #1</param>
        /// <param name="s_replace2">String to replace, for all occurrences of #2</param>
        /// <param name="s_replace3">String to replace, for all occurrences of #3</param>
        /// <returns>Text</returns>
        public static string GetUserMessage( string s_text, string s_replace1, string s_replace2, string s_replace3 )
        {
            // Values are substituted one after the other. Text brought in by an earlier value is
            // still searched for the later placeholders.
            return GetDBText( ActiveDatabase.DatabaseHandler, s_text ).Replace( "#1", s_replace1 ).Replace( "#2", s_replace2 ).Replace( "#3", s_replace3 );
        }

        /// <summary>
        /// Get the text belonging to the given text code (key) in the user language. For message texts, with replacement in the translation text, tolerance: infinite.
        /// </summary>
        /// <param name="s_text">Text code (key)</param>
        /// <param name="s_replace1">String to replace, for all occurrences of #1</param>
        /// <param name="s_replace2">String to replace, for all occurrences of #2</param>
        /// <param name="s_replace3">String to replace, for all occurrences of #3</param>
        /// <param name="s_replace4">String to replace, for all occurrences of #4</param>
        /// <returns>Text</returns>
        public static string GetUserMessage( string s_text, string s_replace1, string s_replace2, string s_replace3, string s_replace4 )
        {
            // Placeholders above #4 are left in the text. An empty database text stays empty
            // whatever the values are.
            return GetDBText( ActiveDatabase.DatabaseHandler, s_text ).Replace( "#1", s_replace1 ).Replace( "#2", s_replace2 ).Replace( "#3", s_replace3 ).Replace( "#4", s_replace4 );
        }
    }
}
