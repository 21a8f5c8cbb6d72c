using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons
{
    /// <summary>
    /// A widget of an addon: a view file drawn by a view component.
    /// </summary>
    public class AddonFile : Model<AddonFile>
    {
        [PrimaryKey]
        public int WidgetId { get; set; }
        [ForeignKey]
        public Addon Addon { get; set; }
        public string WidgetFile { get; set; }
        public string WidgetName { get; set; }
        public string ComponentName { get; set; }
        public int CountPerPage { get; set; }
    }
}
