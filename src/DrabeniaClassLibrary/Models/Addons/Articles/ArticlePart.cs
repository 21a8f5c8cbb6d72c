using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.Articles
{
    /// <summary>
    /// A block of an article's body (text, quote, image, embed).
    /// </summary>
    public class ArticlePart : Model<ArticlePart>
    {
        [PrimaryKey]
        public int PartId { get; set; }
        [ForeignKey]
        public Article Article { get; set; }
        public string PartType { get; set; }
        public string ArticleText { get; set; }
        public int OrderBy { get; set; }
    }
}
