using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons
{
    /// <summary>
    /// A widget placed on a page, at a location and in an order.
    /// </summary>
    public class AddonPage : Model<AddonPage>
    {
        [PrimaryKey]
        public int AddonPageId { get; set; }
        [ForeignKey]
        public Page Page { get; set; }
        [ForeignKey]
        public AddonFile AddonFile { get; set; }
        [ForeignKey]
        public AddonSubFile AddonSubFile { get; set; }
        public string AddonsLocation { get; set; }
        public int OrderBy { get; set; }
        public bool IsActive { get; set; }
    }
}
