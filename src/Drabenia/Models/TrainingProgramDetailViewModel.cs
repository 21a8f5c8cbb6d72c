/*
 * Carries one training program with its images, content parts, date-and-place entries and
 * subscriptions, plus user, section, login and translation values, to a program detail view.
 */
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class TrainingProgramDetailViewModel
    {
        /// <summary>
        /// The four lists start empty, while trainingProgram, trainingProgramCoverImage and
        /// userProfile stay null until set.
        /// </summary>
        public TrainingProgramDetailViewModel() 
        {
            trainingProgramImages = new List<TrainingProgramImage>();
            trainingProgramParts = new List<TrainingProgramPart>();
            trainingProgramSubscriptions = new List<TrainingProgramSubscription>();
            trainingProgramDateLocations = new List<TrainingProgramDateLocation>();
        }
        public TrainingProgram trainingProgram { get; set; }
        /// <summary>
        /// The cover image is held apart from trainingProgramImages, and nothing here keeps it in
        /// or out of that list.
        /// </summary>
        public TrainingProgramImage trainingProgramCoverImage { get; set; }
        public List<TrainingProgramImage> trainingProgramImages { get; set; }
        public List<TrainingProgramPart> trainingProgramParts { get; set; }
        public List<TrainingProgramDateLocation> trainingProgramDateLocations { get; set; }
        public List<TrainingProgramSubscription> trainingProgramSubscriptions { get; set; }
        public UserProfile userProfile { get; set; }
        public Section Section { get; set; }
        public string SectionUrl { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }
        public bool IsLoggedIn { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
