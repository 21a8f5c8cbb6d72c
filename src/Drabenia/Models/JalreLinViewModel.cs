/*
 * Pairs one MissingPeople record with the page, section, site domain, language and translation
 * strings that a view needs to show it. It holds data only.
 */
using DrabeniaClassLibrary.Models.Addons.JalreLin;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// The missing-person record, for the MissingPeople widget.
    /// </summary>
    public class JalreLinViewModel
    {
        public MissingPeople MissingPeople { get; set; }
        public string domainName { get; set; }
        public Page page { get; set; }
        public Section Section { get; set; }
        public string language { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
