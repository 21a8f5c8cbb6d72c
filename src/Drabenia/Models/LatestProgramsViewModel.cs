/*
 * Carries a list of training programs with their cover images and upcoming date-and-place entries,
 * plus page, section, domain, language and translation values, to a view.
 */
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class LatestProgramsViewModel
    {
        /// <summary>
        /// All three lists start empty, not null, so a view can iterate them even when no programs
        /// were loaded.
        /// </summary>
        public LatestProgramsViewModel() 
        {
            trainingPrograms = new List<TrainingProgram>();
            trainingProgramCoverImages = new List<TrainingProgramImage>();
            upcomingProgramDates = new List<TrainingProgramDateLocation>();
        }
        public List<TrainingProgram> trainingPrograms { get; set; }
        public List<TrainingProgramImage> trainingProgramCoverImages { get; set; }
        public List<TrainingProgramDateLocation> upcomingProgramDates { get; set; }
        public string domainName { get; set; }
        public string language { get; set; }

        public Page page { get; set; }
        public Section Section { get; set; }
        public string SectionUrl { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
