using System.Xml;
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
        /// not exist. Never throws for a bad path, an unwritable folder or a damaged file: the
        /// document is then empty, so every text stays untranslated.
        /// </summary>
        public static TranslationDocument GetDocument(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return new TranslationDocument(Array.Empty<TranslationModel>());
            }
            try
            {
                if (!File.Exists(filePath))
                {
                    TranslationFile.CreateEmpty(filePath);
                }
                return new TranslationDocument(TranslationFile.Read(filePath, out _));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException
                                      || e is ArgumentException || e is NotSupportedException)
            {
                return new TranslationDocument(Array.Empty<TranslationModel>());
            }
        }

        /// <summary>
        /// The value for key in a dictionary made by TranslationDocument.GetTranslationDictionary,
        /// or the key itself when the dictionary has no (or an empty) value for it.
        /// </summary>
        public static string Translate(Dictionary<string, string> translations, string key)
        {
            if (key == null)
            {
                return string.Empty;
            }
            return translations != null && translations.TryGetValue(key, out var value) && !string.IsNullOrEmpty(value)
                ? value
                : key;
        }
    }
}
