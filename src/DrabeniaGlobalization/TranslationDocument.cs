using DrabeniaGlobalization.Models;

namespace DrabeniaGlobalization
{
    /// <summary>
    /// A read-only view of one language file, made by Translation.GetDocument.
    /// </summary>
    public class TranslationDocument
    {
        // Statement -> translation. The first entry wins if a hand-edited file repeats a statement.
        private readonly Dictionary<string, string> _translations = new Dictionary<string, string>(StringComparer.Ordinal);

        internal TranslationDocument(IEnumerable<TranslationModel> entries)
        {
            foreach (var entry in entries)
            {
                if (!string.IsNullOrEmpty(entry.Statement))
                {
                    _translations.TryAdd(entry.Statement, entry.Translation);
                }
            }
        }

        /// <summary>
        /// One key per message of the list (repeated messages give one key), each mapped to its
        /// translation in this file, or to itself when the file has none. Entries of the file
        /// that are not in the list are left out.
        /// </summary>
        public Dictionary<string, string> GetTranslationDictionary(IEnumerable<string> messageList)
        {
            var dictionary = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var message in messageList)
            {
                dictionary[message] = Translate(message);
            }
            return dictionary;
        }

        /// <summary>
        /// The translation of the statement in this file, or the statement itself when the file
        /// has no (or an empty) translation for it.
        /// </summary>
        public string Translate(string statement)
        {
            string translation;
            if (_translations.TryGetValue(statement, out translation) && !string.IsNullOrEmpty(translation))
            {
                return translation;
            }
            return statement;
        }
    }
}
