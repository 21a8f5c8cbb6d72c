/*
 * Carries page, section, domain, language and translations to a registration view, together with
 * lists of servers and addons.
 */
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Management;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class RegistrationViewModel
    {
        /// <summary>
        /// servers and addons start as empty lists, so a view can loop over them before any are
        /// added.
        /// </summary>
        public RegistrationViewModel() 
        {
            this.servers = new List<Server>();
            this.addons = new List<Addon>();
        }

        public Page page { get; set; }
        public Section Section { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public string SectionUrl { get; set; }
        public Dictionary<string, string> translations { get; set; }
        public List<Server> servers { get; set; }
        public List<Addon> addons { get; set; }
    }
}
