using System;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace JTRes
{
    /// <summary> 
    /// Brukt i Chamber Control for √• hente tekster til bruker i applikasjon 
    /// etter vasket variant og spr√•kvalg av bruker 
    /// </summary>
    public class cJTApplicationTextRes
    {
        /// <summary> Ressurs for applikasjon brukt i klasse </summary>
        static ResourceManager rmapp;

        /// <summary> Ressurs for menytekster brukt i klasse </summary>
        static ResourceManager rmmenu;

        /// <summary> Ressurs for brukermeldinger brukt i klasse </summary>
        static ResourceManager rmusermessages;

        /// <summary> Ressurs for jobtekste brukt i klasse </summary>
        static ResourceManager rmjobtexts;

        /// <summary> Current culture i henhold til corensponderende application </summary>
        static CultureInfo jtcurrentculture;

        /// <summary> Datoformat for aktuell applikasjon med valgt spr√•k </summary> 
        static string s_langdateformat;

        /// <summary> Contructor som setter aktuelle ressurser </summary>
        public cJTApplicationTextRes()
        {
            // The managers are static but assigned here, so every static getter below throws
            // NullReferenceException until one instance has been constructed; a later instance
            // replaces them.
            rmapp = new ResourceManager("JTRes.JTAppRes", Assembly.GetExecutingAssembly());
            rmmenu = new ResourceManager("JTRes.JTMenuRes", Assembly.GetExecutingAssembly());
            rmusermessages = new ResourceManager("JTRes.JTUserMessages", Assembly.GetExecutingAssembly());
            rmjobtexts = new ResourceManager("JTRes.JTJobTexts", Assembly.GetExecutingAssembly());
        }

        /// <summary> Current Culture </summary>
        /// <returns> StringInfo objekt med gjeldende Culture </returns>
        public static CultureInfo CurrentCulture
        {
            get { return jtcurrentculture; }
        }

        /// <summary> Dateformat for aktiv Culture </summary>
        /// <returns> String med Dateformat for aktiv Culture </returns>
        public static string LangDateFormat
        {
            get { return s_langdateformat; }
        }

        /// <summary> Setter Culture for applikasjonen med korrekt datoformat </summary>
        /// <param name="s_cult"> String med Culture </param>
        public static void SetCulture(string s_cult)
        {
            // Only "no", "en" and "es" refresh s_langdateformat; other codes leave the previous
            // pattern, or null if none of them was ever chosen.
            if (s_cult == "no")
            {
                jtcurrentculture = new CultureInfo(s_cult);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("nb-NO");
                s_langdateformat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (s_cult == "en")
            {
                jtcurrentculture = new CultureInfo(s_cult);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                s_langdateformat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (s_cult == "se")
            {
                // The code "se" is mapped to the neutral culture "sv".
                jtcurrentculture = new CultureInfo("sv");
            }
            else if (s_cult == "de")
            {
                jtcurrentculture = new CultureInfo(s_cult);
            }
            else if (s_cult == "es")
            {
                jtcurrentculture = new CultureInfo(s_cult);
                CultureInfo ci = new CultureInfo("es-ES");
                Thread.CurrentThread.CurrentCulture = ci;
                s_langdateformat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (s_cult == "fr")
            {
                jtcurrentculture = new CultureInfo(s_cult);
            }
            else
            {
                // Any unknown code, including null, falls back to neutral English without touching
                // CurrentCulture.
                jtcurrentculture = new CultureInfo("en");
            }

            // Runs for every branch, so UI culture always follows jtcurrentculture, while
            // CurrentCulture and the date format change only for "no", "en" and "es".
            Thread.CurrentThread.CurrentUICulture = jtcurrentculture;
        }

        /// <summary> GetJTText tar i mot en resource-nµkkel for tekst og returnerer denne p† valgt spr†k </summary>
        /// <param name="s_text"> Resource-nµkkel </param>
        /// <returns> Tekst eller ikke funnet i st•?treng </returns>
        public static string GetJTText(string s_text)
        {
            // Passing jtcurrentculture before SetCulture has run gives null, which ResourceManager
            // treats as the thread's CurrentUICulture.
            return rmapp.GetString(s_text, jtcurrentculture);
        }

        /// <summary> GetJTText tar i mot en resource-nµkkel for menytekst og returnerer denne p† valtg spr†k </summary>
        /// <param name="s_text"> Resource-nµkkel </param>
        /// <returns> Tekst eller ikke funnet i st•?treng </returns>
        public static string GetMenuText(string s_text)
        {
            string s = rmmenu.GetString(s_text, jtcurrentculture);
            if (s != null)
            {
                return s;
            }

            // A missing menu key gives this fixed text in every language instead of null.
            return ("Udefinert menytekst");
        }

        /// <summary> GetUserMessage </summary>
        /// <param name="s_text"> Resource-nøkkel </param>
        /// <returns> Tekst eller ikke funnet i streng </returns>
        public static string GetUserMessage(string s_text)
        {
            // Unlike GetMenuText there is no fallback, so a missing key returns null.
            return rmusermessages.GetString(s_text, jtcurrentculture);
        }

        /// <summary> JTText med variabelverdier </summary>
        /// <param name="s_text"> Resource-nøkkel </param>
        /// <returns> Tekst eller ikke funnet i streng </returns>
        public static string GetUserMessage(string s_text, string s_replace1)
        {
            string teststr = rmusermessages.GetString(s_text, jtcurrentculture);

            // A missing key makes GetString return null, and Replace then throws
            // NullReferenceException.
            teststr = teststr.Replace("#1", s_replace1);

            return (teststr);
        }

        /// <param name="s_text"> Resource-nøkkel </param>
        /// <returns> Tekst eller ikke funnet i streng </returns>
        public static string GetUserMessage(string s_text, string s_replace1, string s_replace2)
        {
            string teststr = rmusermessages.GetString(s_text, jtcurrentculture);

            // "#1" is replaced before "#2", so a "#2" inside s_replace1 is also replaced by
            // s_replace2; for example "#1 and #2" with "#2" and "x" gives "x and x".
            teststr = teststr.Replace("#1", s_replace1);
            teststr = teststr.Replace("#2", s_replace2);

            return (teststr);
        }
    }
}
