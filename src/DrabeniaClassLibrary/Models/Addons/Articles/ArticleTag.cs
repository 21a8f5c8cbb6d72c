/*
 * One tag text attached to an article, with an active flag. An article's tags are read with t =>
 * t.Article.ArticleId == id.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// A tag of an article.
    /// </summary>
    public class ArticleTag : Model<ArticleTag>
    {
        [PrimaryKey]
        public int TagId { get; set; }
        [ForeignKey]
        public Article Article { get; set; }
        public string TextTag { get; set; }
        public bool IsActive { get; set; }
    }
}
