using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// Links an article to a page it is shown on.
    /// </summary>
    public class ArticlePage : Model<ArticlePage>
    {
        [PrimaryKey]
        public int ArticlePageId { get; set; }
        [ForeignKey]
        public Article Article { get; set; }
        [ForeignKey]
        public Page Page { get; set; }
    }
}
