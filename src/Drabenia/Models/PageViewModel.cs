/*
 * Gathers what a page view renders: the page and section, the menu, section links, addons for five
 * layout regions, header and footer template settings, domain, detail permalink and translations.
 */
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class PageViewModel
    {
        /// <summary>
        /// Only the five addon lists are created here; Menu, SectionsUrlList and Translations stay
        /// null until a caller sets them.
        /// </summary>
        public PageViewModel() 
        {
            HeaderAddons = new List<(AddonFile file, AddonSubFile subFile)>();
            ContentAddons = new List<(AddonFile file, AddonSubFile subFile)>();
            LeftAddons = new List<(AddonFile file, AddonSubFile subFile)>();
            RightAddons = new List<(AddonFile file, AddonSubFile subFile)>();
            FooterAddons = new List<(AddonFile file, AddonSubFile subFile)>();
        }

        public Page Page { get; set; }
        public Section Section { get; set; }
        public List<Page> Menu { get; set; }
        public List<(string url, string title)> SectionsUrlList { get; set; }
        public string SectionUrl { get; set; }
        /// <summary>
        /// Each entry pairs an addon file with one of its sub files, so a region can hold the same
        /// file several times with different sub files.
        /// </summary>
        public List<(AddonFile file, AddonSubFile subFile)> HeaderAddons { get; set; }
        public List<(AddonFile file, AddonSubFile subFile)> ContentAddons { get; set; }
        public List<(AddonFile file, AddonSubFile subFile)> LeftAddons { get; set; }
        public List<(AddonFile file, AddonSubFile subFile)> RightAddons { get; set; }
        public List<(AddonFile file, AddonSubFile subFile)> FooterAddons { get; set; }
        public TemplateSetting HeaderSetting { get; set; }
        public TemplateSetting FooterSetting { get; set; }

        public string DomainName { get; set; }
        public string DetailPermalink { get; set; }
        public Dictionary<string, string> Translations { get; set; }
    }
}
