using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// Links a training program to a page it is shown on.
    /// </summary>
    public class TrainingProgramPage : Model<TrainingProgramPage>
    {
        [PrimaryKey]
        public int ProgramPageId { get; set; }
        [ForeignKey]
        public Page Page { get; set; }
        [ForeignKey]
        public TrainingProgram TrainingProgram { get; set; }
    }
}
