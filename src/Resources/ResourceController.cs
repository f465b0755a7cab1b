/*
 * Holds one process-wide ResourceManager for localized strings. The static constructor tries the
 * current culture's name and falls back to en-AU. SetLanguage replaces the manager and locale only
 * after a test lookup succeeds, so a failed switch keeps the previous language. GetString returns
 * an empty string while no manager is loaded.
 */
namespace LorleDor.Resources
{
    using System;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Reflection;

    using Messaging;

    internal static class ResourceController
    {
        private static ResourceManager _resMan;
        private static string _locale;

        static ResourceController()
        {
            _resMan = null;
            _locale = "";

            if (!SetLanguage(CultureInfo.CurrentCulture.Name))
            {
                //default to Aussie
                SetLanguage("en-AU");
            }
        }

        public static bool SetLanguage(string locale)
        {
            // Choosing the current locale again does nothing; an empty locale never counts as
            // already set.
            if (!string.IsNullOrEmpty(locale) && locale == _locale)
                return true;

            string resourceNamespace = typeof(ResourceController).Namespace + ".";
            ResourceManager resMan = null;
            try
            {
                resMan = new ResourceManager(resourceNamespace + locale, Assembly.GetExecutingAssembly());
                // Creating a ResourceManager does not check that the resources exist. This lookup
                // throws when they are missing, and the locale is then rejected.
                resMan.GetString("ApplicationName");
            }
            catch (Exception)
            {
                resMan = null;
            }

            if (resMan != null)
            {
                _resMan = resMan;
                _locale = locale;
                return true;
            }
            return false;
        }

        public static string GetString(string Name)
        {
            if (_resMan == null)
                return "";
            else
                return _resMan.GetString(Name);
        }
    }
}
