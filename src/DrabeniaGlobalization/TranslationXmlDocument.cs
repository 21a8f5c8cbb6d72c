using DrabeniaGlobalization.Models;

namespace DrabeniaGlobalization
{
    /// <summary>
    /// Editor of one language file, for the administrator's Translations pages. Each change is
    /// saved to the file at once.
    /// </summary>
    public class TranslationXmlDocument
    {
        private readonly string _filePath;
        private readonly List<TranslationModel> _entries;

        public TranslationXmlDocument(string filePath)
        {
            _filePath = filePath;
            _entries = TranslationFile.Read(filePath);
            FilteredCount = _entries.Count;
        }

        /// <summary>Number of entries in the file.</summary>
        public int TotalCount
        {
            get { return _entries.Count; }
        }

        /// <summary>Number of entries that matched the last search of GetTranslationList.</summary>
        public int FilteredCount { get; private set; }

        /// <summary>
        /// Entries whose statement or translation contains searchText (case-insensitive), in file
        /// order, page currentPageNo (0-based) of top entries. Sets FilteredCount.
        /// </summary>
        public List<TranslationModel> GetTranslationList(string searchText, int top, int currentPageNo)
        {
            var matches = _entries.Where(e => Contains(e.Statement, searchText) || Contains(e.Translation, searchText)).ToList();
            FilteredCount = matches.Count;
            return Page(matches, top, currentPageNo);
        }

        /// <summary>Page currentPageNo (0-based) of top entries, in file order.</summary>
        public List<TranslationModel> GetTranslationList(int top, int currentPageNo)
        {
            FilteredCount = _entries.Count;
            return Page(_entries, top, currentPageNo);
        }

        /// <summary>
        /// Adds an entry and returns its new Id (1 or more); -1 when the statement is in the file
        /// already. The model's Id is ignored.
        /// </summary>
        public long Add(TranslationModel model)
        {
            if (_entries.Any(e => e.Statement == model.Statement))
            {
                return -1;
            }
            var id = _entries.Count == 0 ? 1 : _entries.Max(e => e.Id) + 1;
            _entries.Add(new TranslationModel
            {
                Id = id,
                Statement = model.Statement,
                Translation = model.Translation ?? string.Empty,
                Type = model.Type
            });
            TranslationFile.Write(_filePath, _entries);
            return id;
        }

        /// <summary>
        /// Changes the entry with model.Id: its translation and type, and its statement when one
        /// is given (an empty statement keeps the stored one). Returns 1 when saved, -1 when
        /// another entry has that statement, -2 when no entry has that Id, -3 when the entry
        /// would be left without a statement.
        /// </summary>
        public int Update(TranslationModel model)
        {
            var entry = _entries.FirstOrDefault(e => e.Id == model.Id);
            if (entry == null)
            {
                return -2;
            }
            var statement = string.IsNullOrEmpty(model.Statement) ? entry.Statement : model.Statement;
            if (string.IsNullOrEmpty(statement))
            {
                return -3;
            }
            if (_entries.Any(e => e.Id != entry.Id && e.Statement == statement))
            {
                return -1;
            }
            entry.Statement = statement;
            entry.Translation = model.Translation ?? string.Empty;
            entry.Type = model.Type;
            TranslationFile.Write(_filePath, _entries);
            return 1;
        }

        /// <summary>Removes the entry with that Id: 1 when removed, -2 when there is none.</summary>
        public int Delete(long id)
        {
            if (_entries.RemoveAll(e => e.Id == id) == 0)
            {
                return -2;
            }
            TranslationFile.Write(_filePath, _entries);
            return 1;
        }

        private static bool Contains(string text, string searchText)
        {
            return text != null && text.Contains(searchText, StringComparison.OrdinalIgnoreCase);
        }

        private static List<TranslationModel> Page(List<TranslationModel> entries, int top, int currentPageNo)
        {
            return entries.Skip(currentPageNo * top).Take(top).ToList();
        }
    }
}
