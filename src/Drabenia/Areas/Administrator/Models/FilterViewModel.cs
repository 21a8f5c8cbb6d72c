/*
 * Holds what a filtered admin list view needs: the matching objects in ModelList, the sections,
 * languages and admin pages, the current page, breadcrumb and selection, the total and filtered
 * counts, and extra string arguments in Args.
 */
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;


namespace Drabenia.Areas.Administrator.Models
{
    public class FilterViewModel
    {
        public FilterViewModel()
        {
            Sections = new List<Section>();
            Languages = new List<Language>();
            ModelList = new List<object>();
            Args = new Dictionary<string, string>();
        }

        public List<object> ModelList { get; set; }
        public List<Section> Sections { get; set; }
        public List<Language> Languages { get; set; }
        /// <summary>
        /// The constructor does not set this list, so it stays null until assigned, unlike the
        /// other lists and Args.
        /// </summary>
        public List<AdminPage> AdminPages { get; set; }
        public Page Page { get; set; }
        public string Breadcrumb { get; set; }
        public string Selected { get; set; }
        public int PageId { get; set; }
        public int Id { get; set; }
        public int TotalCount { get; set; }
        public int FilteredCount { get; set; }
        public Dictionary<string, string> Args { get; set; }
    }
}
