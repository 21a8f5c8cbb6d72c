/*
 * Carries articles, their images, domain, language and translations to a blog view; with no
 * constructor, both lists stay null until set.
 */
using DrabeniaClassLibrary.Models.Addons.Articles;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class MainBlogViewModel
    {
        public List<Article> articles { get; set; }
        public List<ArticleImage> articleImages { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
