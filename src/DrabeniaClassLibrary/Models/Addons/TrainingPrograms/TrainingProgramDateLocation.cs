using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Drabenia;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// A date range and city at which a training program takes place.
    /// </summary>
    public class TrainingProgramDateLocation : Model<TrainingProgramDateLocation>
    {
        [PrimaryKey]
        public int DateLocationId { get; set; }
        [ForeignKey]
        public TrainingProgram TrainingProgram { get; set; }
        [ForeignKey]
        public City City { get; set; }
        public DateTime DateStart { get; set; }
        public DateTime DateEnd { get; set; }
    }
}
