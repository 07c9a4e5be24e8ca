/*
 * File path helpers: they strip characters that are invalid in file or path names, compare paths
 * ignoring case, and pick a free numbered file name of the form "name (n).ext" in a destination
 * folder.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CYTETEC.Utility
{
    public static class IOHelper
    {
        #region Constanten

        private const string RENAME_FILENAME_FORMAT = "{0} ({1}){2}";
        private const int MAX_NUMBER_OF_RENAMING_RETRIES = 10000;

        #endregion
        #region Statische velden
        /// <summary>
        /// Matches names that already end in a space and a number in parentheses, capturing the
        /// base name and the number.
        /// </summary>
        private static Regex _filenameExpression = new Regex(@"^(?<name>.+)\s\((?<number>\d+)\)$",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Escaped before being placed in a character class, since the set includes characters such
        /// as \ and | that have regex meaning.
        /// </summary>
        private static readonly string _invalidPathCharacters = Regex.Escape(
            new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()));
        private static readonly Regex _invalidPathCharactersExpression = new Regex(
            $"[{_invalidPathCharacters}]",
            RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
        #endregion
        #region Methods

        public static string RemoveIllegalCharactersFromPath(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // Removes each such character rather than replacing it, e.g. "a:b?.txt" becomes
                // "ab.txt"; null or empty input is returned unchanged.
                return _invalidPathCharactersExpression.Replace(path, string.Empty);
            }
            return path;
        }
        public static bool ArePathsEqual(string path1, string path2)
        {
            // Compares the strings as given, ignoring case, with no path normalization, so "C:\a"
            // and "C:\a\" are not equal.
            return string.Equals(path1, path2, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool TryGenerateNewFilename(FileInfo originalFile, string destinationPath, out string replacementFilename)
        {
            if (originalFile == null)
            {
                throw new ArgumentNullException(nameof(originalFile));
            }
            if (string.IsNullOrEmpty(destinationPath))
            {
                throw new ArgumentException("Het doelpad is null of leeg", nameof(destinationPath));
            }

            // Als het bestand al een hernoem bevat, probeer vanaf dat getal te beginnen
            string originalName = Path.GetFileNameWithoutExtension(originalFile.Name);
            string newName = originalName;
            int number = 0;
            Match match = _filenameExpression.Match(originalName);
            // E.g. "report (3).txt" gives base "report" and start number 3, so the first candidate
            // is "report (4).txt"; a name without such a suffix starts at "name (1)".
            if (match.Success && int.TryParse(match.Groups["number"].Value, out number))
            {
                newName = match.Groups["name"].Value;
            }
            // Caps the search at 10,000 candidates beyond the start number; when the cap is
            // reached the method returns false with a null file name.
            int lastRetryNumber = number + MAX_NUMBER_OF_RENAMING_RETRIES;
            do
            {
                replacementFilename = Path.Combine(destinationPath, string.Format(RENAME_FILENAME_FORMAT, newName, ++number, originalFile.Extension));
            }
            while (File.Exists(replacementFilename) && number < lastRetryNumber);
            // Stop als het gezochte bestand niet bestaat, of na 10.000 keer, om te voorkomen dat deze lus oneindig doorgaat
            if (lastRetryNumber == number)
            {
                replacementFilename = null;
                return false;
            }
            return true;
        }
        #endregion
    }
}
