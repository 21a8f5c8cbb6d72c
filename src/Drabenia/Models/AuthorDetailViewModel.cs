/*
 * Carries one author's profile with lists of articles, article pages and cover images, a second
 * pair of article and cover-image lists, and the section, its URL, site domain, language and
 * translation strings for the view. It holds data only, and nothing here keeps the lists in step.
 */
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// An author with the articles written by them, for the AuthorDetails widget.
    /// </summary>
    public class AuthorDetailViewModel
    {
        public UserProfile UserProfile { get; set; }
        public string domainName { get; set; }
        public List<Article> articles { get; set; }
        public List<ArticlePage> articlePages { get; set; }
        public List<ArticleImage> articleCoverImages { get; set; }
        public List<Article> articlesPublic { get; set; }
        public List<ArticleImage> articleCoverImagesPublic { get; set; }
        public Section Section { get; set; }
        public string SectionUrl { get; set; }
        public string language { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
