using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A section of the site (a node of the section tree) with its default page.
    /// </summary>
    public class Section : Model<Section>
    {
        [PrimaryKey]
        public int SectionId { get; set; }
        public string SectionName { get; set; }
        public string SectionTitle { get; set; }
        public string Description { get; set; }
        public int SectionFatherId { get; set; }
        [ForeignKey]
        public Page DefaultPage { get; set; }
        public string Logo { get; set; }
        public string Slogan { get; set; }
        public bool IsLeaf { get; set; }
    }
}
