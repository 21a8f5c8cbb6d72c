/*
 * A page row that places the page in the menu tree by PageFatherId and ties it to a template. It
 * holds the page's layouts, flags, text, redirect and sort order. Only Template is a navigation
 * property.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A page of the site: its place in the menu tree, its template, layout and text.
    /// </summary>
    public class Page : Model<Page>
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string PageName { get; set; }
        public string PageTitle { get; set; }
        public string PageSection { get; set; }
        public string PageLanguage { get; set; }
        public int PageFatherId { get; set; }
        [ForeignKey]
        public Template Template { get; set; }
        public bool IsMenu { get; set; }
        public bool PageEnable { get; set; }
        public string Layout { get; set; }
        public bool IsDefault { get; set; }
        public bool IsDetailPage { get; set; }
        public int OrderBy { get; set; }
        public string PageText { get; set; }
        public string PageRedirect { get; set; }
        public int BodyLayout { get; set; }
        public string PageType { get; set; }

        /// <summary>
        /// A page prints as its title, for example in list controls or string interpolation; a null
        /// title yields null.
        /// </summary>
        public override string ToString()
        {
            return PageTitle;
        }
    }
}
