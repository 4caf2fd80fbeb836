/*
 * Holds one application-wide culture and resource manager in static fields shared by all callers.
 * SetCulture turns a short language suffix into the UI culture used for text lookup and, for some
 * languages, also sets the current thread's formatting culture and short date pattern.
 * GetApplicationText then reads named strings from the embedded resources in that culture. An
 * instance must be constructed before text is read, since only the constructor creates the
 * resource manager.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace CommonLibraries.ApplicationResources
{
    public class ApplicationResources
    {
        /// <summary>
        /// Set in constructor
        /// </summary>
        private static ResourceManager applicationResourceManager;
        private static CultureInfo applicationCurrentCulture;
        /// <summary>
        /// Only the "no", "en" and "es" suffixes assign this, so other languages keep the previous
        /// pattern, or null if none was ever set.
        /// </summary>
        private static String languageDateFormat;
        /// <summary>
        /// constructor
        /// </summary>
        public ApplicationResources()
        {
            // Each new instance replaces the shared manager for every caller, because the field is
            // static.
            applicationResourceManager = new ResourceManager("CommonLibraries.ApplicationResources.ApplicationResource", Assembly.GetExecutingAssembly());
        }

        public static string LanguageDateFormat
        {
            get { return languageDateFormat; }
        }

        /// <summary>
        /// returns statement culture
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return applicationCurrentCulture; }
        }

        public static void SetCulture(String languageSuffix)
        {
            // see http://www.microsoft.com/globaldev/reference/win2k/SetLocale/default.mspx for culture info                       
            // set application culture and thread culture           
            switch (languageSuffix)
            {
                // Each of these branches pairs a neutral culture for text with a specific regional
                // culture for number and date formatting, e.g. "no" gives UI culture "no" but
                // formats dates as nb-NO.
                case "no":
                    applicationCurrentCulture = new CultureInfo(languageSuffix);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("nb-NO");
                    languageDateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    break;
                case "en":
                    applicationCurrentCulture = new CultureInfo(languageSuffix);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    languageDateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    break;
                // The "se" suffix maps to the Swedish neutral culture "sv", and the thread
                // formatting culture is left unchanged.
                case "se":
                    applicationCurrentCulture = new CultureInfo("sv");
                    break;
                case "de":
                    applicationCurrentCulture = new CultureInfo(languageSuffix);
                    break;
                case "es":
                    applicationCurrentCulture = new CultureInfo(languageSuffix);
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
                    languageDateFormat = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    break;
                case "fr":
                    applicationCurrentCulture = new CultureInfo(languageSuffix);
                    break;
                // Any unlisted suffix, null included, falls back to English for text only.
                default:
                    applicationCurrentCulture = new CultureInfo("en");
                    break;
            }
            // Applied to the calling thread only; other threads keep their own UI culture.
            Thread.CurrentThread.CurrentUICulture = applicationCurrentCulture;
        }

        /// <summary>
        /// returns application text in current culture
        /// </summary>
        /// <param name="resourceName">resource name in code</param>
        public static string GetApplicationText(string resourceName)
        {
            // Throws if no instance was ever constructed, because the manager is still null.
            return applicationResourceManager.GetString(resourceName,
                applicationCurrentCulture);
        }
    }

}
