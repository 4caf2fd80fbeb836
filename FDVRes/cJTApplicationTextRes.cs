/*
 * Looks up localized text by key from four embedded resource tables, using a culture chosen
 * through SetCulture. Creating an instance fills the static managers that every static getter
 * reads, so an instance must be created before any lookup. SetCulture should also run first: until
 * then the stored culture is null, and ResourceManager then falls back to the thread's UI culture.
 * Menu lookups return fixed text for missing keys, and user messages can fill "#1" and "#2"
 * placeholders.
 */
using System;
using System.Resources;
using System.Threading;
using System.Globalization;
using System.Reflection;
namespace FDVRes
{
    /// <summary>
    /// Instances hold no state of their own; each construction replaces the shared managers for all
    /// callers.
    /// </summary>
    public class cJTApplicationTextRes
    {
        static ResourceManager rmapp;
        static ResourceManager rmmenu;
        static ResourceManager rmusermessages;
        static ResourceManager rmjobtexts;
        /// <summary>
        /// Passed to every lookup; null until SetCulture runs.
        /// </summary>
        static CultureInfo jtcurrentculture;

        static string s_langdateformat;

        public cJTApplicationTextRes()
        {
            rmapp = new ResourceManager("FDVRes.JTAppRes", Assembly.GetExecutingAssembly());
            rmmenu= new ResourceManager("FDVRes.JTMenuRes", Assembly.GetExecutingAssembly());
            rmusermessages = new ResourceManager("FDVRes.FDVUserMessages", Assembly.GetExecutingAssembly());
            rmjobtexts = new ResourceManager("FDVRes.JTJobTexts", Assembly.GetExecutingAssembly());


        }

        public static CultureInfo CurrentCulture { get { return jtcurrentculture; } }
        public static string LangDateFormat { get { return s_langdateformat; } }

        /// <summary>
        /// Only "no", "en" and "es" refresh LangDateFormat; the other codes keep the previous pattern,
        /// which is null if none was set yet.
        /// </summary>
        public static void SetCulture(string s_cult)
        {
            if (s_cult == "no")
            {
                jtcurrentculture = new CultureInfo(s_cult);
                // The thread's formatting culture takes the region-specific name, while
                // jtcurrentculture keeps the neutral "no" for resource lookups.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("nb-NO");
                s_langdateformat =
                 System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;

            }
            else if (s_cult == "en")
            {
                jtcurrentculture = new CultureInfo(s_cult);
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                s_langdateformat =
                 System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (s_cult == "se")
            {
                // "se" maps to Swedish "sv"; like "de" and "fr", it leaves the thread's formatting
                // culture unchanged.
                jtcurrentculture = new CultureInfo("sv");

            }
            else if (s_cult == "de")
            {
                jtcurrentculture = new CultureInfo(s_cult);
            }
            else if (s_cult == "es")
            {
                jtcurrentculture = new CultureInfo(s_cult);
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
                s_langdateformat =
                 System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (s_cult == "fr")
            {
                jtcurrentculture = new CultureInfo(s_cult);
            }
            else
            {
                // Any other code, including null, falls to neutral English.
                jtcurrentculture = new CultureInfo("en");
            }

            // Runs after every branch, so the UI culture always matches the stored lookup culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = jtcurrentculture;
        }


        public static string GetJTText(string s_text)
        {
            // Returns null when the key is absent from every fallback table, as GetString does for
            // a missing name.
            return (rmapp.GetString(s_text, jtcurrentculture));
        }

        public static string GetMenuText(string s_text)
        {

            String s_menu= rmmenu.GetString(s_text, jtcurrentculture);
            if ( s_menu != null )
            {
                return (s_menu);
            }
            else
            {
                // Unlike the other getters, a missing menu key gives this fixed text rather than
                // null.
                return ("Udefinert menytekst");
            }
        }

        public static string GetUserMessage(string s_text)
        {
            return (rmusermessages.GetString(s_text, jtcurrentculture));
        }

        public static string GetUserMessage(string s_text, string s_replace1)
        {
            String s_txt;
            s_txt = rmusermessages.GetString(s_text, jtcurrentculture);
            // Replace substitutes every occurrence; for example, "Job #1 saved" with "42" gives
            // "Job 42 saved".
            s_txt=s_txt.Replace("#1", s_replace1);
            return (s_txt);


        }
        public static string GetUserMessage(string s_text, string s_replace1, string s_replace2)
        {
            String s_txt;
            s_txt = rmusermessages.GetString(s_text, jtcurrentculture);
            // "#1" is replaced before "#2", so a first value that itself contains "#2" also has
            // that part replaced by the second value.
            s_txt = s_txt.Replace("#1", s_replace1);
            s_txt = s_txt.Replace("#2", s_replace2);
            return (s_txt);


        }

    }
}
