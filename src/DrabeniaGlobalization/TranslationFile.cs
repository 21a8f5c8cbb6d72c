/*
 * Loads a language file into a list of entries and writes a list back as the whole file. Write
 * emits every field in the form Read parses, so a written file reads back the same, except that
 * null texts come back empty.
 */
using System.Xml.Linq;
using DrabeniaGlobalization.Models;

namespace DrabeniaGlobalization
{
    /// <summary>
    /// Reads and writes one language file:
    /// <code>
    /// &lt;Translations&gt;
    ///   &lt;Entry Id="1" Type="model"&gt;&lt;Statement&gt;Success&lt;/Statement&gt;&lt;Translation&gt;Success&lt;/Translation&gt;&lt;/Entry&gt;
    ///   ...
    /// &lt;/Translations&gt;
    /// </code>
    /// </summary>
    internal static class TranslationFile
    {
        /// <summary>The entries in file order.</summary>
        internal static List<TranslationModel> Read(string filePath)
        {
            // ToList runs the whole parse here. A missing or non-numeric Id, or a Type that names
            // no TranslationType member, throws from Read. A missing Statement or Translation
            // gives null.
            return XDocument.Load(filePath).Root.Elements("Entry").Select(element => new TranslationModel
            {
                Id = (long)element.Attribute("Id"),
                Type = Enum.Parse<TranslationType>((string)element.Attribute("Type")),
                Statement = (string)element.Element("Statement"),
                Translation = (string)element.Element("Translation")
            }).ToList();
        }

        /// <summary>Writes the whole file, and its folder when missing.</summary>
        internal static void Write(string filePath, IEnumerable<TranslationModel> entries)
        {
            // GetFullPath comes first because a bare file name has an empty directory part, which
            // CreateDirectory would reject.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            new XDocument(new XElement("Translations", entries.Select(entry => new XElement("Entry",
                new XAttribute("Id", entry.Id),
                new XAttribute("Type", entry.Type.ToString()),
                new XElement("Statement", entry.Statement ?? string.Empty),
                new XElement("Translation", entry.Translation ?? string.Empty))))).Save(filePath);
        }
    }
}
