/*
 * Carries missing-person data with page, section, domain, language and translation values to a
 * view.
 */
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;
using DrabeniaClassLibrary.Models.Addons.FindSuri;

namespace Drabenia.Models
{
    public class FindSuriViewModel
    {
        public MissingPeople missingPeople { get; set; }
        public Page page { get; set; }
        public Section Section { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public string SectionUrl { get; set; }
        /// <summary>
        /// A separate property from missingPeople above, differing only in case; setting one leaves
        /// the other unchanged, and only code in this assembly can set this one.
        /// </summary>
        public DrabeniaClassLibrary.Models.Addons.FindSuri.MissingPeople MissingPeople { get; internal set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
