using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.TrainingPrograms
{
    /// <summary>
    /// A subscription of a visitor to a training program's date and location.
    /// </summary>
    public class TrainingProgramSubscription : Model<TrainingProgramSubscription>
    {
        [PrimaryKey]
        public int SubscriptionId { get; set; }
        [ForeignKey]
        public TrainingProgramDateLocation DateLocation { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string CompanyName { get; set; }
        public string Phone { get; set; }
        public string JobTitle { get; set; }
        public string Country { get; set; }
    }
}
