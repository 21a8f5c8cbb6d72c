/*
 * Bundles one article with its cover image, image list, parts, comments and section, together with
 * the request's domain name, language, login flag, user profile, section URL and translation
 * dictionary, so a single object can be handed to a view; it holds data only and enforces no
 * rules.
 */
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// One article with its cover, images, parts and comments, for the ArticleDetails widget.
    /// </summary>
    public class ArticleDetailViewModel
    {
        public Article article { get; set; }
        public ArticleImage articleCoverImage { get; set; }
        public List<ArticleImage> articleImages { get; set; }
        public List<ArticlePart> articleParts { get; set; }
        public List<ArticleComment> articleComments { get; set; }
        public Section Section { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public bool IsLoggedIn { get; set; }
        public UserProfile userProfile { get; set; }
        public string SectionUrl { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
