using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A page layout file that a template offers.
    /// </summary>
    public class PageLayout : Model<PageLayout>
    {
        [PrimaryKey]
        public int LayoutId { get; set; }
        [ForeignKey]
        public Template Template { get; set; }
        public string LayoutFile { get; set; }
    }
}
