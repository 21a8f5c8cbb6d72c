/*
 * One ordered block of a program's body, with its type and text. Sorting by OrderBy returns the
 * blocks in order, with ties broken by PartId.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// A block of a training program's body.
    /// </summary>
    public class TrainingProgramPart : Model<TrainingProgramPart>
    {
        [PrimaryKey]
        public int PartId { get; set; }
        [ForeignKey]
        public TrainingProgram TrainingProgram { get; set; }
        public string PartType { get; set; }
        public string ProgramText { get; set; }
        public int OrderBy { get; set; }
    }
}
