/*
 * Carries a set of training programs with their cover images and upcoming dates, two counts and a
 * message string, plus page, section, domain, language and translations, to a program listing
 * view.
 */
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Drabenia;
using System.Collections.Generic;

namespace Drabenia.Models
{
    public class TrainingProgramViewModel
    {
        /// <summary>
        /// The three lists start empty rather than null.
        /// </summary>
        public TrainingProgramViewModel() 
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

        /// <summary>
        /// Both counts default to zero and neither is derived from trainingPrograms.Count, so
        /// whoever fills the model must set them.
        /// </summary>
        public int programCountPerPage { get; set; }
        public int programTotalCount { get; set; }
        public string moreMessage { get; set; }
        public Dictionary<string, string> translations { get; set; }
    }
}
