/*
 * Seeds the database with add-on records by scanning the Views/Shared/Addons folder. CreateAddons
 * turns each Template/Addon folder pair into an Addon row, but only for templates already stored.
 * CreateAddonFiles then walks every .cshtml file below that folder. Views whose names end in two
 * digits become AddonSubFile rows under their parent view; all other views become AddonFile rows.
 * Add-ons are looked up by folder name, so CreateAddons has to run before CreateAddonFiles. Each
 * Save is preceded by a count query on the row's key, so running either method again adds no
 * duplicates.
 */
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM;
using DrabeniaORM.Postgresql;

namespace Drabenia.Models
{
    public partial class CreateDefaultData
    {
        public static void CreateAddons(string databaseName)
        {
            // The path is built from the process working directory, so the seed only finds the
            // views when the app is started from its content root.
            string directoryPath = Path.Combine(Environment.CurrentDirectory, "Views", "Shared", "Addons");

            string[] directories = Directory.GetDirectories(directoryPath);

            foreach ( string directory in directories )
            {
                // Removing the base path and separator leaves the bare folder name, e.g.
                // ".../Addons/Default" gives "Default", which must equal a stored TemplateName.
                string TemplateName = directory.Replace( directoryPath + Path.DirectorySeparatorChar, string.Empty );
                // A folder with no matching template is skipped entirely, along with its add-on
                // folders.
                Template template = Model<Template>.Get( databaseName, t=> t.TemplateName == TemplateName ).FirstOrDefault();

                if( template != null )
                {
                    string[] addonDirectories = Directory.GetDirectories( directory );

                    foreach( string addonDirectory in addonDirectories )
                    {
                        string AddonName = addonDirectory.Replace( directory + Path.DirectorySeparatorChar, string.Empty );

                        Addon addon = new Addon()
                        {
                            AddonName = AddonName,
                            Template = template,
                            Version = "0",
                            IsActive = true
                        };

                        // Only exact "Layouts" and "includes" folders are excluded here. An add-on
                        // counts as existing when both its name and its template id match.
                        if( AddonName != "Layouts" && AddonName != "includes" )
                            if( Model<Addon>.GetCount( databaseName, a => a.AddonName == addon.AddonName && a.Template.TemplateId == template.TemplateId ) == 0 )
                                addon.Save( databaseName );
                    }
                }
            }

        }

        public static void CreateAddonFiles(string databaseName)
        {
            string directoryPath = Path.Combine(Environment.CurrentDirectory, "Views", "Shared", "Addons");


            // AllDirectories picks up views at any depth.
            string[] fileEntries = Directory.GetFiles( directoryPath, "*.cshtml", SearchOption.AllDirectories );
            // In name order a view comes before its numbered sub-views ("." sorts before digits).
            Array.Sort( fileEntries, StringComparer.Ordinal );

            foreach( string fileEntry in fileEntries )
            {
                var relativePath = fileEntry.Replace( directoryPath + Path.DirectorySeparatorChar, string.Empty );
                var pathParts = relativePath.Split( Path.DirectorySeparatorChar );
                // Paths are expected as Template/Addon/File.cshtml below the Addons folder;
                // segments are split on the directory separator.
                string TemplateName = pathParts[0];
                string AddonName = pathParts[1];

                // These are substring tests, so any add-on folder whose name merely contains
                // "Layout", "includes" or "NotFound" is skipped too.
                if( !AddonName.Contains( "Layout" ) && !AddonName.Contains( "includes" ) && !AddonName.Contains( "NotFound" ) )
                {
                    string AddonsFileName = pathParts[2];
                    Template template = Model<Template>.Get( databaseName, t => t.TemplateName == TemplateName )?.FirstOrDefault();
                    // Both lookups can yield null, and the file is then ignored.
                    Addon addon = template == null ? null : Model<Addon>.Get( databaseName, a => a.Template.TemplateId == template.TemplateId && a.AddonName == AddonName )?.FirstOrDefault();

                    if( addon != null )
                    {
                        // The first character and everything from the first dot are dropped, then
                        // the first letter is capitalised: "_gallery.cshtml" gives "gallery", then
                        // "Gallery".
                        string componentName = AddonsFileName.Substring( 1, AddonsFileName.IndexOf( "." ) - 1 );
                        componentName = componentName.Substring( 0, 1 ).ToUpperInvariant() + componentName.Substring( 1 );

                        // These are the two characters before ".cshtml", e.g. "02" in
                        // "_gallery02.cshtml" but "ry" in "_gallery.cshtml". Only the first case
                        // parses as a number and takes the sub-view branch.
                        string subAddonNumber = AddonsFileName.Substring( AddonsFileName.IndexOf( ".cshtml" ) - 2, 2 );

                        if( int.TryParse( subAddonNumber, out _ ) )
                        {
                            // Removing the two digits gives the parent view's file name, so
                            // "_gallery02.cshtml" maps to "_gallery.cshtml"; the parent must
                            // already be recorded as an AddonFile, else the sub-view is skipped.
                            string FatherAddonName = AddonsFileName.Substring( 0, AddonsFileName.IndexOf( ".cshtml" ) - 2 ) + ".cshtml";
                            // The parent is looked up in the same add-on, so templates that share
                            // a view name each keep their own.
                            AddonFile addonFile = Model<AddonFile>.Get( databaseName, a => a.WidgetFile == FatherAddonName && a.Addon.AddonId == addon.AddonId )?.FirstOrDefault();
                            // The ordinal sort puts the parent earlier in this same run, so it is
                            // normally saved before its sub-views are reached.
                            if( addonFile == null )
                                continue;

                            string[] widgetContent = File.ReadAllLines( fileEntry );
                            string widgetName = addonFile.WidgetFile;

                            if( widgetContent.Length > 0 )
                                if( widgetContent[0].Contains( "@*" ) )
                                {
                                    // A first line like "@* Photo gallery *@" yields the display
                                    // name "Photo gallery". Without such a comment the sub-view
                                    // keeps the parent's file name.
                                    widgetName = widgetContent[0].Split( "@*" )[1];
                                    widgetName = widgetName.Split( "*@" )[0];
                                    widgetName = widgetName.Trim();
                                }

                            AddonSubFile addonSubFile = new AddonSubFile()
                            {
                                Template = template,
                                Widget = addonFile,
                                WidgetFile = AddonsFileName,
                                WidgetName = widgetName,
                                CountPerPage = 8
                            };

                            // A sub-view is treated as existing when its file name and parent
                            // widget id match.
                            if( Model<AddonSubFile>.GetCount( databaseName, asf => asf.WidgetFile == AddonsFileName && asf.Widget.WidgetId == addonFile.WidgetId ) == 0 )
                                addonSubFile.Save( databaseName );
                        }
                        else
                        {
                            string[] widgetContent = File.ReadAllLines( fileEntry );
                            // If the view has no leading Razor comment, the add-on folder name
                            // serves as its display name.
                            string widgetName = AddonName;

                            if( widgetContent.Length > 0 )
                                if( widgetContent[0].Contains( "@*" ) )
                                {
                                    widgetName = widgetContent[0].Split( "@*" )[1];
                                    widgetName = widgetName.Split( "*@" )[0];
                                    widgetName = widgetName.Trim();
                                }

                            AddonFile addonFile = new AddonFile()
                            {
                                Addon = addon,
                                WidgetFile = AddonsFileName,
                                ComponentName = componentName,
                                WidgetName = widgetName,
                                CountPerPage = 8
                            };
                            // A view is treated as already recorded when its file name and add-on
                            // id match, so the same file name can exist once per add-on.
                            if( Model<AddonFile>.GetCount( databaseName, af => af.WidgetFile == AddonsFileName && af.Addon.AddonId == addon.AddonId ) == 0 )
                                addonFile.Save( databaseName );
                        }
                    }
                }
            }
        }
    }
}
