using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A site template (its folder name) and whether it was purchased.
    /// </summary>
    public class Template : Model<Template>
    {
        [PrimaryKey]
        public int TemplateId { get; set; }
        public string TemplateName { get; set; }
        public bool IsPurchased { get; set; }
        public string ThumbPhoto { get; set; }
        public string TemplateDescription { get; set; }
    }
}
