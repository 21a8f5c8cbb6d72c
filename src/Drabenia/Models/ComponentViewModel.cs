using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// What a body layout hands to each widget it draws: the widget, its sub widget (or null), the
    /// page and section it is drawn on, and the page's translations.
    /// </summary>
    public class ComponentViewModel
    {
        public AddonFile AddonFile { get; set; }
        public AddonSubFile AddonSubFile { get; set; }
        public Page Page { get; set; }
        public Section Section { get; set; }
        public string SectionUrl { get; set; }
        public string Permalink { get; set; }
        public Dictionary<string, string> Translations { get; set; }
    }
}
