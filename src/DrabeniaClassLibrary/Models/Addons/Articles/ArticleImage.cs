/*
 * An image row of an article, optionally tied to one of its parts, with file path, sort order and
 * default and active flags. When sorted by OrderBy, equal values list in ImageId order.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// An image of an article.
    /// </summary>
    public class ArticleImage : Model<ArticleImage>
    {
        [PrimaryKey]
        public int ImageId { get; set; }
        [ForeignKey]
        public Article Article { get; set; }
        [ForeignKey]
        public ArticlePart ArticlePart { get; set; }
        public string ImagesPath { get; set; }
        public int OrderBy { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
    }
}
