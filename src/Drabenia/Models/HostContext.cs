/*
 * Maps a host name to a per-site database name and builds the file and URL paths for that site's
 * resources under one upload root. Path templates are composed once from static fields and filled
 * by string.Format with the database name, and sometimes a language code or file name. A site
 * counts as existing only when a marker text file named after its database sits in the files
 * folder: CreateDatabase runs the migration, creates the folders and writes that marker, and
 * getDatabaseFromHost checks for it.
 */
using System.IO;

namespace Drabenia.Models
{
    public static class HostContext
    {
        public static string WebResourceRootPath = "/var/uploads";
        public static string LocaleFolderPath = "/Locale/";
        /// <summary>
        /// Static fields initialise in textual order, so each composed template must stay below the
        /// fields it uses, or it would concatenate null as an empty string; since they are built
        /// once, assigning WebResourceRootPath later leaves these templates unchanged.
        /// </summary>
        public static string LocaleFilePath = WebResourceRootPath + "/{0}" + LocaleFolderPath + "{1}.xml";
        public static string JsonFolderPath = "/JSONData/";
        static string JsonModelFilesPath = WebResourceRootPath + "/{0}" + JsonFolderPath + "{1}.json";
        static string DatabaseFilepath = WebResourceRootPath + "/files/";
        static string DatabaseFileExtension = ".txt";
        static string LocalDatabaseName = "denemedrabenia";
        static string DatabaseNameHostDelimiter = "_";
        /// <summary>
        /// The public FolderPath templates are URL paths, and the matching private ones below
        /// prefix the upload root, so "a_com" gives "/a_com/logos/" as the URL and
        /// "/var/uploads/a_com/logos/" on disk.
        /// </summary>
        public static string SectionLogoFolderPath = "/{0}/logos/";
        static string SectionLogoPath = WebResourceRootPath + SectionLogoFolderPath;
        public static string ArticleImagesFolderPath = "/{0}/articleimages/";
        static string ArticleImagesPath = WebResourceRootPath + ArticleImagesFolderPath;
        public static string ProgramImagesFolderPath = "/{0}/programimages/";
        static string ProgramImagesPath = WebResourceRootPath + ProgramImagesFolderPath;
        public static string BannerFolderPath = "/{0}/banner/";
        static string BannerPath = WebResourceRootPath + BannerFolderPath;

        

        public static string GetTranslationFilePath(string databaseName, string LanguageCode)
        {
            return string.Format(LocaleFilePath, databaseName, LanguageCode);
        }

        /// <summary>
        /// The file name comes first and the database second, while the template puts the database
        /// in {0}, e.g. file "menu" and database "a_com" give
        /// "/var/uploads/a_com/JSONData/menu.json".
        /// </summary>
        public static string GetJSONFilePath(string fileName, string databaseName)
        {
            return string.Format(JsonModelFilesPath, databaseName, fileName);
        }

        public static string GetDatabaseName(string host)
        {
            return host.Replace(".", DatabaseNameHostDelimiter);
        }

        /// <summary>
        /// Returns an empty string when no marker file exists, so callers get "" for an unknown
        /// site; for "localhost" and one fixed literal address, the local database name is checked
        /// instead of one derived from the host.
        /// </summary>
        public static string getDatabaseFromHost(string host)
        {
            string databaseName = "";
            if (host != "localhost" && host != "203.0.113.10")
            {
                host = host.Replace(".", DatabaseNameHostDelimiter);
                if (System.IO.File.Exists(DatabaseFilepath + host + DatabaseFileExtension))
                {
                    databaseName = host;
                }
            }
            else
            {
                if (System.IO.File.Exists(DatabaseFilepath + LocalDatabaseName + DatabaseFileExtension))
                {
                    databaseName = LocalDatabaseName;
                }
            }
            return databaseName;
        }

        public static string GetSectionLogoUrl(string databaseName)
        {
            return string.Format(SectionLogoFolderPath, databaseName);
        }

        public static string GetSectionLogoFolderPath(string databaseName)
        {
            return string.Format(SectionLogoPath, databaseName);
        }

        public static string GetArticleImagesUrl(string databaseName)
        {
            return string.Format(ArticleImagesFolderPath, databaseName);
        }

        public static string GetArticleImagesFolderPath(string databaseName)
        {
            return string.Format(ArticleImagesPath, databaseName);
        }

        public static string GetProgramImagesUrl(string databaseName)
        {
            return string.Format(ProgramImagesFolderPath, databaseName);
        }

        public static string GetProgramImagesFolderPath(string databaseName)
        {
            return string.Format(ProgramImagesPath, databaseName);
        }

        public static string GetBannerUrl(string databaseName)
        {
            return string.Format(BannerFolderPath, databaseName);
        }

        public static string GetBannerFolderPath(string databaseName)
        {
            return string.Format(BannerPath, databaseName);
        }

        public static string CreateDatabase(string host)
        {
            string databaseName = "";
            if (host != "localhost" && host != "203.0.113.10")
            {
                databaseName = GetDatabaseName(host);
            }
            else
            {
                databaseName = LocalDatabaseName;
            }
            try
            {
                var locationFilepath = GetSectionLogoFolderPath(databaseName);
                var imageFilepath = GetArticleImagesFolderPath(databaseName);
                var programImageFilepath = GetProgramImagesFolderPath(databaseName);
                var bannerImageFilepath = GetBannerFolderPath(databaseName);
                // Migration runs before anything is created on disk, so if it throws, no folders
                // or marker file are made and the method returns "Error:" plus the exception
                // message instead of a name.
                DrabeniaClassLibrary.Manage.MakeMigration(databaseName);
                
                // Directory.CreateDirectory creates missing parent folders and does nothing for
                // ones that exist, so repeating this for the same host does not fail at these
                // steps.
                Directory.CreateDirectory(DatabaseFilepath);
                Directory.CreateDirectory(HostContext.WebResourceRootPath + "/" + databaseName);
                Directory.CreateDirectory(HostContext.WebResourceRootPath + "/" + databaseName + HostContext.JsonFolderPath);
                Directory.CreateDirectory(HostContext.WebResourceRootPath + "/" + databaseName + HostContext.LocaleFolderPath);
                Directory.CreateDirectory(locationFilepath);
                Directory.CreateDirectory(imageFilepath);
                Directory.CreateDirectory(programImageFilepath);
                Directory.CreateDirectory(bannerImageFilepath);

                var languageFilePath = GetTranslationFilePath(databaseName, "en");
                if (!System.IO.File.Exists(languageFilePath))
                {
                    // Called only when the English translation file is missing; the Locale folder
                    // that path points into was created just above.
                    DrabeniaGlobalization.Translation.GetDocument(languageFilePath);
                }


                // The marker file is written last, after every other step has succeeded, so
                // getDatabaseFromHost finds the site only once its setup is complete; Close
                // releases the handle that File.Create opens.
                if (!System.IO.File.Exists(DatabaseFilepath + databaseName + DatabaseFileExtension))
                {
                    System.IO.File.Create(DatabaseFilepath + databaseName + DatabaseFileExtension).Close();
                }
            }
            catch (System.Exception e)
            {
                databaseName = "Error:" + e.Message;
            }
            return databaseName;
        }
    }

}
