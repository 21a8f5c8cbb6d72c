using System.Xml;
using System.Xml.Linq;
using DrabeniaGlobalization.Models;

namespace DrabeniaGlobalization
{
    /// <summary>
    /// Reads and writes one language file. The format belongs to this library alone:
    /// <code>
    /// &lt;Translations NextId="3"&gt;
    ///   &lt;Entry Id="1" Type="model"&gt;&lt;Statement&gt;Success&lt;/Statement&gt;&lt;Translation&gt;Success&lt;/Translation&gt;&lt;/Entry&gt;
    ///   ...
    /// &lt;/Translations&gt;
    /// </code>
    /// Writes go to a temporary file in the same folder that is then renamed over the file, so a
    /// reader sees either the old or the new content, never half of it. Writers in this process
    /// take WriteLock, read the file again, change it and save it, so two edits do not undo each
    /// other.
    /// </summary>
    internal static class TranslationFile
    {
        internal static readonly object WriteLock = new object();

        private const string RootName = "Translations";
        private const string EntryName = "Entry";
        private const string StatementName = "Statement";
        private const string TranslationName = "Translation";
        private const string IdName = "Id";
        private const string TypeName = "Type";
        private const string NextIdName = "NextId";

        /// <summary>
        /// Reads the entries in file order. A missing file gives no entries; a file that is not
        /// a language file throws XmlException.
        /// </summary>
        internal static List<TranslationModel> Read(string filePath, out long nextId)
        {
            var entries = new List<TranslationModel>();
            nextId = 1;
            if (!File.Exists(filePath))
            {
                return entries;
            }

            XDocument document;
            try
            {
                document = XDocument.Load(filePath);
            }
            catch (FileNotFoundException)
            {
                return entries;
            }
            catch (DirectoryNotFoundException)
            {
                return entries;
            }

            var root = document.Root;
            if (root == null || root.Name.LocalName != RootName)
            {
                throw new XmlException($"'{filePath}' is not a language file.");
            }

            long maxId = 0;
            foreach (var element in root.Elements(EntryName))
            {
                long.TryParse((string)element.Attribute(IdName), out var id);
                if (!Enum.TryParse((string)element.Attribute(TypeName), out TranslationType type))
                {
                    type = TranslationType.model;
                }
                entries.Add(new TranslationModel
                {
                    Id = id,
                    Type = type,
                    Statement = (string)element.Element(StatementName) ?? string.Empty,
                    Translation = (string)element.Element(TranslationName) ?? string.Empty
                });
                maxId = Math.Max(maxId, id);
            }

            long.TryParse((string)root.Attribute(NextIdName), out nextId);
            nextId = Math.Max(nextId, maxId + 1);
            return entries;
        }

        /// <summary>Writes the whole file (and its folder) atomically.</summary>
        internal static void Write(string filePath, IEnumerable<TranslationModel> entries, long nextId)
        {
            var root = new XElement(RootName, new XAttribute(NextIdName, nextId));
            foreach (var entry in entries)
            {
                root.Add(new XElement(EntryName,
                    new XAttribute(IdName, entry.Id),
                    new XAttribute(TypeName, entry.Type.ToString()),
                    new XElement(StatementName, entry.Statement ?? string.Empty),
                    new XElement(TranslationName, entry.Translation ?? string.Empty)));
            }
            var document = new XDocument(new XDeclaration("1.0", "utf-8", null), root);

            var fullPath = Path.GetFullPath(filePath);
            var folder = Path.GetDirectoryName(fullPath);
            Directory.CreateDirectory(folder);
            var tempPath = Path.Combine(folder, "." + Path.GetFileName(fullPath) + "." + Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                document.Save(tempPath);
                File.Move(tempPath, fullPath, overwrite: true);
            }
            finally
            {
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
        }

        /// <summary>
        /// Creates an empty language file (and its folder) unless one exists already; a file made
        /// meanwhile by someone else is kept.
        /// </summary>
        internal static void CreateEmpty(string filePath)
        {
            lock (WriteLock)
            {
                if (!File.Exists(filePath))
                {
                    Write(filePath, Array.Empty<TranslationModel>(), 1);
                }
            }
        }
    }
}
