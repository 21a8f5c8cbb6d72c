using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A header or footer file of a template, and whether it is the chosen one.
    /// </summary>
    public class TemplateSetting : Model<TemplateSetting>
    {
        [PrimaryKey]
        public int SettingId { get; set; }
        [ForeignKey]
        public Template Template { get; set; }
        public string Type { get; set; }
        public bool IsChoosen { get; set; }
        public string FileName { get; set; }
    }
}
