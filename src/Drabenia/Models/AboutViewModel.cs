using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// The site's about-us row, for the About and Contact widgets.
    /// </summary>
    public class AboutViewModel
    {
        public Aboutus aboutus { get; set; }
        public string domainName { get; set; }
        public Page page { get; set; }
        public Section Section { get; set; }
        public string language { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
