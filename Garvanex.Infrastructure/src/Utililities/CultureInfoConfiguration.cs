using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Garvanex.Infrastructure.Utililities
{
    /// <summary>
    /// The user interface language a user chose: the languages the application ships and the one kept for
    /// the user, read when the application starts.
    /// </summary>
    public static class CultureInfoConfiguration
    {
        private const string DefaultCultureName = "en";

        /// <summary>
        /// File that keeps the chosen language (its LCID) for the current user.
        /// </summary>
        public static string SettingsFile { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Garvanex", "UserCulture.txt");

        /// <summary>
        /// The built-in language and each language with a satellite resource folder beside the application.
        /// </summary>
        public static IEnumerable<CultureInfo> GetUserAvailableCultureInfos()
        {
            var cultures = new List<CultureInfo> { CultureInfo.GetCultureInfo(DefaultCultureName) };
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var directory in Directory.GetDirectories(baseDirectory))
            {
                var culture = TryGetCulture(() => CultureInfo.GetCultureInfo(Path.GetFileName(directory)));
                if (culture != null
                    && Directory.EnumerateFiles(directory, "*.resources.dll").Any()
                    && cultures.All(x => x.LCID != culture.LCID))
                {
                    cultures.Add(culture);
                }
            }

            return cultures;
        }

        /// <summary>
        /// The language kept for the user; without one, the offered language of the system (the same culture
        /// or its language), else the built-in language.
        /// </summary>
        public static CultureInfo GetUserPreferredCultureInfo()
        {
            if (File.Exists(SettingsFile)
                && int.TryParse(File.ReadAllText(SettingsFile).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var lcid))
            {
                var culture = TryGetCulture(() => CultureInfo.GetCultureInfo(lcid));
                if (culture != null)
                {
                    return culture;
                }
            }

            var system = CultureInfo.CurrentUICulture;
            var available = GetUserAvailableCultureInfos().ToList();
            return available.FirstOrDefault(x => x.Name == system.Name)
                ?? available.FirstOrDefault(x => x.Name == system.TwoLetterISOLanguageName)
                ?? available[0];
        }

        /// <summary>
        /// Keeps the language for the user; it is used from the next start on.
        /// </summary>
        public static void SetUserPreferredCultureInfo(int lcid)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, lcid.ToString(CultureInfo.InvariantCulture));
        }

        private static CultureInfo TryGetCulture(Func<CultureInfo> getCulture)
        {
            try
            {
                return getCulture();
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
