/*
 * A site language row with a code and a display name. Page.PageLanguage is a string, not a link to
 * it.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A language of the site.
    /// </summary>
    public class Language : Model<Language>
    {
        [PrimaryKey]
        public int LanguageId { get; set; }
        public string LanguageCode { get; set; }
        public string LanguageName { get; set; }
    }
}
