/*
 * Holds a page's banner list with the page, section and its URL, site domain, language and
 * translation strings. CountPerPage and TotalCount are plain numbers set by whoever fills it, and
 * nothing here checks them against the list.
 */
using DrabeniaClassLibrary.Models.Addons.MediaPress;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// The banners of a page, for the Banner widget.
    /// </summary>
    public class BannerViewModel
    {
        public List<Banner> banner { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public Page page { get; set; }
        public Section Section { get; set; }
        public int CountPerPage { get; set; }
        public int TotalCount { get; set; }
        public string SectionUrl { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
