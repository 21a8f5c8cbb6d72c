/*
 * An image row of a training program, optionally tied to one of its parts, with path, sort order
 * and default and active flags. It can be filtered by i => i.TrainingProgram.ProgramId == id
 * without a join.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// An image of a training program.
    /// </summary>
    public class TrainingProgramImage : Model<TrainingProgramImage>
    {
        [PrimaryKey]
        public int ImageId { get; set; }
        [ForeignKey]
        public TrainingProgram TrainingProgram { get; set; }
        [ForeignKey]
        public TrainingProgramPart TrainingProgramPart { get; set; }
        public string ImagesPath { get; set; }
        public int OrderBy { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
    }
}
