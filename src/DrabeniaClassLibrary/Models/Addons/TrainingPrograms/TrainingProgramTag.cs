/*
 * One tag text attached to a training program. Unlike ArticleTag, it carries no active flag.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// A tag of a training program.
    /// </summary>
    public class TrainingProgramTag : Model<TrainingProgramTag>
    {
        [PrimaryKey]
        public int TagId { get; set; }
        public string TextTag { get; set; }
        [ForeignKey]
        public TrainingProgram TrainingProgram { get; set; }
    }
}
