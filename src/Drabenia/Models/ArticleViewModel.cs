using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    /// <summary>
    /// A page of articles with their cover images, for the Articles widget and the load-more fragment.
    /// </summary>
    public class ArticleViewModel
    {
        public List<Article> articles { get; set; }
        public List<ArticleImage> articleCoverImages { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public Page page { get; set; }
        public Section Section { get; set; }
        public int articleCountPerPage { get; set; }
        public int articleTotalCount { get; set; }
        public string SectionUrl { get; set; }
        public Dictionary<string, string> translations { get; set; }
        public string moreMessage { get; set; }
    }
}
