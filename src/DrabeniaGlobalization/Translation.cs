using DrabeniaGlobalization.Models;

namespace DrabeniaGlobalization
{
    /// <summary>
    /// Entry point of the language files: one XML file per site and language, at the path the
    /// caller hands in (e.g. /var/uploads/{db}/Locale/{lang}.xml).
    /// </summary>
    public static class Translation
    {
        /// <summary>
        /// Reads the language file at filePath, creating it empty (and its folder) when it does
        /// not exist.
        /// </summary>
        public static TranslationDocument GetDocument(string filePath)
        {
            if (!File.Exists(filePath))
            {
                TranslationFile.Write(filePath, Array.Empty<TranslationModel>());
            }
            return new TranslationDocument(TranslationFile.Read(filePath));
        }

        /// <summary>
        /// The value for key in a dictionary made by TranslationDocument.GetTranslationDictionary,
        /// or the key itself when the dictionary has none.
        /// </summary>
        public static string Translate(Dictionary<string, string> translations, string key)
        {
            return translations.GetValueOrDefault(key, key);
        }
    }
}
