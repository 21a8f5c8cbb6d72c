/*
 * An article row with its SEO text, flags, sort order and author link. A filter such as a =>
 * a.UserProfile.UserId == id reads the author key from this table, with no join.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Auth;

namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// An article of the blog.
    /// </summary>
    public class Article : Model<Article>
    {
        [PrimaryKey]
        public int ArticleId { get; set; }
        public string ArticleTitle { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public string Summary { get; set; }
        public bool HaveComments { get; set; }
        public bool IsHomePage { get; set; }
        public string Permalink { get; set; }
        [ForeignKey]
        public UserProfile UserProfile { get; set; }
        /// <summary>
        /// The nullable flags start false, so a new article is inactive and not fixed. Query them
        /// as a.IsActive == true.
        /// </summary>
        public bool? IsActive { get; set; } = false;
        public bool? IsFixed { get; set; } = false;
        public int OrderBy { get; set; }
        public DateTime DateAdded { get; set; } = DateTime.Now;
    }
}
