/*
 * Builds a site's starting data and copies table contents to and from one JSON file per table.
 * CreateAllData first creates the rows that the seed methods look up by name. These are templates
 * from the Addons view folders, their header, footer and layout settings, the four language
 * sections with their languages and translation files, countries and cities, the administrator,
 * and one article and one program. It then calls the other seed methods and finally writes every
 * table to JSON. CreateJsonFilesFromMigrations and CreateDataFromJson walk the same model types
 * found by reflection, one writing each type's file and the other reading it.
 */
using Drabenia.Areas.Administrator.Models;
using Drabenia.Messages;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Newtonsoft.Json;
using System.Collections;

namespace Drabenia.Models
{
    public partial class CreateDefaultData
    {
        /// <summary>
        /// Seeds a new site from code: first the rows the other seed methods expect to find (templates,
        /// sections, header and footer settings, page layouts, the first article and program, languages,
        /// cities and the users), then every seed method in the order their comments require, then the
        /// JSON files of every table.
        /// </summary>
        public static void CreateAllData(string databaseName)
        {
            // Each subfolder of Views/Shared/Addons under the process's current directory becomes
            // a template of the same name, so the result depends on the working directory.
            // Directory.GetDirectories throws DirectoryNotFoundException when that folder does not
            // exist. CreatePages needs folders named "Default" and "inct" to find its templates.
            foreach (string directory in Directory.GetDirectories(Path.Combine(Environment.CurrentDirectory, "Views", "Shared", "Addons")))
            {
                string templateName = Path.GetFileName(directory);
                if (Model<Template>.GetCount(databaseName, t => t.TemplateName == templateName) == 0)
                {
                    new Template { TemplateName = templateName }.Save(databaseName);
                }
            }
            foreach (var template in Model<Template>.Get(databaseName))
            {
                // Each template gets a Header and a Footer setting. Type "Header" gives the file
                // name "_header.cshtml", and "Footer" gives "_footer.cshtml".
                foreach (string type in new[] { TemplateSettingType.Header.ToString(), TemplateSettingType.Footer.ToString() })
                {
                    if (Model<TemplateSetting>.GetCount(databaseName, s => s.Template.TemplateId == template.TemplateId && s.Type == type) == 0)
                    {
                        new TemplateSetting { Template = template, Type = type, IsChoosen = true, FileName = "_" + type.ToLowerInvariant() + ".cshtml" }.Save(databaseName);
                    }
                    // The Default template has a second header and footer to choose from.
                    if (template.TemplateName == "Default" && Model<TemplateSetting>.GetCount(databaseName, s => s.Template.TemplateId == template.TemplateId && s.Type == type) == 1)
                    {
                        // The count must be exactly 1, meaning only the chosen setting made just
                        // above or on an earlier run exists, so a rerun that finds both settings
                        // adds no third. This second setting, "_header2.cshtml" or
                        // "_footer2.cshtml", starts not chosen.
                        new TemplateSetting { Template = template, Type = type, IsChoosen = false, FileName = "_" + type.ToLowerInvariant() + "2.cshtml" }.Save(databaseName);
                    }
                }
            }
            // Only these two templates get a PageLayout, each paired with the layout file
            // CreatePages assigns to its pages. A template absent from the Addons folders is
            // skipped by the null check rather than failing.
            var layouts = new[] { ("Default", "_Layout-ltr.cshtml"), ("inct", "_Layout-rtl.cshtml") };
            foreach (var layout in layouts)
            {
                string templateName = layout.Item1, layoutFile = layout.Item2;
                var template = Model<Template>.Get(databaseName, t => t.TemplateName == templateName).FirstOrDefault();
                if (template != null && Model<PageLayout>.GetCount(databaseName, l => l.Template.TemplateId == template.TemplateId && l.LayoutFile == layoutFile) == 0)
                {
                    new PageLayout { Template = template, LayoutFile = layoutFile }.Save(databaseName);
                }
            }
            // Each tuple holds a code, an English name and a native title. The code becomes
            // SectionName and LanguageCode, and the title becomes SectionTitle. These four codes
            // are the section names CreatePages looks up.
            var languages = new[] { ("en", "English", "English"), ("es", "Spanish", "Español"), ("tr", "Turkish", "Türkçe"), ("ar", "Arabic", "العربية") };
            foreach (var language in languages)
            {
                string code = language.Item1, name = language.Item2, title = language.Item3;
                if (Model<Section>.GetCount(databaseName, s => s.SectionName == code) == 0)
                {
                    new Section { SectionName = code, SectionTitle = title, SectionFatherId = 0, IsLeaf = true }.Save(databaseName);
                }
                if (Model<Language>.GetCount(databaseName, l => l.LanguageCode == code) == 0)
                {
                    new Language { LanguageCode = code, LanguageName = name }.Save(databaseName);
                }
                // The Translations pages work on a language's file only once it exists.
                DrabeniaGlobalization.Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, code));
            }
            var cities = new[] { ("Turkey", "Istanbul"), ("Turkey", "Ankara"), ("Spain", "Madrid"), ("Spain", "Barcelona") };
            foreach (var city in cities)
            {
                string countryName = city.Item1, cityName = city.Item2;
                // A country is looked up by name and created only when first needed, so Istanbul
                // creates Turkey and Ankara reuses it. Save's return value becomes CountryId, so
                // each city refers to a country that has its key.
                var country = Model<Country>.Get(databaseName, c => c.CountryName == countryName).FirstOrDefault();
                if (country == null)
                {
                    country = new Country { CountryName = countryName };
                    country.CountryId = country.Save(databaseName);
                }
                if (Model<City>.GetCount(databaseName, c => c.CityName == cityName) == 0)
                {
                    new City { CityName = cityName, Country = country }.Save(databaseName);
                }
            }
            // CreateUsers runs first so the author lookup below finds the administrator by
            // CommonMessages.UserEmail1.
            CreateUsers(databaseName);
            var author = Model<UserProfile>.Get(databaseName, u => u.Email == CommonMessages.UserEmail1).FirstOrDefault();
            if (Model<Article>.GetCount(databaseName, a => a.Permalink == "article-1") == 0)
            {
                // The article and the program use the same two-step save as pages: the id from the
                // first Save becomes the key and OrderBy, then a second Save stores them. The
                // Permalink check keeps reruns from adding copies.
                var article = new Article { ArticleTitle = "Article 1", Summary = "The first article.", Permalink = "article-1", UserProfile = author, IsActive = true, IsFixed = false, HaveComments = true };
                article.ArticleId = article.Save(databaseName);
                article.OrderBy = article.ArticleId;
                article.Save(databaseName);
            }
            if (Model<TrainingProgram>.GetCount(databaseName, p => p.Permalink == "program-1") == 0)
            {
                var program = new TrainingProgram { ProgramTitle = "Program 1", Summary = "The first program.", Permalink = "program-1", UserProfile = author, IsActive = true, IsFixed = false };
                program.ProgramId = program.Save(databaseName);
                program.OrderBy = program.ProgramId;
                program.Save(databaseName);
            }

            // These calls come after every row they look up by name has been created above;
            // CreatePages, for one, reads the "Default" and "inct" templates and the four
            // sections.
            CreatePages(databaseName);
            CreateAddons(databaseName);
            CreateAddonFiles(databaseName);
            CreateAdminPages(databaseName);
            CreateAbout(databaseName);
            CreateArticlePart(databaseName);
            CreateArticleComments(databaseName);
            CreateArticleTags(databaseName);
            CreateProgramPart(databaseName);

            // The JSON files are written last, so they hold every row seeded in this run.
            CreateJsonFilesFromMigrations(databaseName);
        }

        /// <summary>
        /// Adds the first super administrator unless a user with that e-mail exists. The password is
        /// stored as LoginCheck compares it.
        /// </summary>
        public static void CreateUsers(string databaseName)
        {
            // The check is by e-mail only. Any existing user with that address stops this insert,
            // whatever its name or password.
            if (Model<UserProfile>.GetCount(databaseName, u => u.Email == CommonMessages.UserEmail1) == 0)
            {
                new UserProfile
                {
                    UserName = "admin",
                    Email = CommonMessages.UserEmail1,
                    Password = Collection.EncryptPassword(CommonMessages.UserPassword1),
                    FirstName = "Site",
                    LastName = "Administrator",
                    Language = "en",
                    IsSuperAdmin = true
                }.Save(databaseName);
            }
        }

        /// <summary>
        /// Writes the rows of every table to its JSON file under the site's JSONData folder.
        /// </summary>
        public static void CreateJsonFilesFromMigrations(string databaseName)
        {
            foreach (var modelType in ModelTypes())
            {
                // Get(string) is found on the closed Model<T> type and invoked as a static method
                // with a null target. The result is serialised as it is, indented, one file per
                // model type.
                var rows = typeof(Model<>).MakeGenericType(modelType).GetMethod("Get", new[] { typeof(string) }).Invoke(null, new object[] { databaseName });
                string filePath = HostContext.GetJSONFilePath(modelType.Name, databaseName);
                // CreateDirectory makes the folder when it is absent and does nothing when it
                // exists, so the write below does not fail for a new site.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                File.WriteAllText(filePath, JsonConvert.SerializeObject(rows, Formatting.Indented));
            }
        }

        /// <summary>
        /// Reads the JSON files back into the site's tables, keeping the keys so that references stay
        /// right. A row whose key is already there is not added again.
        /// </summary>
        public static void CreateDataFromJson(string databaseName)
        {
            foreach (var modelType in ModelTypes())
            {
                string filePath = HostContext.GetJSONFilePath(modelType.Name, databaseName);
                var modelBase = typeof(Model<>).MakeGenericType(modelType);
                var getbyId = modelBase.GetMethod("GetbyId");
                // The key is the first property carrying PrimaryKeyAttribute; First throws
                // InvalidOperationException for a model type with none.
                var key = modelType.GetProperties().First(p => Attribute.IsDefined(p, typeof(DrabeniaORM.Attributes.PrimaryKeyAttribute)));
                // File.ReadAllText throws when a model type has no file, so a file must exist for
                // every type listed by ModelTypes before this runs.
                var rows = (IList)JsonConvert.DeserializeObject(File.ReadAllText(filePath), typeof(List<>).MakeGenericType(modelType));
                foreach (var row in rows)
                {
                    // A row is saved only when GetbyId returns null for its key, so loading the
                    // same files twice adds nothing the second time.
                    if (getbyId.Invoke(null, new object[] { databaseName, key.GetValue(row) }) == null)
                    {
                        modelBase.GetMethod("Save").Invoke(row, new object[] { databaseName });
                    }
                }
            }
        }

        static IEnumerable<Type> ModelTypes()
        {
            // A type counts only when its direct base class is a closed Model<T> and it lives in
            // the assembly holding DrabeniaClassLibrary.Manage. A class that derives from such a
            // type one level further down is not listed.
            return typeof(DrabeniaClassLibrary.Manage).Assembly.GetTypes()
                .Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Model<>));
        }
    }
}
