/*
 * A training program row with its SEO text, flags, sort order and author link, shaped like
 * Article. Unlike there, IsFixed has no initial value, so a new program holds null in it.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Auth;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// A training program.
    /// </summary>
    public class TrainingProgram : Model<TrainingProgram>
    {
        [PrimaryKey]
        public int ProgramId { get; set; }
        public string ProgramTitle { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public string Summary { get; set; }
        public bool? IsFixed { get; set; }
        public bool IsHomePage { get; set; }
        public string Permalink { get; set; }
        [ForeignKey]
        public UserProfile UserProfile { get; set; }
        public int OrderBy { get; set; }
        /// <summary>
        /// New programs start inactive; in a query, write p.IsActive == true.
        /// </summary>
        public bool? IsActive { get; set; } = false;
    }
}
