/*
 * A comment row linking to its article and author, with its text and an active flag. The filter c
 * => c.Article.ArticleId == id selects an article's comments without a join.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Auth;

namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// A comment on an article.
    /// </summary>
    public class ArticleComment : Model<ArticleComment>
    {
        [PrimaryKey]
        public int CommentId { get; set; }
        [ForeignKey]
        public Article Article { get; set; }
        public string CommentText { get; set; }
        public bool IsActive { get; set; }
        [ForeignKey]
        public UserProfile UserProfile { get; set; }
    }
}
