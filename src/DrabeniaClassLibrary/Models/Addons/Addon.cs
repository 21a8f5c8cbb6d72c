using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons
{
    /// <summary>
    /// An addon of a template (its folder name).
    /// </summary>
    public class Addon : Model<Addon>
    {
        [PrimaryKey]
        public int AddonId { get; set; }
        public string AddonName { get; set; }
        [ForeignKey]
        public Template Template { get; set; }
        public string Version { get; set; }
        public bool IsActive { get; set; }
    }
}
