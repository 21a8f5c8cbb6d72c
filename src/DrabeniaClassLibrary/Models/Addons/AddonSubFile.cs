/*
 * A sub-widget row tying a widget to a template, with its file, display name, page size and active
 * flag. Queries can compare Widget or Template by their key without joining them.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons
{
    /// <summary>
    /// A variant (sub widget) of a widget for a template.
    /// </summary>
    public class AddonSubFile : Model<AddonSubFile>
    {
        [PrimaryKey]
        public int SubWidgetId { get; set; }
        [ForeignKey]
        public AddonFile Widget { get; set; }
        [ForeignKey]
        public Template Template { get; set; }
        public string WidgetFile { get; set; }
        public string WidgetName { get; set; }
        public int CountPerPage { get; set; }
        public bool IsActive { get; set; }
    }
}
