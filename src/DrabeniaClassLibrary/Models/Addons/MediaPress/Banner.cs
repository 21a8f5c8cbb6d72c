using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons.MediaPress
{
    /// <summary>
    /// A banner image shown on a page between two dates.
    /// </summary>
    public class Banner : Model<Banner>
    {
        [PrimaryKey]
        public int BannerId { get; set; }
        public string BannerTitle { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime DateEnd { get; set; }
        public string BannerPath { get; set; }
        public int OrderBy { get; set; }
        [ForeignKey]
        public Page Page { get; set; }
    }
}
