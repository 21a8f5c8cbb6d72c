/*
 * Serves the administrator area's content screens and AJAX endpoints for pages, page widget
 * layouts, sections, section logos, translation files and template settings. Every action first
 * resolves the logged-in user from the HTTP context and the tenant database from the request host
 * name. It then checks the user's permission codes for the matching admin page, and super admins
 * always pass that check. List actions fill an AdminViewModel and render a view. Mutating actions
 * return an HTML message card, or JSON for the logo upload, and most successful writes add a
 * UserLog row tied to the current session. Page saves, widget layouts and section trees are kept
 * consistent across several ORM calls made in a fixed order.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Market;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using DrabeniaGlobalization.Models;
using DrabeniaORM;
using Drabenia.Messages;
using Drabenia.Models;
using Drabenia.Areas.Administrator.Models;
using DrabeniaORM.Postgresql;
using System.Linq.Expressions;
using Drabenia.Areas.Administrator.HtmlModels;

namespace Drabenia.Areas.Administrator.Controllers
{
    /// <summary>
    /// Holds no per-request state beyond the injected environment. Each action resolves its own
    /// user, database and permissions, so the actions do not depend on being called in any
    /// particular order.
    /// </summary>
    public class ManageController : Controller
    {
        private readonly IWebHostEnvironment _env;

        /// <summary>
        /// Receives the hosting environment through ASP.NET Core dependency injection.
        /// </summary>
        public ManageController(IWebHostEnvironment env)
        {
            _env = env;
        }

        /// <summary>
        /// Renders one page of the child pages of PageId, where 0 lists top-level pages.
        /// SectionName picks the section and SearchText filters titles. CurrentPageNo is
        /// zero-based, and CountPerPage falls back to 10 when it is 0. IsDetail switches between
        /// normal and detail pages. The view also receives all sections, languages and layouts, the
        /// parent page, and an HTML breadcrumb trail that the client passes back on each
        /// drill-down.
        /// </summary>
        public IActionResult Pages(string SectionName, int PageId, string Breadcrumb, int CurrentPageNo, int CountPerPage, string SearchText, string IsDetail)
        {
            var message = "";

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            // A null profile means there is no logged-in user, so the browser is redirected to the
            // login page instead of getting an error card.
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            // Every query below is scoped by this name, which is derived from the host name. Each
            // host therefore sees only its own pages, sections and permissions.
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            // Admin pages the user may open, used to build the administrator navigation.
            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            // Any permission code at all on the "Pages" admin page is enough to view the list. An
            // empty list sends everyone except super admins back to login.
            if (userPermissions.Count == 0)
            {
                if (!user.IsSuperAdmin)
                {
                    return RedirectToAction("Login", "Home");
                }
            }

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                AdminPagePermissions = userPermissions,
                DomainName = databaseName
            };

            var SelectedSection = "";

            #region ModelFilter
            // An existing section named SectionName is selected. An unknown or missing name falls
            // back to the section of the page flagged IsDefault. If there is no default page
            // either, SelectedSection stays empty, and the section filter below is then skipped
            // entirely.
            if (!string.IsNullOrEmpty(SectionName))
            {
                var section = Model<Section>.Get(databaseName, (s => s.SectionName == SectionName)).FirstOrDefault();
                if (section != null)
                {
                    SelectedSection = section.SectionName;
                }
                else
                {
                    var page = Model<Page>.Get(databaseName, (p => p.IsDefault)).FirstOrDefault();
                    if (page != null)
                    {
                        SelectedSection = page.PageSection;
                    }
                }
            }
            else
            {
                var page = Model<Page>.Get(databaseName, (p => p.IsDefault)).FirstOrDefault();
                if (page != null)
                {
                    SelectedSection = page.PageSection;
                }
            }

            // Paging example: CountPerPage 0 and CurrentPageNo 2 give top 10 and skip 20, so items
            // 21 to 30 of the sorted, filtered list are shown.
            var top = CountPerPage == 0 ? 10 : CountPerPage;
            var skip = CurrentPageNo * top;

            model.MoreMessage = "Continue";

            bool IsDetailPage;
            // Only the exact string "ShowDetail" selects detail pages. Any other non-empty value
            // behaves like an empty one and selects normal pages.
            if (string.IsNullOrEmpty(IsDetail))
            {
                IsDetailPage = false;
            }
            else
            {
                IsDetailPage = IsDetail == "ShowDetail";
            }

            // Children of PageId with the chosen detail flag are loaded first. Section and title
            // filters are then applied in memory, so pageList.Count below is the filtered total.
            var pageList = Model<Page>.Get(databaseName, (p => p.PageFatherId == PageId && p.IsDetailPage == IsDetailPage));
            var filteredPages = new List<Page>();
            // Without SearchText only the section filter applies. With SearchText, titles must
            // contain it, ignoring case under ordinal comparison, and the section filter is added
            // only when a section is selected.
            if (string.IsNullOrEmpty(SearchText))
            {
                if (!string.IsNullOrEmpty(SelectedSection))
                {
                    pageList = pageList.Where(p => p.PageSection == SelectedSection).ToList();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(SelectedSection))
                {
                    pageList = pageList.Where(p => p.PageSection == SelectedSection && p.PageTitle.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                }
                else
                {
                    pageList = pageList.Where(p => p.PageTitle.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                }
            }

            // Highest OrderBy comes first. This matches PageSort, which gives the first id in its
            // list the largest OrderBy, and PageSave, which gives a new page an OrderBy equal to
            // its new id.
            filteredPages = pageList.OrderByDescending(p => p.OrderBy).Skip(skip).Take(top).ToList();

            model.ModelList.AddRange(filteredPages);

            // Switches the load-more state once this page reaches the end of the filtered list.
            // With top 10, CurrentPageNo 1 and 18 matches, (1 + 1) * 10 = 20 >= 18, so the result
            // is "Finished".
            if (((CurrentPageNo + 1) * top) >= pageList.Count)
            {
                model.MoreMessage = "Finished";
            }
            #endregion

            var sections = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.Get(databaseName);
            var languages = Model<Language>.Get(databaseName);
            // parentPage is null for PageId 0 or an unknown id. The breadcrumb code below then
            // passes null to HtmlEncode through the null-conditional call.
            var parentPage = Model<Page>.Get(databaseName, (p => p.Id == PageId)).FirstOrDefault();

            model.FilterView = new FilterViewModel
            {
                Sections = sections, Selected = SelectedSection, PageId = PageId, Page = parentPage, Languages = languages
            };

            // Page layouts travel in FilterView.ModelList so the page form can offer them.
            var layouts = Model<PageLayout>.Get(databaseName);
            model.FilterView.ModelList.AddRange(layouts);

            // At the top level the trail is reset. Deeper levels rebuild it from the trail the
            // client sent, with the current parent appended as the active item.
            if (PageId == 0)
            {
                model.FilterView.Breadcrumb = "";
            }
            else
            {
                if (!string.IsNullOrEmpty(Breadcrumb))
                {
                    // Removing "active" turns the previously active item's class "breadcrumb-item
                    // active" into "breadcrumb-item " with a trailing space. That is why the
                    // pattern below expects a space after breadcrumb-item.
                    Breadcrumb = Breadcrumb.Replace("active", "");
                    // The trail is kept as markup only if it consists solely of breadcrumb list
                    // items, each linking to /Administrator/Manage/Pages?PageId= plus digits, with
                    // link text free of angle brackets. An empty trail also matches. Anything else
                    // is HTML-encoded and then displays as literal text.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(Breadcrumb, "^(<li class='breadcrumb-item '><a href='/Administrator/Manage/Pages\\?PageId=\\d+'>[^<>]*</a></li>)*$"))
                    {
                        Breadcrumb = System.Net.WebUtility.HtmlEncode(Breadcrumb);
                    }
                }
                // Appends the parent page as the active item. Its ToString() text is HTML-encoded,
                // while the page id is an int and is inserted as is.
                model.FilterView.Breadcrumb = string.Format("{0}<li class='breadcrumb-item active'><a href='/Administrator/Manage/Pages?PageId={1}'>{2}</a></li>",
                                                Breadcrumb, PageId, System.Net.WebUtility.HtmlEncode(parentPage?.ToString()));
            }

            return View(model);
        }

        /// <summary>
        /// Creates a page when Id is 0 and updates one otherwise, then returns an HTML message
        /// card. The chosen Layout must exist as a PageLayout of the chosen Template. The pair of
        /// PageSection and PageName must be unique across all pages. When an update changes the
        /// template, each widget placement on the page is re-checked against the new template and
        /// activated or deactivated.
        /// </summary>
        public IActionResult PageSave(IFormCollection form)
        {
            var SessionId = "";
            var message = "";
            // Here the ref argument receives the session code. It is later matched against
            // Session.SessionCode to attach UserLog rows to the current session.
            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);

            var host = HttpContext.Request.Host;
            var databaseName = HostContext.getDatabaseFromHost(host.Host);

            if (user == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }

            // The translation file for this database and the user's language is turned into a
            // dictionary over the system message list. Every user-facing text below is passed
            // through Translation.Translate with it.
            Dictionary<string, string> messageList = DrabeniaGlobalization.Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            var editPermission = userPermissions.Where(p => p.PermissonCode == Permissions.edit.ToString()).FirstOrDefault();
            var addPermission = userPermissions.Where(p => p.PermissonCode == Permissions.add.ToString()).FirstOrDefault();
            // The first gate lets in users holding either edit or add. The specific permission is
            // checked again inside the create or update branch.
            if (editPermission == null && addPermission == null && !user.IsSuperAdmin)
            {
                message += MessageCard.ErrorMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Attention"), 
                        DrabeniaGlobalization.Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(message, "text/html");
            }

            // Route values give the controller and action names that are stored in the UserLog
            // rows.
            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();

            // Convert.ToInt32 and Convert.ToBoolean turn a missing field into 0 or false. Text
            // that is not a number, or not "true" or "false", throws a FormatException.
            var id = Convert.ToInt32(form["Id"]);
            string pageTitle = form["PageTitle"];
            var pageLanguage = form["PageLanguage"];
            string PageSection = form["PageSection"];
            string PageName = form["PageName"];
            var pageText = form["PageText"];
            var orderBy = Convert.ToInt32(form["OrderBy"]);
            var pageEnable = Convert.ToBoolean(form["PageEnable"]);
            int PageFatherId = Convert.ToInt32(form["PageFatherId"]);
            bool isMenu = Convert.ToBoolean(form["IsMenu"]);
            var PageRedirect = form["PageRedirect"];

            int TemplateId = Convert.ToInt32(form["Template"]);
            string Layout = form["Layout"];
            var bodyLayout = Convert.ToInt32(form["BodyLayout"]);
            // The layout file must belong to the selected template. If it does not, nothing is
            // written and only the error card is returned.
            var layoutModel = Model<PageLayout>.Get(databaseName, (p => p.Template.TemplateId == TemplateId && p.LayoutFile == Layout)).FirstOrDefault();

            if (layoutModel == null)
            {
                message = MessageCard.ErrorMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Fail"),
                              DrabeniaGlobalization.Translation.Translate(messageList, "This Template doesn't contain the selected Layout"));
                return Content(message, "text/html");
            }

            if (id == 0)
            {
                if (addPermission == null && !user.IsSuperAdmin)
                {
                    return Content("Error");
                }

                // Uniqueness rule: no other page may already have this section and name pair. A
                // non-zero count rejects the new page with an error card.
                var samePageCount = Model<Page>.GetCount(databaseName, (p => p.PageSection == PageSection && p.PageName == PageName));
                if (samePageCount == 0)
                {
                    var page = new Page
                    {
                        PageTitle = pageTitle,
                        PageLanguage = pageLanguage,
                        PageSection = PageSection,
                        PageName = PageName,
                        PageText = pageText,
                        PageEnable = pageEnable,
                        PageFatherId = PageFatherId,
                        IsMenu = isMenu,
                        PageRedirect = PageRedirect,
                        Template = Model<Template>.GetbyId(databaseName, TemplateId),
                        BodyLayout = bodyLayout,
                        Layout = Layout,
                        IsDefault = false,
                        IsDetailPage = false,
                        PageType = ""
                };
                    // The first Save inserts the page and returns its new id. The page then takes
                    // that id and an OrderBy equal to it and is saved again. Newer pages therefore
                    // sort above older ones in the descending list of Pages. New pages always
                    // start enabled or disabled as posted, never default, and never as detail
                    // pages.
                    id = page.Save(databaseName);
                    page.Id = id;
                    page.OrderBy = id;
                    page.Save(databaseName);
                    message += MessageCard.SuccessfullyMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Success"),
                                    DrabeniaGlobalization.Translation.Translate(messageList, "Successfully Added"));

                    // Records the addition, with the new page id as the parameter.
                    var log = new UserLog();
                    log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                    log.Title = LogType.Add.ToString();
                    log.ControllerName = controller;
                    log.ActionName = action;
                    log.Message = "Action Completed: Added";
                    log.Parameters = id.ToString();
                    log.Save(databaseName);
                }
                else
                {
                    message += MessageCard.ErrorMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Error"),
                                    string.Format(DrabeniaGlobalization.Translation.Translate(messageList, "Section {0} has already had same page."), PageSection));
                }
            }
            else
            {
                // Updates need the edit permission specifically, even though add alone passed the
                // first gate.
                if (editPermission == null && !user.IsSuperAdmin)
                {
                    return Content(DrabeniaGlobalization.Translation.Translate(messageList, "Error"));
                }

                var editPage = Model<Page>.GetbyId(databaseName, id);
                // These fields are set on the loaded object unconditionally. They reach the
                // database only if save becomes true below, so a rejected section or name change
                // discards them as well.
                editPage.PageTitle = pageTitle;
                editPage.PageLanguage = pageLanguage;
                editPage.PageText = pageText;
                editPage.OrderBy = orderBy;
                editPage.PageEnable = pageEnable;
                editPage.PageFatherId = PageFatherId;
                editPage.IsMenu = isMenu;
                editPage.PageRedirect = PageRedirect;
                editPage.BodyLayout = bodyLayout;
                editPage.Layout = Layout;

                var save = false;
                var templateChange = false;
                // Compares the stored template with the posted one. A change swaps in the new
                // template and triggers the widget re-check after saving.
                if (editPage.Template.TemplateId != TemplateId)
                {
                    templateChange = true;
                    editPage.Template = Model<Template>.GetbyId(databaseName, TemplateId);
                }

                // Three cases. The same section and name are saved directly. A new name in the
                // same section, or any move to another section, must not collide with an existing
                // pair. For example, moving a page named "about" from section A to section B fails
                // if B already has an "about".
                if(editPage.PageSection == PageSection)
                {
                    if (editPage.PageName == PageName)
                    {
                        save = true;
                    }
                    else
                    {
                        if (Model<Page>.GetCount(databaseName, (p => p.PageSection == PageSection && p.PageName == PageName)) == 0)
                        {
                            editPage.PageName = PageName;
                            save = true;
                        }
                        else
                        {
                            message += MessageCard.ErrorMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Error"),
                                    string.Format(DrabeniaGlobalization.Translation.Translate(messageList, "Section {0} has already had same page."), PageSection));
                        }
                    }
                }
                else
                {
                    if (Model<Page>.GetCount(databaseName, (p => p.PageSection == PageSection && p.PageName == PageName)) == 0)
                    {
                        editPage.PageName = PageName;
                        editPage.PageSection = PageSection;
                        save = true;
                    }
                    else
                    {
                        message += MessageCard.ErrorMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Error"),
                                    string.Format(DrabeniaGlobalization.Translation.Translate(messageList, "Section {0} has already had same page."), PageSection));
                    }
                }

                if (save)
                {
                    // OrderBy is taken from the form on update, unlike creation, where it is
                    // derived from the new id.
                    editPage.Save(databaseName);

                    message += MessageCard.SuccessfullyMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Success"),
                                    DrabeniaGlobalization.Translation.Translate(messageList, "Successfully Updated"));

                    if (templateChange)
                    {
                        // Each placement of this page is re-checked after a template change.
                        // Placements without an equivalent in the new template are kept but
                        // deactivated, not deleted.
                        var pageAddon = Model<AddonPage>.Get(databaseName, (a => a.Page.Id == editPage.Id));
                        foreach (var x in pageAddon)
                        {
                            // A placement with a sub-widget is matched through its sub-widget.
                            // Otherwise it is matched through its widget file.
                            if(x.AddonSubFile != null)
                            {
                                //widget
                                var widget = Model<AddonSubFile>.GetbyId(databaseName, x.AddonSubFile.SubWidgetId);
                                // Follows the sub-widget to its widget and then to the owning
                                // addon, whose AddonName is what the new template must also
                                // provide.
                                var addonFile = Model<AddonFile>.GetbyId(databaseName, widget.Widget.WidgetId);
                                var addon = Model<Addon>.GetbyId(databaseName, addonFile.Addon.AddonId);
                                // Looks for an addon with the same name inside the new template.
                                // If there is none, the placement is deactivated.
                                var selectedTemplateAddon = Model<Addon>.Get(databaseName, (a => a.Template.TemplateId == editPage.Template.TemplateId && a.AddonName == addon.AddonName)).FirstOrDefault();
                                if (selectedTemplateAddon != null)
                                {
                                    //check widget
                                    var activeAddonFile = Model<AddonSubFile>.Get(databaseName, (a => a.Template.TemplateId == editPage.Template.TemplateId && a.WidgetFile == widget.WidgetFile));
                                    var isActive = false;
                                    // isActive becomes true if any sub-widget file of the new
                                    // template with the same WidgetFile belongs to an addon of the
                                    // same name. A later candidate never resets it to false.
                                    foreach(var aaf in activeAddonFile)
                                    {
                                        var activeAF = Model<AddonFile>.GetbyId(databaseName, aaf.Widget.WidgetId);
                                        var activeAddon = Model<Addon>.GetbyId(databaseName, activeAF.Addon.AddonId);
                                        if(activeAddon.AddonName == addon.AddonName)
                                        {
                                            isActive = true;
                                        }
                                    }
                                    if (isActive)
                                    {
                                        x.IsActive = true;

                                    }
                                    else
                                    {
                                        x.IsActive = false;
                                    }
                                }
                                else
                                {
                                    x.IsActive = false;
                                }
                            }
                            else
                            {
                                // addon
                                var addonFile = Model<AddonFile>.GetbyId(databaseName, x.AddonFile.WidgetId);
                                // For a plain widget placement, the addon is reached from the
                                // widget file.
                                var addon = Model<Addon>.GetbyId(databaseName, addonFile.Addon.AddonId);
                                //take selected addon of selected template 
                                var selectedTemplateAddon = Model<Addon>.Get(databaseName, (a => a.Template.TemplateId == editPage.Template.TemplateId && a.AddonName == addon.AddonName)).FirstOrDefault();
                                // Active only if the new template's addon of the same name
                                // contains a widget file with the same WidgetFile.
                                if (selectedTemplateAddon != null)
                                {
                                    //check widget
                                    var activeAddonFile = Model<AddonFile>.Get(databaseName, (a => a.Addon.AddonId == selectedTemplateAddon.AddonId && a.WidgetFile == addonFile.WidgetFile)).FirstOrDefault();
                                    if (activeAddonFile != null)
                                    {
                                        x.IsActive = true;

                                    }
                                    else
                                    {
                                        x.IsActive = false;
                                    }
                                }
                                else
                                {
                                    x.IsActive = false;
                                }
                            }
                            // Every placement is saved, whether or not its flag changed.
                            x.Save(databaseName);
                        }
                    }

                    // Records the edit with the page id as the parameter. Unlike the add log, no
                    // Message is set.
                    var log = new UserLog();
                    log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                    log.Title = LogType.Edit.ToString();
                    log.ControllerName = controller;
                    log.ActionName = action;
                    log.Parameters = id.ToString();
                    log.Save(databaseName);
                }

                
            }

            return Content(message, "text/html");
        }

        /// <summary>
        /// Stores a new sibling order from a comma-separated IdList, given top to bottom. OrderBy
        /// starts at the number of non-detail siblings under PageId in SectionName and goes down by
        /// one per id. With 3 siblings and IdList "7,4,9", page 7 gets 3, page 4 gets 2 and page 9
        /// gets 1, which the descending sort in Pages shows in that order.
        /// </summary>
        public IActionResult PageSort(IFormCollection form)
        {
            var message = "";
            var html = "";
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                html += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            // Reordering requires the "sort" permission on the "Pages" admin page.
            var sortPermission = userPermissions.Where(p => p.PermissonCode == Permissions.sort.ToString()).FirstOrDefault();

            if (sortPermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }

            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();


            string idList = form["IdList"];
            string sectionName = form["SectionName"];
            var pageId = Convert.ToInt32(form["PageId"]);

            var index = Model<Page>.GetCount(databaseName, (p => p.PageFatherId == pageId && p.PageSection == sectionName && p.IsDetailPage == false));

            // Empty entries, for example from a trailing comma, are dropped. Any non-numeric entry
            // makes Convert.ToInt32 throw partway through, after earlier ids have already been
            // saved.
            var idArray = idList.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            foreach(var item in idArray)
            {
                var id = Convert.ToInt32(item);
                var obj = Model<Page>.GetbyId(databaseName, id);
                obj.OrderBy = index;
                obj.Save(databaseName);
                index--;
            }
            html += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), "Successfully Updated");
            return Content(html, "text/html");
        }

        /// <summary>
        /// Flips a page's PageEnable flag, so two calls restore the original state. The "enable"
        /// permission is required, and an unknown id yields a not-found card.
        /// </summary>
        public IActionResult PageEnable(int PageId)
        {
            var message = "";
            var html = "";
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                html += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            var enablePermission = userPermissions.Where(p => p.PermissonCode == Permissions.enable.ToString()).FirstOrDefault();

            if (enablePermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), 
                                   Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }

            var page = Model<Page>.GetbyId(databaseName, PageId);

            if (page != null)
            {
                page.PageEnable = !page.PageEnable;
                page.Save(databaseName);

                html += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));

            }
            else
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "The Page is not exist"));
            }
            return Content(html, "text/html");
        }

        /// <summary>
        /// Makes PageId the default page, which Pages falls back to for choosing a section. Like
        /// PageEnable, it needs the "enable" permission. It returns a success card, or a not-found
        /// card for an unknown id.
        /// </summary>
        public IActionResult PageDefault(int PageId)
        {
            var message = "";
            var html = "";
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                html += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            var enablePermission = userPermissions.Where(p => p.PermissonCode == Permissions.enable.ToString()).FirstOrDefault();

            if (enablePermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }

            var page = Model<Page>.GetbyId(databaseName, PageId);

            if (page != null)
            {
                // Only the first page found with IsDefault is cleared. If PageId already was the
                // default, it is cleared here and set again just below.
                var oldDefaultPage = Model<Page>.Get(databaseName, (p => p.IsDefault == true)).FirstOrDefault();
                if (oldDefaultPage != null)
                {
                    oldDefaultPage.IsDefault = false;
                    oldDefaultPage.Save(databaseName);
                    // Puts a hidden div with id default-page-id in front of the message card,
                    // carrying the previous default page's id in data-id. It is emitted only when
                    // such a page existed.
                    html = string.Format("<div style='display:none;' id='default-page-id' data-id='{0}'></div>", oldDefaultPage.Id);
                }

                page.IsDefault = true;
                page.Save(databaseName);

                html += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));

            }
            else
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "The Page is not exist"));
            }
            return Content(html, "text/html");
        }

        /// <summary>
        /// Deletes a page after first deleting its widget placements, so no AddonPage row is left
        /// referring to it. Pages whose PageFatherId is this page are not changed. The "delete"
        /// permission is required.
        /// </summary>
        public IActionResult PageDelete(int PageId)
        {
            var message = "";
            var html = "";
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                html += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            var deletePermission = userPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault();

            if (deletePermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }

            var page = Model<Page>.GetbyId(databaseName, PageId);

            if (page != null)
            {
                var pageAddon = Model<AddonPage>.Get(databaseName, (ap => ap.Page.Id == PageId));
                foreach (var x in pageAddon)
                {
                    x.Delete(databaseName);
                }
                page.Delete(databaseName);

                html = MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Deleted"));

            }
            else
            {
                html = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "The Page is not exist"));
            }
            return Content(html, "text/html");
        }

        /// <summary>
        /// Builds the widget editor for the page in the posted PageId. It gathers every widget
        /// joined to its addon, the active addons of the page's template, that template's
        /// sub-widgets, and the page's current placements.
        /// </summary>
        public IActionResult PageComponents(IFormCollection form)
        {
            var message = "";
            var html = "";

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            if (user == null)
            {
                html = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(html, "text/html");
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                  .GetTranslationDictionary(SystemMessages.GetMessageList());

            var model = new AddonViewModel();
            var editPage = new Page();

            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();
            var Id = Convert.ToInt32(form["PageId"]);
            editPage = Model<Page>.GetbyId(databaseName, Id);
            //all widget
            var widgets = Extensions.ToModelList<AddonFile>(Model<AddonFile>.Join<Addon>((af => af.Addon.AddonId), (a => a.AddonId)), databaseName);
            var Addons = Model<Addon>.Get(databaseName, (a => a.Template.TemplateId == editPage.Template.TemplateId && a.IsActive == true));
            var subWidgets = Extensions.ToModelList<AddonSubFile>(Extensions.Where<AddonSubFile>(Model<AddonSubFile>.Join<AddonFile>((asf => asf.Widget.WidgetId), (af =>af.WidgetId)), (sf => sf.Template.TemplateId == editPage.Template.TemplateId)), databaseName);
            var pageWidgets = new List<AddonFile>();

            // The query is composed inside out: join placements to widget files, keep those of
            // this page, order them by OrderBy, then materialize.
            var AddonPages = Extensions.ToModelList<AddonPage>(Extensions.OrderBy<AddonPage>(Extensions.Where<AddonPage>(Model<AddonPage>.Join<AddonFile>((ap =>ap.AddonFile.WidgetId), (af => af.WidgetId)), (ap => ap.Page.Id == Id)), (ap => ap.OrderBy)), databaseName);

            model.Addons = Addons;
            model.AddonFiles = widgets;
            model.AddonSubFiles = subWidgets;
            model.PageWidgets = AddonPages;
            model.PageId = Id;

            // The view is chosen by the page's BodyLayout number, so BodyLayout 3 renders
            // _layout3.cshtml in the shared layouts folder.
            return View(string.Format("/Areas/Administrator/Views/Shared/layouts/_layout{0}.cshtml", editPage.BodyLayout), model);

        }

        /// <summary>
        /// Saves a page's widget layout posted as five comma-separated zone lists. Each entry has
        /// the form "AddonPageId;WidgetId;SubWidgetId", with AddonPageId 0 for a new placement and
        /// SubWidgetId 0 for none. For example, HeaderWidgetID "12;5;0,0;8;3" keeps placement 12
        /// with widget 5 and adds a placement of widget 8 with sub-widget 3. Requires the "edit"
        /// permission on "Pages".
        /// </summary>
        public IActionResult PageComponentSave(IFormCollection form)
        {
            var SessionId = "";
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);

            var host = HttpContext.Request.Host;
            var databaseName = HostContext.getDatabaseFromHost(host.Host);

            if (user == null)
            {
                message += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(message, "text/html");
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            var editPermission = userPermissions.Where(p => p.PermissonCode == Permissions.edit.ToString()).FirstOrDefault();
            if (editPermission == null && !user.IsSuperAdmin)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(message, "text/html");
            }

            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();

            var Id = Convert.ToInt32(form["PageId"]);
            string headerWidgets = form["HeaderWidgetID"];
            string leftWidgets = form["LeftWidgetID"];
            string contentWidgets = form["ContentWidgetID"];
            string rightWidgets = form["RightWidgetID"];
            string footerWidgets = form["FooterWidgetID"];

            var editPage = Model<Page>.GetbyId(databaseName, Id);

            // The placements are read before any save. Rows inserted below therefore never appear
            // in this snapshot and cannot be deleted by the loop that follows.
            var oldPageAddon = Model<AddonPage>.Get(databaseName, (a => a.Page.Id == Id));


            // Each of the five form fields must be present, even if empty, because Split is called
            // on the value directly.
            var headerList = headerWidgets.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            var leftList = leftWidgets.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            var contentList = contentWidgets.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            var rightList = rightWidgets.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            var footerList = footerWidgets.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

            var newWidgetList = new List<string>();
            // Only the first segment of each entry, the existing AddonPageId, is collected. It
            // decides which stored placements survive.
            newWidgetList.AddRange(headerList.Select(s => s.Split(';', StringSplitOptions.None)[0]).ToList());
            newWidgetList.AddRange(leftList.Select(s => s.Split(';', StringSplitOptions.None)[0]).ToList());
            newWidgetList.AddRange(contentList.Select(s => s.Split(';', StringSplitOptions.None)[0]).ToList());
            newWidgetList.AddRange(rightList.Select(s => s.Split(';', StringSplitOptions.None)[0]).ToList());
            newWidgetList.AddRange(footerList.Select(s => s.Split(';', StringSplitOptions.None)[0]).ToList());

            // A stored placement whose id appears in no zone was removed in the editor and is
            // deleted. Moving a placement to another zone keeps its id, so it is updated instead.
            foreach (var pa in oldPageAddon)
            {
                if (!newWidgetList.Contains(pa.AddonPageId.ToString()))
                {
                    pa.Delete(databaseName);
                }
            }

            // Each zone is saved with its AddonLocation name. Positions restart at 0 in every
            // zone.
            WidgetSave(databaseName, editPage, headerList, AddonLocation.Header.ToString());
            WidgetSave(databaseName, editPage, leftList, AddonLocation.Left.ToString());
            WidgetSave(databaseName, editPage, contentList, AddonLocation.Content.ToString());
            WidgetSave(databaseName, editPage, rightList, AddonLocation.Right.ToString());
            WidgetSave(databaseName, editPage, footerList, AddonLocation.Footer.ToString());

            message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), 
                                        Translation.Translate(messageList, "Successfully Updated"));

            var log = new UserLog();
            log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
            // The layout save is logged with the Add title and message, whether or not rows were
            // added.
            log.Title = LogType.Add.ToString();
            log.ControllerName = controller;
            log.ActionName = action;
            log.Message = "Action Completed: Added";
            log.Parameters = Id.ToString();
            log.Save(databaseName);

            return Content(message, "text/html");
        }

        /// <summary>
        /// Writes every placement of one zone. Its position in the list becomes OrderBy, counting
        /// from 0. AddonPageId names the row to write, or is 0 for a new one. Page, widget and zone
        /// are set each time, and IsActive is forced back to true, so a placement deactivated by a
        /// template change is reactivated when the layout is saved. Each entry must have three
        /// numeric segments, or the indexing or conversion throws.
        /// </summary>
        public void WidgetSave(string databaseName, Page editPage, List<string> widgets, string addonLocation)
        {
            var order = 0;
            foreach(var item in widgets)
            {
                var splitArray = item.Split(';');
                var AddonPageId = Convert.ToInt32(splitArray[0]);
                var WidgetId = Convert.ToInt32(splitArray[1]);
                var SubWidgetId = Convert.ToInt32(splitArray[2]);
                var addonPage = new AddonPage
                {
                    AddonPageId = AddonPageId,
                    OrderBy = order,
                    Page = editPage,
                    AddonFile = new AddonFile { WidgetId = WidgetId },
                    AddonSubFile = SubWidgetId != 0 ? new AddonSubFile { SubWidgetId = SubWidgetId } : null,
                    AddonsLocation = addonLocation,
                    IsActive = true
                };


                addonPage.Save(databaseName);
                order++;
            }
        }

        /// <summary>
        /// Deletes one widget placement by the posted Id and requires the "delete" permission on
        /// "Pages". The success text is not translated.
        /// </summary>
        public IActionResult PageComponentDelete(IFormCollection form)
        {
            var message = "";
            var html = "";
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                html += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Pages");
            var deletePermission = userPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault();
            if (deletePermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }

            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();

            var Id = Convert.ToInt32(form["Id"]);
            var addonPage = Model<AddonPage>.GetbyId(databaseName, Id);
            addonPage.Delete(databaseName);
            html += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), "Successfully Deleted");
            return Content(html, "text/html");
        }

        /// <summary>
        /// Lists all sections, newest id first. Only a login is required; no section permission is
        /// checked.
        /// </summary>
        public IActionResult Sections()
        {

            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                DomainName = databaseName
            };

            var sections = Model<Section>.Get(databaseName).OrderByDescending(s => s.SectionId).ToList();
            model.ModelList.AddRange(sections);

            return View(model);
        }

        /// <summary>
        /// Adds a section when SectionId is 0 and updates one otherwise. Section names are unique:
        /// a new name must be unused, and an update may keep its own name but not take another
        /// section's. After either branch, the father section is marked as a non-leaf.
        /// </summary>
        public IActionResult SectionSave(IFormCollection form)
        {
            var SessionId = "";
            string message = "";
            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);


            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (user == null)
            {
                message += MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(message, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();

            int SectionId = Convert.ToInt32(form["SectionId"]);
            string SectionName = form["SectionName"];
            var SectionTitle = form["SectionTitle"];
            var Description = form["Description"];
            var Logo = form["Logo"];
            var Slogan = form["Slogan"];
            int SectionFatherId = Convert.ToInt32(form["SectionFatherId"]);
            int DefaultPage = 0;
            // A missing or non-numeric DefaultPage leaves 0, which stores no default page. Any
            // other value is linked through a Page object that carries only the id.
            int.TryParse(form["DefaultPage"], out DefaultPage);
            var pageDefault = new Page { Id = DefaultPage };
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Sections");
            // Adding needs the "add" permission and updating needs "edit", both on the "Sections"
            // admin page.
            var savePermission = userPermissions.Where(p => p.PermissonCode == (SectionId == 0 ? Permissions.add : Permissions.edit).ToString()).FirstOrDefault();
            if (savePermission == null && !user.IsSuperAdmin)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(message, "text/html");
            }

            // A single lookup by name serves both branches. For an add it must be null. For an
            // update it must be null or the section itself.
            var section = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.Get(databaseName, (s => s.SectionName == SectionName)).FirstOrDefault();
            if (SectionId == 0)
            {
                if (section == null)
                {
                    var addSection = new DrabeniaClassLibrary.Models.Drabenia.Section
                    {
                        SectionName = SectionName,
                        SectionTitle = SectionTitle,
                        Description = Description,
                        SectionFatherId = SectionFatherId,
                        DefaultPage = DefaultPage != 0 ? pageDefault : null,
                        Logo = Logo,
                        Slogan = Slogan,
                        IsLeaf = true,
                    };
                    addSection.Save(databaseName);
                    message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"),
                                Translation.Translate(messageList, "Successfully Added"));
                }
                else
                {
                    message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"),
                                string.Format(Translation.Translate(messageList, "Section {0} has already had same page."), SectionName));
                }
            }
            else
            {
                var saveSection = false;
                if (section != null)
                {
                    // A name match on a different section id means the new name is taken, so the
                    // update is refused.
                    if (section.SectionId == SectionId)
                    {
                        saveSection = true;
                    }
                    else
                    {
                        message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), 
                                    string.Format(Translation.Translate(messageList, "Section {0} is already exist!"), SectionName));
                    }
                }
                else
                {
                    saveSection = true;
                }

                if (saveSection)
                {
                    // An update changes name, title, description, default page and slogan.
                    // SectionFatherId and Logo keep their stored values, and the logo is changed
                    // through SectionLogoUpload.
                    var oldSection = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetbyId(databaseName, SectionId);
                    oldSection.SectionName = SectionName;
                    oldSection.SectionTitle = SectionTitle;
                    oldSection.Description = Description;
                    oldSection.DefaultPage = DefaultPage != 0 ? pageDefault : null;
                    oldSection.Slogan = Slogan;
                    oldSection.Save(databaseName);

                    message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), 
                                        Translation.Translate(messageList, "Successfully Updated"));

                    var log = new UserLog();
                    log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                    log.Title = LogType.Edit.ToString();
                    log.ControllerName = controller;
                    log.ActionName = action;
                    // The edit log stores the acting user's id as its parameter, not the section
                    // id.
                    log.Parameters = user.UserId.ToString();
                    log.Save(databaseName);
                }
            }

            // Sections form a tree through SectionFatherId, and IsLeaf marks sections without
            // children. Giving a section a father clears the father's leaf flag. This runs
            // whatever the outcome of the save above, and is skipped when no father row is found.
            var father = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetbyId(databaseName, SectionFatherId);
            if (father != null && father.IsLeaf)
            {
                father.IsLeaf = false;
                father.Save(databaseName);
            }

            return Content(message, "text/html");
        }

        /// <summary>
        /// Deletes a section and keeps the father's IsLeaf flag correct. SectionId 0 does nothing
        /// and returns an empty response. The "delete" permission on "Sections" is required.
        /// </summary>
        public IActionResult SectionDelete(int SectionId)
        {
            var message = "";
            var html = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (user == null)
            {
                html = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(html, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Sections");
            var deletePermission = userPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault();
            if (deletePermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }
            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();

            if (SectionId != 0)
            {
                var Section = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetbyId(databaseName, SectionId);

                if(Section.SectionFatherId != 0)
                {
                    // The count includes the section being deleted. A count of 1 means it is the
                    // father's only child, so the father becomes a leaf again. With two siblings
                    // the count is 2 and the father is left unchanged.
                    var haveAnotherSection = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetCount(databaseName, (s => s.SectionFatherId == Section.SectionFatherId));
                    if(haveAnotherSection == 1)
                    {
                        var father = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetbyId(databaseName, Section.SectionFatherId);
                        father.IsLeaf = true;
                        father.Save(databaseName) ;
                    }
                }

                Section.Delete(databaseName);

                html += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Deleted"));
            }

            return Content(html, "text/html");
        }

        /// <summary>
        /// Renders the logo form partial for a section. Any permission on the "Sections" admin page
        /// is enough. The model holds the section only when SectionId is non-zero.
        /// </summary>
        public IActionResult SectionLogo(int SectionId)
        {
            var message = "";
            var html = "";

            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (user == null)
            {
                html = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(html, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Sections");
            if (userPermissions.Count == 0)
            {
                if (!user.IsSuperAdmin)
                {
                    html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), 
                                Translation.Translate(messageList, "You have no right to view this page!"));
                    return Content(html, "text/html");
                }
            }

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                DomainName = databaseName
            };
            if (SectionId != 0)
            {
                var section = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetbyId(databaseName, SectionId);
                model.ModelList.Add(section);
            }
            return View("/Areas/Administrator/Views/Shared/forms/Section/_Logo.cshtml", model);
        }

        /// <summary>
        /// Uploads a section logo and answers with JSON: a success flag, plain-text er, an HTML
        /// message card, and an error_code on failure. A successful reply carries the stored file
        /// name. Either the "edit" or the "add" permission on "Sections" is required.
        /// </summary>
        public JsonResult SectionLogoUpload(IFormFile postedFile, IFormCollection form)
        {
            var SessionId = "";
            string message = "";
            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            if (user == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Json(new { success = false, er = "Failed! Please, Refresh Page and Login!", message = message, error_code = ErrorCode.login_error.ToString() });
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Sections");
            var editPermission = userPermissions.Where(p => p.PermissonCode == Permissions.edit.ToString()).FirstOrDefault();
            var addPermission = userPermissions.Where(p => p.PermissonCode == Permissions.add.ToString()).FirstOrDefault();
            // The permission error card and JSON are built in advance, but they are returned only
            // when both permissions are missing and the user is not a super admin.
            message = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), 
                                Translation.Translate(messageList, "You have no right to view this page!"));
            JsonResult permissionError = Json(new { success = false, er = 
                                Translation.Translate(messageList, "You have no right to view this page!"), message = message, 
                                error_code = ErrorCode.permission_error.ToString() });
            if (editPermission == null && addPermission == null && !user.IsSuperAdmin)
            {
                return permissionError;
            }

            var SectionId = Convert.ToInt32(form["SectionId"]);
            if (postedFile != null)
            {
                var extension = Path.GetExtension(postedFile.FileName).ToLower();

                // The lowercased extension must be listed in UploadUtilities.supportedLogo.
                // Otherwise the reply carries extension_error and nothing is written.
                if (!UploadUtilities.supportedLogo.Contains(extension))
                {
                    message = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), 
                                    Translation.Translate(messageList, "File extension is not allowed"));
                    return Json(new { success = false, er = Translation.Translate(messageList, "File extension is not allowed"), 
                                    message = message, error_code = ErrorCode.extension_error.ToString() });
                }
                var section = Model<DrabeniaClassLibrary.Models.Drabenia.Section>.GetbyId(databaseName, SectionId);
                // The stored name is the section name plus "-logo" and the extension. For example,
                // section "news" with "Logo.PNG" gives "news-logo.png". Path.GetFileName keeps
                // only the part after the last directory separator of that combined name.
                string fileName = Path.GetFileName(section.SectionName + "-logo" +  extension);

                // FileMode.Create overwrites an earlier logo with the same name. The file is fully
                // written and closed before the section row points to it.
                using (FileStream stream = new FileStream(Path.Combine(HostContext.GetSectionLogoFolderPath(databaseName), fileName), FileMode.Create, FileAccess.Write))
                {
                    postedFile.CopyTo(stream);
                }
                section.Logo = fileName;
                section.Save(databaseName);

               
                var log = new UserLog();
                log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                log.Title = LogType.Upload.ToString();
                log.ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString();
                log.ActionName = this.ControllerContext.RouteData.Values["action"].ToString();
                log.Parameters = "SectionId=" + SectionId.ToString() + " Logo changed";
                log.Save(databaseName);


                message = MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), 
                                Translation.Translate(messageList, "Successfully Added"));
                return Json(new { success = true, message = message, filename = fileName });
            }

            // Reached only when no file was posted, which is reported with upload_error.
            message = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), 
                            Translation.Translate(messageList, "File upload failed!"));
            return Json(new { success = false, er = Translation.Translate(messageList, "File upload failed!"), 
                            message = message, error_code = ErrorCode.upload_error.ToString() });
        }

        /// <summary>
        /// Lists all languages of this database. Only a login is required.
        /// </summary>
        public IActionResult Languages()
        {
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var languages = Model<Language>.Get(databaseName);

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                DomainName = databaseName
            };
            model.ModelList.AddRange(languages);
            return View(model);
        }

        /// <summary>
        /// Shows one page of a language's translation file. LanguageCode defaults to "en" and top
        /// defaults to 10. The file is read only if the code passes IsLanguageFileName and the file
        /// exists. Otherwise the list is empty, both counts are 0 and MoreMessage stays "Continue".
        /// </summary>
        public IActionResult Translations(string LanguageCode, int CurrentPageNo, int CountPerPage, string SearchText)
        {
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                DomainName = databaseName
            };

            if (string.IsNullOrEmpty(LanguageCode))
            {
                LanguageCode = "en";
            }

            var FilePath = HostContext.GetTranslationFilePath(databaseName, LanguageCode);

            var top = CountPerPage == 0 ? 10 : CountPerPage;
            var totalCount = 0;
            var filteredCount = 0;

            model.MoreMessage = "Continue";
            var translationList = new List<TranslationModel>();

            if (IsLanguageFileName(LanguageCode) && System.IO.File.Exists(FilePath))
            {
                var document = new TranslationXmlDocument(FilePath);

                totalCount = document.TotalCount;

                if (!String.IsNullOrEmpty(SearchText)) //search
                {
                    // With a search, the end of paging is judged against the filtered count. With
                    // 10 per page, page 0 and 7 hits, 10 >= 7 gives "Finished".
                    translationList = document.GetTranslationList(SearchText, top, CurrentPageNo);
                    filteredCount = document.FilteredCount;
                    if (((CurrentPageNo + 1) * top) >= filteredCount)
                    {
                        model.MoreMessage = "Finished";
                    }
                }
                else
                {
                    // Without a search, paging is judged against the total number of entries in
                    // the file.
                    translationList = document.GetTranslationList(top, CurrentPageNo);
                    if (((CurrentPageNo + 1) * top) >= totalCount)
                    {
                        model.MoreMessage = "Finished";
                    }
                }

            }

            model.ModelList.AddRange(translationList);

            var languages = Model<Language>.Get(databaseName);
            var selected = LanguageCode;

            model.FilterView = new FilterViewModel
            {
                Languages = languages,
                Selected = selected,
                TotalCount = totalCount,
                FilteredCount = filteredCount
            };


            return View(model);
        }

        /// <summary>
        /// Adds a statement to a language file when Id is 0, or updates one otherwise. The "add" or
        /// "edit" permission on "Translations" is chosen by Id. Validation collects every problem
        /// into html before anything is written. A language code and a translation are always
        /// required, and a statement is required only when adding. An invalid code or a missing
        /// file returns empty content.
        /// </summary>
        public IActionResult TranslationSave(string LanguageCode, long Id, string StatementValue, string TranslationValue)
        {
            var SessionId = "";
            var message = "";
            var html = "";
            
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);
            if (user == null)
            {
                message = MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(message, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Translations");
            var savePermission = userPermissions.Where(p => p.PermissonCode == (Id == 0 ? Permissions.add : Permissions.edit).ToString()).FirstOrDefault();
            if (savePermission == null && !user.IsSuperAdmin)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();

            if (string.IsNullOrEmpty(LanguageCode))
            {
                html += "Translation can't be added or updated without language!</br>";
            }

            if (string.IsNullOrEmpty(StatementValue) && Id == 0)
            {
                html += "Statement is empty!</br>";
            }

            if (string.IsNullOrEmpty(TranslationValue))
            {
                html += "Translation is empty!</br>";
            }

            if (string.IsNullOrEmpty(html))
            {
                var FilePath = HostContext.GetTranslationFilePath(databaseName, LanguageCode);
                if (IsLanguageFileName(LanguageCode) && System.IO.File.Exists(FilePath))
                {
                    var document = new TranslationXmlDocument(FilePath);

                    var tModel = new TranslationModel
                    {
                        Statement = StatementValue,
                        Translation = TranslationValue,
                        Type = TranslationType.language
                    };

                    // Every successful add or update is logged with this text, which names the
                    // language, statement and translation.
                    var log_message = "language code:{0} - statement: {1} - translation: {2}";
                    if (Id == 0)
                    {
                        // Add returns the new id, which is 1 or more, or -1 when the statement
                        // already exists. Other results leave message empty and write no log.
                        Id = document.Add(tModel);

                        if (Id >= 1)
                        {
                            message = MessageCard.SuccessfullyMessage("Success", "Successfully Added");

                            var log = new UserLog();
                            log.Title = LogType.Add.ToString();
                            log.ControllerName = controller;
                            log.ActionName = action;
                            log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                            log.Message = string.Format(log_message, LanguageCode, StatementValue, TranslationValue);
                            log.Parameters = Id.ToString();
                            log.Save(databaseName);

                        }
                        else if (Id == -1)
                        {
                            message = MessageCard.ErrorMessage("Fail", "Statement already exists");
                        }
                    }
                    else
                    {
                        tModel.Id = Id;
                        // Update returns 1 on success, -1 for a duplicate statement, -2 when the
                        // id is not found and -3 for an empty statement. Only a result of 1 is
                        // logged.
                        var result = document.Update(tModel);
                        if (result == 1)
                        {
                            message = MessageCard.SuccessfullyMessage("Success", "Successfully Updated");

                            var log = new UserLog();
                            log.Title = LogType.Edit.ToString();
                            log.ControllerName = controller;
                            log.ActionName = action;
                            log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                            log.Message = string.Format(log_message, LanguageCode, StatementValue, TranslationValue);
                            log.Parameters = Id.ToString();
                            log.Save(databaseName);
                        }
                        else if (result == -1)
                        {
                            message = MessageCard.ErrorMessage("Fail", "Statement already exists");
                        }
                        else if (result == -2)
                        {
                            message = MessageCard.ErrorMessage("Fail", "Translation object doesn't found");
                        }
                        else if (result == -3)
                        {
                            message = MessageCard.ErrorMessage("Fail", "Statement is Empty");
                        }
                    }
                }
            }
            else
            {
                message = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), html);
            }
            return Content(message, "text/html");

        }

        /// <summary>
        /// Removes one entry by Id from a language file and requires the "delete" permission on
        /// "Translations". Result 1 gives a success card and -2 a not-found card. Any other result,
        /// an invalid code or a missing file returns empty content. Deletions are not logged.
        /// </summary>
        public IActionResult TranslationDelete(string LanguageCode, long Id)
        {
            var SessionId = "";
            var message = "";
            var html = "";

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);
            if (user == null)
            {
                html = MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Translations");
            var deletePermission = userPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault();
            if (deletePermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }
            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();
            var FilePath = HostContext.GetTranslationFilePath(databaseName, LanguageCode);
            if (IsLanguageFileName(LanguageCode) && System.IO.File.Exists(FilePath))
            {
                var document = new TranslationXmlDocument(FilePath);

                var result = document.Delete(Id);
                if (result == 1)
                {
                    message = MessageCard.SuccessfullyMessage("Success", "Successfully Deleted");
                }
                if (result == -2)
                {
                    message = MessageCard.ErrorMessage("Fail", "Translation object doesn't found");
                }
            }

            return Content(message, "text/html");
        }

        /// <summary>
        /// Seeds a language file with every system and component message. Each message is its own
        /// translation and is typed as model. The "add" permission on "Translations" is required.
        /// </summary>
        public IActionResult TranslationCreator(string LanguageCode)
        {
            var SessionId = "";
            var message = "";
            var html = "";

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);
            if (user == null)
            {
                html = MessageCard.ErrorMessage("Error", "An error has occurred, please contact site administrator.");
                return Content(html, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Translations");
            var addPermission = userPermissions.Where(p => p.PermissonCode == Permissions.add.ToString()).FirstOrDefault();
            if (addPermission == null && !user.IsSuperAdmin)
            {
                html += MessageCard.ErrorMessage(Translation.Translate(messageList, "Attention"), Translation.Translate(messageList, "You have no right to view this page!"));
                return Content(html, "text/html");
            }
            var action = ControllerContext.RouteData.Values["action"].ToString();
            var controller = ControllerContext.RouteData.Values["controller"].ToString();
            var FilePath = HostContext.GetTranslationFilePath(databaseName, LanguageCode);
            if (IsLanguageFileName(LanguageCode) && System.IO.File.Exists(FilePath))
            {
                var document = new TranslationXmlDocument(FilePath);

                var list = Drabenia.Messages.SystemMessages.GetMessageList();
                list.AddRange(Drabenia.Messages.ComponentMessages.GetMessageList());
                foreach (var item in list)
                {
                    // The result of each Add is not checked. Statements that already exist do not
                    // stop the loop, and the success card is returned either way.
                    var model = new TranslationModel { Statement = item, Translation = item, Type = TranslationType.model };
                    document.Add(model);
                }

                message = MessageCard.SuccessfullyMessage("Success", "Successfully Added");
            }

            return Content(message, "text/html");
        }

        /// <summary>
        /// Accepts a code only if it can serve as a single file-name part inside the translation
        /// folder. It must be non-empty, contain no character invalid in file names, contain no
        /// slash or backslash, and not be "." or "..". Backslash is listed explicitly because
        /// Path.GetInvalidFileNameChars does not include it on Unix-like systems. "de-DE" passes
        /// and "../x" fails.
        /// </summary>
        private static bool IsLanguageFileName(string languageCode)
        {
            return !string.IsNullOrEmpty(languageCode)
                && languageCode.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && languageCode.IndexOfAny(new[] { '/', '\\' }) < 0
                && languageCode != "." && languageCode != "..";
        }

        /// <summary>
        /// Renders the culture list. Any permission on the "Manage" admin page, or super admin
        /// status, is required.
        /// </summary>
        public IActionResult CultureList()
        {
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "Manage");
            if (userPermissions.Count == 0)
            {
                if (!user.IsSuperAdmin)
                {
                    return RedirectToAction("Login", "Home");
                }
            }

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                AdminPagePermissions = userPermissions,
                DomainName = databaseName
            };

            return View("/Areas/Administrator/Views/Shared/forms/Manage/CultureList.cshtml", model);
        }

        /// <summary>
        /// Lists purchased templates, filtered by a case-insensitive name match when SearchText is
        /// given. All template settings are passed through FilterView.ModelList. Any
        /// "TemplateSettings" permission is enough to view.
        /// </summary>
        public IActionResult TemplateSettings(string SearchText)
        {
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "TemplateSettings");
            if (userPermissions.Count == 0)
            {
                if (!user.IsSuperAdmin)
                {
                    return RedirectToAction("Login", "Home");
                }
            }

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                AdminPagePermissions = userPermissions,
                DomainName = databaseName
            };

            var templates = Model<Template>.Get(databaseName, (t => t.IsPurchased == true));
            foreach (var template in templates)
            {
                var purchase = Enumerable.FirstOrDefault(Model<Purchase>.Get(databaseName, (p => p.PurchaseName == template.TemplateName)));
            }
            if (!string.IsNullOrEmpty(SearchText))
            {
                templates = templates.Where(template => template.TemplateName.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            model.ModelList.AddRange(templates);

            model.FilterView = new FilterViewModel();
            var settings = Model<TemplateSetting>.Get(databaseName);
            model.FilterView.ModelList.AddRange(settings);

            return View(model);
        }

        /// <summary>
        /// Renders the header settings of one template. FilterView.Id carries the template id back
        /// to the form.
        /// </summary>
        public IActionResult TemplateSettingsHeaders(int TemplateId)
        {
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "TemplateSettings");
            if (userPermissions.Count == 0)
            {
                if (!user.IsSuperAdmin)
                {
                    return RedirectToAction("Login", "Home");
                }
            }

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                AdminPagePermissions = userPermissions,
                DomainName = databaseName
            };

            var settings = Model<TemplateSetting>.Get(databaseName, (t => t.Template.TemplateId == TemplateId && t.Type == TemplateSettingType.Header.ToString()));
            model.ModelList.AddRange(settings);
            model.FilterView = new FilterViewModel { Id = TemplateId };
            return View("/Areas/Administrator/Views/Shared/forms/Template/_Headers.cshtml", model);
        }

        /// <summary>
        /// Same as the headers view, but for settings of the Footer type.
        /// </summary>
        public IActionResult TemplateSettingsFooters(int TemplateId)
        {
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref message, HttpContext);
            if (user == null)
            {
                return RedirectToAction("Login", "Home");
            }

            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "TemplateSettings");
            if (userPermissions.Count == 0)
            {
                if (!user.IsSuperAdmin)
                {
                    return RedirectToAction("Login", "Home");
                }
            }

            AdminViewModel model = new AdminViewModel()
            {
                UserProfile = user,
                AdminPages = pages,
                AdminPagePermissions = userPermissions,
                DomainName = databaseName
            };

            var settings = Model<TemplateSetting>.Get(databaseName, (t => t.Template.TemplateId == TemplateId && t.Type == TemplateSettingType.Footer.ToString()));
            model.ModelList.AddRange(settings);
            model.FilterView = new FilterViewModel { Id = TemplateId };
            return View("/Areas/Administrator/Views/Shared/forms/Template/_Footers.cshtml", model);
        }

        /// <summary>
        /// Makes one setting the chosen one among the settings of its template and type, and
        /// requires the "edit" permission on "TemplateSettings". All settings in the group,
        /// including the target, are cleared first. The target's flag is then flipped from its
        /// value as originally loaded. Picking an unchosen setting therefore selects it alone,
        /// while picking the currently chosen one leaves none chosen.
        /// </summary>
        public IActionResult TemplateSettingSave(int SettingId)
        {
            var SessionId = "";
            var message = "";
            var user = Models.Authentication.GetUserProfile(ref SessionId, HttpContext);


            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (user == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }

            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(databaseName, user.Language))
                                   .GetTranslationDictionary(SystemMessages.GetMessageList());
            var pages = Models.Authentication.getAdminPagesByPermission(databaseName, user);

            var userPermissions = Models.Authentication.GetPermissionsbyAdminPage(databaseName, user, "TemplateSettings");
            var editPermission = userPermissions.Where(p => p.PermissonCode == Permissions.edit.ToString()).FirstOrDefault();
            var addPermission = userPermissions.Where(p => p.PermissonCode == Permissions.add.ToString()).FirstOrDefault();
            if (editPermission == null && !user.IsSuperAdmin)
            {
                message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(message, "text/html");
            }

            var editTemplateSetting = Model<TemplateSetting>.GetbyId(databaseName, SettingId);

            if(editTemplateSetting != null)
            {
                // The group is identified by the loaded setting's template id and Type string, so
                // header and footer choices are independent of each other.
                var templateSettings = Model<TemplateSetting>.Get(databaseName, (t => t.Template.TemplateId == editTemplateSetting.Template.TemplateId && t.Type == editTemplateSetting.Type));
                foreach(var ts in templateSettings)
                {
                    ts.IsChoosen = false;
                    ts.Save(databaseName);
                }

                // editTemplateSetting was loaded before the loop, so its IsChoosen still holds the
                // old value. The separate objects cleared in the loop do not affect it.
                editTemplateSetting.IsChoosen = !editTemplateSetting.IsChoosen;
                editTemplateSetting.Save(databaseName);

                message = MessageCard.SuccessfullyMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Success"),
                DrabeniaGlobalization.Translation.Translate(messageList, "Successfully Updated"));

                var log = new UserLog();
                log.Session = Model<Session>.Get(databaseName, (s => s.SessionCode == SessionId)).FirstOrDefault();
                log.Title = LogType.Edit.ToString();
                log.ControllerName = ControllerContext.RouteData.Values["controller"].ToString();
                log.ActionName = ControllerContext.RouteData.Values["action"].ToString();
                log.Parameters = SettingId.ToString();
                log.Save(databaseName);
            }
            else
            {
                message = MessageCard.ErrorMessage(DrabeniaGlobalization.Translation.Translate(messageList, "Error"),
                    DrabeniaGlobalization.Translation.Translate(messageList, "Template Setting is not exist"));
            }

            return Content(message, "text/html");
        }
    }
}
