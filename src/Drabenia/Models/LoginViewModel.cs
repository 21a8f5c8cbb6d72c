/*
 * Carries the page, section, user profile, login flag, domain, language and translations to a
 * login view; IsLoggedIn is set on its own and is not derived from userProfile.
 */
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class LoginViewModel
    {
        public Page page { get; set; }
        public UserProfile userProfile { get; set; }
        public Section Section { get; set; }
        public bool IsLoggedIn { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public string SectionUrl { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
