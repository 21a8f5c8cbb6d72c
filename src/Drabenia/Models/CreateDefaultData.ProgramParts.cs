/*
 * Seeds the training program whose permalink is "program-1" with seven sample content parts in the
 * database given by name. The program is read first through the ORM's Get with a permalink filter,
 * and each part is then built with a reference to it, a part type and its text, and saved to the
 * same database before the next one is made.
 */
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaGlobalization;
using DrabeniaORM;
using System.Linq;

namespace Drabenia.Models
{
    public partial class CreateDefaultData
    {
        public static void CreateProgramPart(string databaseName)
        {
            // FirstOrDefault yields null when no program has that permalink, and the parts below
            // are then still built and saved with a null TrainingProgram, so this method relies on
            // that program having been created in the same database beforehand.
            var program = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Addons.TrainingPrograms.TrainingProgram>
                        .Get(databaseName, p => p.Permalink == "program-1").FirstOrDefault();

            // PartType takes one of three strings in this method, "Text", "BlockQuote" or "Image";
            // ProgramText holds body text for the first two and a file name for images.
            TrainingProgramPart part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "Text",
                ProgramText = "Quuntur magni dolores eos qui ratione voluptatem sequi nesciunt. Neque porro quia non numquam eius modi tempora incidunt ut labore et dolore magnam dolor sit, consectetur qui ratione voluptatem sequi."
            };
            part.Save(databaseName);
            // A fresh object is assigned before each save, so every Save call gets its own part
            // rather than re-saving the previous one.
            part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "Text",
                ProgramText = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat labore et dolore magna aliqua."
            };
            part.Save(databaseName);
            part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "BlockQuote",
                ProgramText = "Lorem, ipsum dolor sit amet consectetur adipisicing elit. Repellendus aliquid praesentium eveniet illum asperiores, quidem, ipsum voluptatum numquam ducimus nisi exercitationem dolorum facilis Repellendus aliquid praesentium eveniet illum asperiores."
            };
            part.Save(databaseName);
            part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "Text",
                ProgramText = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat. Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat consectetur adipisicing Lorem ipsum dolor sit amet numquam."
            };
            part.Save(databaseName);
            // The stored text of this part includes HTML heading tags rather than plain prose.
            part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "Text",
                ProgramText = "<h3>DHS Issues Emergency Directive To Prevent Hacking Attack</h3>"
            };
            part.Save(databaseName);
            // The image part stores only a bare file name, with no folder in it.
            part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "Image",
                ProgramText = "021.jpg"
            };
            part.Save(databaseName);
            part = new TrainingProgramPart
            {
                TrainingProgram = program,
                PartType = "Text",
                ProgramText = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat ullamco laboris nisi ut aliquip ex ea."
            };
            // Seven parts are saved in all, in the order built here: Text, Text, BlockQuote, Text,
            // Text, Image, Text.
            part.Save(databaseName);
        }
    }
}
