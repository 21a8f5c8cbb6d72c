/*
 * An administration menu entry with name, title, icon, file flag and sort position. PageFatherId
 * is a plain number, not a navigation property, so queries compare it directly.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Admin
{
    /// <summary>
    /// A page of the administration menu.
    /// </summary>
    public class AdminPage : Model<AdminPage>
    {
        [PrimaryKey]
        public int AdminPageId { get; set; }
        public string PageName { get; set; }
        public string PageTitle { get; set; }
        public int PageFatherId { get; set; }
        public bool IsFile { get; set; }
        public string Icon { get; set; }
        public int OrderBy { get; set; }
    }
}
