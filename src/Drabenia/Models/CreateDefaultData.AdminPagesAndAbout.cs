/*
 * Seeds default rows into the named database through the Model<T> data layer, checking before each
 * insert so that repeated runs add nothing already present. CreateAdminPages walks the Razor views
 * of the Administrator area on disk and builds a page tree of up to three levels from each view
 * path: a top-level folder page, an optional sub-folder page, and a file page for the view itself.
 * Each parent is saved and then read back before its children are built, because a child stores
 * the parent's AdminPageId as its PageFatherId. CreateAbout inserts a single placeholder About
 * record with sample contact details and HTML text.
 */
using System;
using System.Linq;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization.Models;
using DrabeniaORM.Postgresql;

namespace Drabenia.Models
{
    public partial class CreateDefaultData
    {
        #region Admin

        /// <summary>
        /// Builds AdminPage rows from the view tree. Each name is looked up by PageName alone,
        /// across all parents, so a name already stored under any parent is reused and not inserted
        /// again.
        /// </summary>
        public static void CreateAdminPages(string databaseName)
        {
            // The root is taken from the process working directory, not the assembly location. If
            // the process starts elsewhere, GetFiles throws DirectoryNotFoundException.
            string pathController = Path.Combine(Environment.CurrentDirectory, "Areas", "Administrator", "Views");
            // The search is recursive, so views in nested folders are found too. Only the first
            // three path segments are used further down.
            var filePaths = System.IO.Directory.GetFiles(pathController, "*.cshtml", System.IO.SearchOption.AllDirectories);
            var HtmlIconsHave = new System.Collections.Generic.List<string> { "fe fe-home", "fe fe-slack", "fe fe-layers", "fe fe-package", "fe fe-zap", "fe fe-shopping-bag", "fe fe-folder", "fe fe-users", "fe fe-cpu", "fe fe-map-pin", "fe fe-bar-chart-2", "fe fe-wind" };
            foreach (var filePath in filePaths)
            {
                #region controller
                // Strips the views root plus its separator, so "Views/Home/Index.cshtml" becomes
                // "Home/Index.cshtml", which is split on the directory separator.
                var controllerPath = filePath.Replace(pathController + Path.DirectorySeparatorChar, string.Empty);
                // For "Users/Roles/Edit.cshtml" the split gives ["Users", "Roles", "Edit.cshtml"].
                // A view at any depth always has at least two segments once the root is stripped,
                // except files that sit directly in the root.
                var controllerPathCut = controllerPath.Split(Path.DirectorySeparatorChar);
                var ControllerName = controllerPathCut[0];
                // Files that sit directly in the root, such as "_ViewStart.cshtml", have a first
                // segment ending in ".cshtml" and are skipped. Any folder whose name contains
                // "Shared" is skipped as well, together with everything beneath it.
                if (!ControllerName.Contains("Shared") && !ControllerName.Contains(".cshtml"))
                {
                    // The top-level folder becomes a root page (PageFatherId 0). It is found or
                    // created once per folder, then reused for every view under that folder.
                    var AdminPageController = Model<AdminPage>.Get(databaseName, a => a.PageName == ControllerName).FirstOrDefault();
                    if (AdminPageController == null)
                    {
                        // The folder "Home" gets the title "Main"; every other folder keeps its
                        // own name as its title.
                        AdminPageController = new AdminPage()
                        {
                            PageName = ControllerName,
                            PageTitle = ControllerName == "Home" ? "Main" : ControllerName,
                            IsFile = false,
                            PageFatherId = 0
                        };
                        AdminPageController.Save(databaseName);
                        // Reads the row back after saving so that AdminPageController carries the
                        // AdminPageId assigned on insert. The children created below use that id
                        // as their PageFatherId.
                        AdminPageController = Model<AdminPage>.Get(databaseName, a => a.PageName == ControllerName).FirstOrDefault();
                    }

                    #region PageFile
                    // The second segment is either the view file itself, as in
                    // "Users/Index.cshtml", or a sub-folder name, as in "Users/Roles/Edit.cshtml".
                    var pageName = controllerPathCut[1];
                    if (pageName.Contains(".cshtml"))
                    {
                        // Keeps the text before ".cshtml", so "Default.cshtml" becomes "Default".
                        var PageNameFile = pageName.Substring(0, pageName.IndexOf(".cshtml"));
                        var AdminPageFile = Model<AdminPage>.Get(databaseName, a => a.PageName == PageNameFile).FirstOrDefault();
                        if (AdminPageFile == null)
                        {
                            // At this level, "Default" is titled "Dashboard" and gets the home
                            // icon, and "Templates" gets the shopping-bag icon. Every other file
                            // gets "fe fe-slack". Pages at the other two levels are created
                            // without an Icon.
                            AdminPageFile = new AdminPage()
                            {
                                PageName = PageNameFile,
                                PageTitle = PageNameFile == "Default" ? "Dashboard" : PageNameFile,
                                PageFatherId = AdminPageController.AdminPageId,
                                IsFile = true,
                                Icon = PageNameFile == "Default" ? "fe fe-home" : PageNameFile == "Templates" ? "fe fe-shopping-bag" : "fe fe-slack"
                            };
                            AdminPageFile.Save(databaseName);
                            AdminPageFile = Model<AdminPage>.Get(databaseName, a => a.PageName == PageNameFile).FirstOrDefault();
                        }
                    }
                    #endregion
                    else
                    {
                        #region Page
                        // A sub-folder becomes a non-file page under the top-level folder, for
                        // example "Roles" under "Users".
                        var adminPage = Model<AdminPage>.Get(databaseName, a => a.PageName == pageName).FirstOrDefault();
                        if (adminPage == null)
                        {
                            adminPage = new AdminPage()
                            {
                                PageName = pageName,
                                PageTitle = pageName,
                                IsFile = false,
                                PageFatherId = AdminPageController.AdminPageId
                            };
                            adminPage.Save(databaseName);
                            // Read back for the same reason as the top-level folder: its
                            // AdminPageId becomes the PageFatherId of the file page created next.
                            adminPage = Model<AdminPage>.Get(databaseName, a => a.PageName == pageName).FirstOrDefault();
                        }
                        #endregion
                        #region File Page
                        // Only the third segment is checked. In a deeper path such as
                        // "A/B/C/View.cshtml", segment [2] is the folder "C", so no file page is
                        // created for that view.
                        var pageFileName = controllerPathCut[2];
                        if (pageFileName.Contains(".cshtml"))
                        {
                            // Strips the extension in the same way as the second-level case, so
                            // "Edit.cshtml" becomes "Edit".
                            string PageNameFile = pageFileName.Substring(0, pageFileName.IndexOf(".cshtml"));
                            var AdminPageFile = Model<AdminPage>.Get(databaseName, a => a.PageName == PageNameFile).FirstOrDefault();
                            if (AdminPageFile == null)
                            {
                                // A third-level file page gets no special title or icon, only its
                                // name and its parent sub-folder.
                                AdminPageFile = new AdminPage()
                                {
                                    PageName = PageNameFile,
                                    PageTitle = PageNameFile,
                                    IsFile = true,
                                    PageFatherId = adminPage.AdminPageId
                                };
                                // This row is not read back, because nothing below this point
                                // refers to its id.
                                AdminPageFile.Save(databaseName);
                            }
                        }
                        #endregion
                    }

                }
                #endregion
            }
        }

        #endregion

        #region Drabenia

        /// <summary>
        /// Inserts one default About record so that the site has contact details and body text
        /// before anyone edits them.
        /// </summary>
        public static void CreateAbout(string databaseName)
        {
            // The contact fields and the HTML body are placeholder content. TextAbout is a
            // verbatim string, so the doubled quotes become single quotes and the tabs and line
            // breaks are kept in the stored HTML.
            var about = new Aboutus()
            {
                AboutTitle = "About Title",
                Email1 = "contact@company.example",
                Email2 = "info@company.example",
                Phone1 = "+ (123) 1800-567-8990",
                Phone2 = "+ (124) 1523-567-9874",
                Address1 = "London",
                Address2 = "123, Western Road, Melbourne Australia",
                Text1 = "Live Chat",
                Text2 = "live chat all the time with our company 24/7",
                TextAbout = @"			<h3 class=""mt-0"">Welcome To Linka Terms Conditions</h3>
			<ul>
				<li>
					<p><strong>01.</strong> Lorem ipsum dolor sit amet consectetur adipisicing elit. Ab, tempora laboriosam porro fugit debitis, dolorem natus assumenda facilis in ut reiciendis laborum sapiente minima libero quas praesentium ex rerum eos. Lorem ipsum dolor sit amet consectetur adipisicing elit. Voluptates nulla porro commodi illum necessitatibus, dicta officiis dolore iusto quaerat officia alias blanditiis, in ea non eveniet? Ipsam neque harum in. quas praesentium ex rerum eos</p>
				</li>
				<li>
					<p><strong>02.</strong> Lorem ipsum dolor sit amet consectetur adipisicing elit. Ab, tempora laboriosam porro fugit debitis, dolorem natus assumenda facilis in ut reiciendis laborum sapiente minima libero quas praesentium ex rerum eos. Lorem ipsum, dolor sit amet consectetur adipisicing elit. Fugit necessitatibus similique quia nostrum ullam repellendus ea, eum ipsum voluptate odit harum reprehenderit, nesciunt eius animi totam aliquam dicta officia minima!</p>
				</li>
				<li>
					<p><strong>03.</strong> Lorem ipsum dolor sit amet consectetur adipisicing elit. Ab, tempora laboriosam porro fugit debitis, dolorem natus assumenda facilis in ut reiciendis laborum sapiente minima libero quas praesentium ex rerum eos. Lorem ipsum dolor sit amet consectetur adipisicing elit. Rerum magnam cum a doloremque? Eveniet, eum consequatur? Provident accusantium, libero molestiae consequuntur quisquam laboriosam dolor voluptas? Eveniet!</p>
				</li>
				<li>
					<p><strong>04.</strong> Lorem ipsum dolor sit amet consectetur adipisicing elit. Ab, tempora laboriosam porro fugit debitis, dolorem natus assumenda facilis in ut reiciendis laborum sapiente minima libero quas praesentium ex rerum eos. Lorem ipsum dolor sit, amet consectetur adipisicing elit. Voluptatem atque sapiente debitis distinctio mollitia deleniti beatae nostrum reprehenderit aperiam nobis recusandae voluptas harum, totam necessitatibus quia adipisci.</p>
				</li>
				<li>
					<p><strong>05.</strong> Lorem ipsum dolor sit amet consectetur adipisicing elit. Ab, tempora laboriosam porro fugit debitis, dolorem natus assumenda facilis in ut reiciendis laborum sapiente minima libero quas praesentium ex rerum eos. Lorem ipsum dolor sit amet consectetur adipisicing elit. Excepturi voluptatibus voluptatem porro aliquid illo optio necessitatibus, rem in aspernatur natus voluptate dolorum nihil repellat quia assumenda impedit eligendi, doloremque?</p>
				</li>
			</ul>
			<h3>Welcome To Help Linka Conditions</h3>
			<p>Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book. It has survived not only five centuries, but also the leap into electronic typesetting, remaining essentially unchanged. It was popularised in the 1960s with the release of Letraset sheets containing Lorem Ipsum passages, and more recently with desktop publishing software like Aldus PageMaker including versions of Lorem Ipsum.</p>
			<p>Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book. It has survived not only five centuries, but also the leap into electronic typesetting, remaining essentially unchanged. It was popularised in the 1960s with the release of Letraset sheets containing Lorem Ipsum passages, and more recently with desktop publishing software like Aldus PageMaker including versions of Lorem Ipsum. Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book.</p>
			<h3>Welcome To Services Linka Conditions</h3>
			<p>Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book. It has survived not only five centuries, but also the leap into electronic typesetting, remaining essentially unchanged. It was popularised in the 1960s with the release of Letraset sheets containing Lorem Ipsum passages, and more recently with desktop publishing software like Aldus PageMaker including versions of Lorem Ipsum.</p>
			<p>Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book. It has survived not only five centuries, but also the leap into electronic typesetting, remaining essentially unchanged. It was popularised in the 1960s with the release of Letraset sheets containing Lorem Ipsum passages, and more recently with desktop publishing software like Aldus PageMaker including versions of Lorem Ipsum. Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum has been the industry's standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type specimen book.</p>",
            };
            // Presence is tested by the literal title "About Title". After that title is edited,
            // the check finds no match, and running the method again inserts a second record.
            if (Model<Aboutus>.GetCount(databaseName, a => a.AboutTitle == "About Title") == 0)
            {
                // Because the object is built before the check, it is simply discarded when a
                // matching record already exists.
                about.Save(databaseName);
            }
        }

        #endregion
    }
}
