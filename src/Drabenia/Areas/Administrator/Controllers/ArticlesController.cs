/*
 * Serves the administrator screens for articles and the records attached to them: parts, tags,
 * images, comments and page links. Most actions return an HTML message card through Content or a
 * Razor view; the upload action returns JSON. Each action resolves the logged-in profile and its
 * session id, derives a database name from the request host and loads the user's translation
 * dictionary. It then checks the profile's permissions on the "Articles" admin page before any
 * data is read or written. Changes go through Model<T> calls against that database, and each
 * successful change writes a UserLog row. Nothing is kept between requests.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Areas.Administrator.HtmlModels;
using Drabenia.Areas.Administrator.Models;
using Microsoft.AspNetCore.Http;
using DrabeniaORM.Postgresql;
using System;
using System.Linq;
using DrabeniaGlobalization;
using DrabeniaClassLibrary.Models.Auth;
using Drabenia.Messages;
using DrabeniaClassLibrary.Models.Addons.Articles;
using System.IO;
using Drabenia.Models;

namespace Drabenia.Areas.Administrator.Controllers
{
    /// <summary>
    /// Has no fields. Every action rebuilds its user, database, translation and permission context
    /// from the current HttpContext, so actions can run in any order and share only the stored
    /// data.
    /// </summary>
    public class ArticlesController : Controller
    {
        /// <summary>
        /// Creates an article when the posted ArticleId is 0 and updates the stored one otherwise.
        /// The first gate lets in a user who holds either Add or Edit, but the branch taken
        /// afterwards demands the matching right. For example, a user with only Edit who posts
        /// ArticleId 0 gets the untranslated "Attention" card and nothing is saved. Super-admins
        /// pass every check. Whatever happens, the reply is an HTML card string, or several joined
        /// together.
        /// </summary>
        public IActionResult ArticleSave(IFormCollection form)
        {
            // GetUserProfile fills this through ref. Each log entry written below uses it to find
            // its Session row.
            string SessionId = "";
            string Message = "";
            string ErrorMessage = "";
            // A null profile means no usable login. The check below returns before any translation
            // or permission lookup because both need the profile.
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            // Every Model<T> call, path helper and log in this action receives this value, so all
            // of the request's reads and writes go to the database derived from the request host.
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                // Not translated, because the dictionary depends on the profile's language and
                // there is no profile at this point.
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            // The translation file is chosen per database and per profile language. Translate
            // looks up the English message strings used throughout this controller as keys in the
            // dictionary built here.
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            // Returns only the profile's permission rows on the "Articles" admin page. The lines
            // below match their codes against Permissions enum names as strings.
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // FirstOrDefault yields null when the code is missing, and that null is what the gates
            // test. Only existence matters, so a code listed twice changes nothing.
            GroupPermission? PagePermissionAdd = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Add.ToString()).FirstOrDefault();
            GroupPermission? PagePermissionEdit = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();

            // Shared gate for both branches: it passes when the user holds Add, holds Edit or is a
            // super-admin. The branch chosen later checks its specific right again.
            if (PagePermissionAdd == null && PagePermissionEdit == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName
            };
            // The routed controller and action names are copied into each log entry. ArticleLogs
            // later filters log rows on the action name.
            string action = ControllerContext.RouteData.Values["action"].ToString();
            string controller = ControllerContext.RouteData.Values["controller"].ToString();

            // Convert.ToInt32 turns a missing field into 0, which selects creation below. A value
            // that is present but not numeric throws FormatException before the title check runs.
            int ArticleId = Convert.ToInt32(form["ArticleId"]);
            string ArticleTitle = form["ArticleTitle"];
            string DateStart = form["DateStart"];
            string DateEnd = form["DateEnd"];
            string Description = form["Description"];
            string Keywords = form["Keywords"];
            string Summary = form["Summary"];
            // Convert.ToBoolean accepts "True" or "False" in any letter case, and a missing field
            // gives false. Any other text throws FormatException.
            bool HaveComments = Convert.ToBoolean(form["HaveComments"]);
            bool IsHomePage = Convert.ToBoolean(form["IsHomePage"]);

            // The title is the only required field. Error texts are joined with "<br />" so that
            // each appears on its own line of the single error card built at the end.
            if (string.IsNullOrEmpty(ArticleTitle))
            {
                ErrorMessage += Translation.Translate(Dictionary, "Article Title is Empty") + "<br />";
            }
            // An empty ErrorMessage means every check passed. From here the create or update
            // branch runs, and otherwise the collected errors are returned in one card.
            if (string.IsNullOrEmpty(ErrorMessage))
            {
                // 0 marks a new article. Any other value is taken as the id of a stored article.
                if (ArticleId == 0)
                {
                    // Creation needs Add or super-admin, even when Edit let the request past the
                    // first gate.
                    if (PagePermissionAdd != null || UserProfile.IsSuperAdmin == true)
                    {
                        // The permalink comes from the title alone. Two titles that give the same
                        // permalink therefore count as the same article, and the second is
                        // refused.
                        string Permalink = Collection.PermalinkCreator(ArticleTitle, "en-US");
                        // Uniqueness is checked only on creation. The update branch never
                        // recomputes Permalink, so renaming an article keeps its first permalink.
                        if (Article.GetCount(DomainName, a => a.Permalink == Permalink) == 0)
                        {
                            var Article = new Article
                            {
                                ArticleTitle = ArticleTitle,
                                Description = Description,
                                Keywords = Keywords,
                                Summary = Summary,
                                HaveComments = HaveComments,
                                IsHomePage = IsHomePage,
                                Permalink = Permalink,
                                UserProfile = UserProfile
                            };
                            // Save returns the new row's id. It replaces the 0 so the log entry
                            // records the real article id.
                            ArticleId = Article.Save(DomainName);

                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Added"));

                            // FirstOrDefault leaves Session null when no stored row has the
                            // session code returned by GetUserProfile.
                            var Log = new UserLog
                            {
                                Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.New.ToString(),
                                ControllerName = controller,
                                ActionName = action,
                                Parameters = ArticleId.ToString()
                            };
                            Log.Save(DomainName);
                        }
                        else
                        {
                            // Nothing is written when the permalink is already taken; only the
                            // translated failure card is returned.
                            Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This article is already exists"));
                        }
                    }
                    else
                    {
                        // Built from fixed English text, unlike the translated card of the gate at
                        // the top of the method.
                        Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                    }
                }
                else
                {
                    // Updating needs Edit or super-admin, even when Add let the request past the
                    // first gate.
                    if (PagePermissionEdit != null || UserProfile.IsSuperAdmin == true)
                    {
                        // An id that no longer exists answers with the "does not exist" card, as
                        // the status and pin actions do.
                        var Article = Model<Article>.GetbyId(DomainName, ArticleId);
                        if (Article == null)
                        {
                            return Content(MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This article does not exist")), "text/html");
                        }
                        // Only the six fields below are overwritten. Permalink, the owning profile
                        // set at creation, the IsActive and IsFixed flags and OrderBy keep their
                        // stored values.
                        Article.ArticleTitle = ArticleTitle;
                        Article.Description = Description;
                        Article.Keywords = Keywords;
                        Article.Summary = Summary;
                        Article.HaveComments = HaveComments;
                        Article.IsHomePage = IsHomePage;
                        Article.Save(DomainName);

                        Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                        // Logged as LogType.Edit with the article id, in the same shape as the
                        // creation log but with a different title.
                        var Log = new UserLog
                        {
                            Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                            Title = LogType.Edit.ToString(),
                            ControllerName = controller,
                            ActionName = action,
                            Parameters = ArticleId.ToString()
                        };
                        Log.Save(DomainName);
                    }
                    else
                    {
                        Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                    }
                }
            }
            else
            {
                // The error card carries the collected messages, which here can only be the
                // empty-title text.
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), ErrorMessage);
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Flips the article's IsActive flag. This needs the Status permission or super-admin.
        /// </summary>
        public IActionResult ArticleActivate(int ArticleId)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // The Status code also guards ArticleFixed and ArticleImagesPin, so a user holding it
            // can use all three.
            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Status.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            // A null result leads to the not-found card. This action has no count query before
            // loading, unlike the delete actions.
            var Article = Model<Article>.GetbyId(DomainName, ArticleId);
            if (Article != null)
            {
                // A null flag stays null, and only true and false swap. Example: true is saved as
                // false. Null is saved unchanged, yet the reply still reports success and a log
                // row is written.
                Article.IsActive = Article.IsActive == null ? null : !Article.IsActive;
                Article.Save(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                // The Status log title records the toggle, with the article id as its only
                // parameter.
                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Status.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ArticleId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                // Uses = instead of +=. Message is still empty at this point, so the result is the
                // same.
                Message = MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This article does not exist"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Same flow as ArticleActivate, applied to IsFixed and logged as LogType.Fixed. It is
        /// guarded by the Status code as well, not by a separate one.
        /// </summary>
        public IActionResult ArticleFixed(int ArticleId)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // Status is the deciding code here too. The same user rights therefore cover both
            // activation and fixing.
            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Status.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            var Article = Model<Article>.GetbyId(DomainName, ArticleId);
            if (Article != null)
            {
                // Null stays null while true and false swap, exactly as for IsActive.
                Article.IsFixed = Article.IsFixed == null ? null : !Article.IsFixed;
                Article.Save(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                // The log title is Fixed rather than Status, which tells this toggle apart from
                // activation in the log list.
                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Fixed.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ArticleId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message = MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This article does not exist"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Renumbers articles from a comma-separated IdList posted in display order. Needs the Sort
        /// permission or super-admin.
        /// </summary>
        public IActionResult ArticleSort(IFormCollection form)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // Only Sort is checked. Add, Edit and Delete do not grant reordering.
            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Sort.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            var model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName
            };
            // A missing field reads as null here, which the next test treats the same as an empty
            // list.
            string IdList = form["IdList"];
            if (!string.IsNullOrEmpty(IdList))
            {
                // RemoveEmptyEntries drops blanks, so "4,,7," gives the two ids 4 and 7.
                // Surrounding spaces survive the split, and Convert.ToInt32 accepts leading or
                // trailing white space.
                var IdArray = IdList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                // Numbering starts at the total article count and counts down, so the first id in
                // the list gets the largest OrderBy. With 5 articles and IdList "7,3,9", article 7
                // gets 5, article 3 gets 4 and article 9 gets 3. Parts and images are numbered
                // upward from 1 instead.
                int orderBy = Model<Article>.GetCount(DomainName);

                foreach (var Id in IdArray)
                {
                    // Each id is expected to name a stored article. Each one is loaded, renumbered
                    // and saved separately, so articles missing from the list keep their old
                    // numbers.
                    var Article = Model<Article>.GetbyId(DomainName, Convert.ToInt32(Id));
                    Article.OrderBy = orderBy;
                    Article.Save(DomainName);

                    orderBy--;
                }
                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                // The raw IdList is logged, so the log holds the full order that was submitted.
                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Sort.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = IdList
                };
                Log.Save(DomainName);
            }
            else
            {
                // An empty or missing IdList changes nothing and returns a failure card.
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "Failed! Order of List does not changed!"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Deletes an article together with its comments, images, tags, parts and page links, and
        /// removes the image files from disk. Needs the Delete permission or super-admin.
        /// </summary>
        public IActionResult ArticleDelete(int ArticleId)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // The same Delete code also guards the part, tag, image, comment and page-link delete
            // actions below.
            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            // Existence is confirmed by a count before loading. An unknown id gets the failure
            // card and nothing is removed.
            if (Model<Article>.GetCount(DomainName, a => a.ArticleId == ArticleId) != 0)
            {
                // Loaded before the child rows go, because removing the article row at the end
                // needs this object.
                var Article = Model<Article>.GetbyId(DomainName, ArticleId);


                #region Child Tables
                // Rows that point at the article through their Article reference are removed
                // before the article row itself, so none is left pointing at a deleted id.
                var ArticleComment = Model<ArticleComment>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
                foreach (var Comment in ArticleComment)
                {
                    Comment.Delete(DomainName);
                }
                // Images are handled before parts because an image can refer to a part through its
                // ArticlePart reference.
                var ArticleImage = Model<ArticleImage>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
                foreach (var image in ArticleImage)
                {
                    // Each file is removed before its row, using the stored file name under the
                    // database's image folder. File.Delete does nothing when the file is already
                    // gone, but it throws when the folder itself is missing. A throw stops the
                    // loop with that image's row still present.
                    System.IO.File.Delete(Path.Combine(HostContext.GetArticleImagesFolderPath(DomainName), image.ImagesPath));
                    image.Delete(DomainName);
                }
                // Tags, parts and page links own no files, so only their rows are deleted.
                var ArticleTag = Model<ArticleTag>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
                foreach (var tag in ArticleTag)
                {
                    tag.Delete(DomainName);
                }
                var ArticlePart = Model<ArticlePart>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
                foreach (var part in ArticlePart)
                {
                    part.Delete(DomainName);
                }
                var ArticlePage = Model<ArticlePage>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
                foreach (var articlePage in ArticlePage)
                {
                    articlePage.Delete(DomainName);
                }
                #endregion


                // Deleted last, after every child row found above is gone.
                Article.Delete(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Deleted"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Delete.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ArticleId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                // An unknown article id is reported with the text "This part is not exist".
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This part is not exist"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Renders a full page. A missing login or a profile without any Articles permission is
        /// redirected to Home/Login instead of receiving a card.
        /// </summary>
        public IActionResult ArticleLogs()
        {
            string SessionId = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            if (UserProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }
            // Derived only after the login check because the redirect needs nothing from it.
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            // Any permission row on the Articles page is enough to view the logs. A count of 0
            // means the profile has none.
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                return RedirectToAction("Login", "Home");
            }
            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName,
            };
            // All log rows are loaded and then filtered in memory. A row is kept when its
            // ActionName or Title contains "Article", with an ordinal, case-sensitive match. Every
            // action in this controller begins with "Article", so their rows always match through
            // ActionName.
            var Logs = Model<UserLog>.Get(DomainName).Where(log => log.ActionName.Contains("Article") || log.Title.Contains("Article")).ToList();
            model.ModelList.AddRange(Logs);
            // The shared Logs view receives the filtered rows in model.ModelList.
            return View("/Areas/Administrator/Views/Shared/pages/Logs.cshtml", model);
        }

        #region Part
        /// <summary>
        /// Renders the part editor fragment. The article's images go into FilterView.ModelList so a
        /// new part can be tied to one of them, and FilterView.Id carries the article id for the
        /// form.
        /// </summary>
        public IActionResult ArticleParts(int ArticleId)
        {
            string SessionId = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            // Viewing needs any permission on the Articles page rather than one specific code.
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            // Lists every image of the article, including images already linked to a part.
            var ArticleImage = Model<ArticleImage>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
            // FilterView.Id is the only way the view learns the article id. The images are added
            // to FilterView's own list.
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            model.FilterView.ModelList.AddRange(ArticleImage);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_Parts.cshtml", model);
        }
        /// <summary>
        /// Renders the article's saved parts in OrderBy order, along with its images for display.
        /// </summary>
        public IActionResult ArticlePartsArchive(int ArticleId)
        {
            string SessionId = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            // Here the article id and the image list again travel in FilterView, as in
            // ArticleParts.
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };

            var ArticleImage = Model<ArticleImage>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
            model.FilterView.ModelList.AddRange(ArticleImage);

            // The join on the article id lets the Where clause filter on a.Article.ArticleId.
            // Sorting runs in memory after ToModelList and is ascending, which matches the numbers
            // from 1 that ArticlePartsSort writes.
            var ArticlePart = Model<ArticlePart>.Join<Article>(ap => ap.Article.ArticleId, p => p.ArticleId)
                .Where(a => a.Article.ArticleId == ArticleId)
                .ToModelList(DomainName).OrderBy(a => a.OrderBy).ToList();
            // Parts go into model.ModelList while images go into FilterView.ModelList, so the view
            // reads the two lists from different places.
            model.ModelList.AddRange(ArticlePart);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_PartsArchive.cshtml", model);
        }
        /// <summary>
        /// Adds one new part to an article; it never edits a stored part. Add, Edit or super-admin
        /// is enough.
        /// </summary>
        public IActionResult ArticlePartsSave(IFormCollection form)
        {
            string SessionId = "";
            string Message = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // Holding either code suffices, because this action only creates parts and has no
            // separate branch for updates.
            GroupPermission? PagePermissionAdd = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Add.ToString()).FirstOrDefault();
            GroupPermission? PagePermissionEdit = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();

            if (PagePermissionAdd == null && PagePermissionEdit == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }

            // The form has a separate field for each part type. The switch below picks which of
            // them becomes the stored text.
            int ArticleId = Convert.ToInt32(form["ArticleId"]);
            string Part_Type = form["PartType"];
            string Text = form["Text"];
            string Instagram = form["Instagram"];
            string Facebook = form["Facebook"];
            string Blockquote = form["BlockQuote"];
            string Youtube = form["Youtube"];
            string Right = form["Right"];
            string Left = form["Left"];
            string Twitter = form["Twitter"];
            // Set only after an image id has been read. It decides whether the chosen image is
            // linked to the new part once the part is saved.
            bool Is_Image = false;
            int ImageId = 0;
            string TextRightImage = form["TextRightImage"];
            string TextLeftImage = form["TextLeftImage"];
            string OnlyImage = form["OnlyImage"];
            // The PartType name selects the source field. Example: "Youtube" stores the Youtube
            // field as the text, and "TextRight" stores Right and reads the image id from
            // TextRightImage. Any other type keeps the plain Text field. Only TextRight, TextLeft
            // and Image read an image id.
            switch (Part_Type)
            {
                case nameof(PartType.Instagram): Text = Instagram; break;
                case nameof(PartType.Facebook): Text = Facebook; break;
                case nameof(PartType.Twitter): Text = Twitter; break;
                case nameof(PartType.Youtube): Text = Youtube; break;
                case nameof(PartType.BlockQuote): Text = Blockquote; break;
                // A missing image field converts to 0, which the image check below turns into the
                // "Please select an image" line.
                case nameof(PartType.TextRight): Text = Right; ImageId = Convert.ToInt32(TextRightImage); break;
                case nameof(PartType.TextLeft): Text = Left; ImageId = Convert.ToInt32(TextLeftImage); break;
                case nameof(PartType.Image): ImageId = Convert.ToInt32(OnlyImage); break;
            }
            // This rule reads the raw Right, Left and OnlyImage fields whatever the type is. If
            // any of them has text, an image id must have been read. Example: "TextLeft" with Left
            // "abc" and TextLeftImage "8" passes with ImageId 8 and sets Is_Image. With ImageId 0
            // the error line is added instead.
            if (!string.IsNullOrEmpty(Right) || !string.IsNullOrEmpty(Left) || !string.IsNullOrEmpty(OnlyImage))
            {
                if (ImageId == 0)
                {
                    ErrorMessage += Translation.Translate(Dictionary, "Please select an image") + "<br />";
                }
                else
                {
                    Is_Image = true;
                }
            }
            // Image parts may have empty text. Every other type needs text after the switch has
            // picked its field.
            if (string.IsNullOrEmpty(Text) && !(Part_Type == nameof(PartType.Image)))
            {
                ErrorMessage += Translation.Translate(Dictionary, "Text is empty") + "<br />";
            }

            if (string.IsNullOrEmpty(ErrorMessage))
            {
                // ArticleId is expected to name a stored article. The loaded object is only used
                // to set the part's and the image's Article reference.
                var _article = Model<Article>.GetbyId(DomainName, ArticleId);
                var Part = new ArticlePart
                {
                    PartType = Part_Type,
                    Article = _article,
                    ArticleText = Text
                };
                // Saving first yields PartId, which the image link below needs.
                int PartId = Part.Save(DomainName);
                //Save Image
                if (Is_Image)
                {
                    // The part is reloaded by id so the image refers to the stored row. The image
                    // also gets its Article set, which is how it shows among the article's images.
                    var _part = Model<ArticlePart>.GetbyId(DomainName, PartId);
                    var image = Model<ArticleImage>.GetbyId(DomainName, ImageId);
                    // ArticlePart holds a single reference, so an image already tied to another
                    // part moves to this one.
                    image.ArticlePart = _part;
                    image.Article = _article;
                    image.Save(DomainName);
                }

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Added"));

                // The log records the article id, not the id of the new part.
                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.New.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ArticleId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), ErrorMessage);
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Deletes one part by its id, given as ItemId. Needs Delete or super-admin.
        /// </summary>
        public IActionResult ArticlePartsDelete(int ItemId)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // Deleting a part removes the part row and unlinks the images linked to it, so they
            // are back in the gallery.
            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            // A count query confirms the part exists first, so an unknown id only returns the
            // "This part is not exist" card.
            if (Model<ArticlePart>.GetCount(DomainName, a => a.PartId == ItemId) != 0)
            {
                var Part = Model<ArticlePart>.GetbyId(DomainName, ItemId);
                // The unlink runs before Part.Delete, so no image refers to a part row that has
                // already gone. The image files and rows stay.
                foreach (var image in Model<ArticleImage>.Get(DomainName, a => a.ArticlePart.PartId == ItemId))
                {
                    image.ArticlePart = null;
                    image.Save(DomainName);
                }
                // Removes only the part row, after the images that referred to it have been saved.
                Part.Delete(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Deleted"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Delete.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ItemId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This part is not exist"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Writes OrderBy values 1, 2, 3 and so on to parts in IdList order. Needs Sort or
        /// super-admin. Example: "12,5,9" gives part 12 order 1, part 5 order 2 and part 9 order 3,
        /// and ArticlePartsArchive then shows them in that order.
        /// </summary>
        public IActionResult ArticlePartsSort(IFormCollection form)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Sort.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            var model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName
            };
            string IdList = form["IdList"];
            if (!string.IsNullOrEmpty(IdList))
            {
                // Blank entries are dropped. Each remaining id is expected to name a stored part.
                var IdArray = IdList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                // Counts upward from 1, unlike ArticleSort, which counts down from the article
                // total.
                int orderBy = 1;

                foreach (var Id in IdArray)
                {
                    var Part = Model<ArticlePart>.GetbyId(DomainName, Convert.ToInt32(Id));
                    Part.OrderBy = orderBy;
                    Part.Save(DomainName);

                    orderBy++;
                }
                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Sort.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = IdList
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "Failed! Order of List does not changed!"));
            }
            return Content(Message, "text/html");
        }
        #endregion

        #region Tag
        /// <summary>
        /// Renders the tag editor fragment, with the article's current tags in model.ModelList and
        /// the article id in FilterView.Id.
        /// </summary>
        public IActionResult ArticleTags(int ArticleId)
        {
            string SessionId ="";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            // Any Articles permission lets the user see the tags. Adding or removing one is
            // checked separately.
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            // The join ties each tag to its article, so the filter on a.Article.ArticleId runs
            // inside the query instead of in memory.
            var ArticleTag = Model<ArticleTag>.Join<Article>(ap => ap.Article.ArticleId, p => p.ArticleId).Where(a => a.Article.ArticleId == ArticleId).ToModelList(DomainName);
            model.ModelList.AddRange(ArticleTag);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_Tags.cshtml", model);
        }
        /// <summary>
        /// Loads the same tag list as ArticleTags and differs only in the view it renders.
        /// </summary>
        public IActionResult ArticleTagsArchive(int ArticleId)
        {
            string SessionId ="";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            var ArticleTag = Model<ArticleTag>.Join<Article>(ap => ap.Article.ArticleId, p => p.ArticleId).Where(a => a.Article.ArticleId == ArticleId).ToModelList(DomainName);
            model.ModelList.AddRange(ArticleTag);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_TagsArchive.cshtml", model);
        }
        /// <summary>
        /// Attaches one text tag to an article. Needs Add, Edit or super-admin.
        /// </summary>
        public IActionResult ArticleTagsSave(IFormCollection form)
        {
            string SessionId ="";
            string Message = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermissionAdd = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Add.ToString()).FirstOrDefault();
            GroupPermission? PagePermissionEdit = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();

            if (PagePermissionAdd == null && PagePermissionEdit == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName
            };
            // Named Id here, but it reads the same ArticleId field as the other forms. A missing
            // field gives 0.
            int Id = Convert.ToInt32(form["ArticleId"]);
            string TextTag = form["TextTag"];

            // ErrorMessage only acts as a flag here. When the tag is empty, the reply is the "Tag
            // is empty" card built in the else branch, and the text stored in ErrorMessage is
            // never shown.
            if (string.IsNullOrEmpty(TextTag))
            {
                ErrorMessage += Translation.Translate(Dictionary, "This article does not exist") + "<br />";
            }
            if (string.IsNullOrEmpty(ErrorMessage))
            {
                // Loaded before the duplicate check and used only when a new tag is created.
                var _article = Model<Article>.GetbyId(DomainName, Id);
                // Duplicates are refused per article by matching the tag text exactly. The same
                // text may therefore be attached to several different articles.
                if (Model<ArticleTag>.GetCount(DomainName, a => a.TextTag == TextTag && a.Article.ArticleId == Id) == 0)
                {
                    var Tag = new ArticleTag
                    {
                        TextTag = TextTag,
                        Article = _article
                    };
                    Tag.Save(DomainName);

                    Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Added"));

                    // Logged as New with the article id. The new tag's id is not recorded.
                    var Log = new UserLog
                    {
                        Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.New.ToString(),
                        ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                        ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                        Parameters = Id.ToString()
                    };
                    Log.Save(DomainName);
                }
                else
                {
                    Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This tag is already exist"));
                }
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "Tag is empty"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Deletes one tag row by its tag id. Needs Delete or super-admin.
        /// </summary>
        public IActionResult ArticleTagsDelete(int ItemId)
        {
            string SessionId ="";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName
            };
            // The count confirms the tag exists before it is loaded, so an unknown id only yields
            // the "This tag is not exist" card.
            if (Model<ArticleTag>.GetCount(DomainName, a => a.TagId == ItemId) != 0)
            {
                var _tag = Model<ArticleTag>.GetbyId(DomainName, ItemId);
                _tag.Delete(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Deleted"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Delete.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ItemId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This tag is not exist"));
            }
            return Content(Message, "text/html");
        }
        #endregion

        #region Images
        /// <summary>
        /// Renders the image upload fragment. The model carries only the article id in
        /// FilterView.Id and no image list.
        /// </summary>
        public IActionResult ArticleImages(int ArticleId)
        {
            string SessionId = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };

            return View("/Areas/Administrator/Views/Shared/forms/Article/_Images.cshtml", model);
        }
        /// <summary>
        /// Lists the article's images in ascending OrderBy, the numbers that ArticleImagesSort
        /// writes.
        /// </summary>
        public IActionResult ArticleImagesArchive(int ArticleId)
        {
            string SessionId = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            // The join and the article filter run in the query. The sort by OrderBy runs in memory
            // after ToModelList.
            var Images = Model<ArticleImage>.Join<Article>(ap => ap.Article.ArticleId, p => p.ArticleId).Where(a => a.Article.ArticleId == ArticleId).ToModelList(DomainName).OrderBy(a => a.OrderBy).ToList();
            model.ModelList.AddRange(Images);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_ImagesArchive.cshtml", model);
        }
        /// <summary>
        /// Deletes one image file and its row. Needs Delete or super-admin. The image's link to a
        /// part is stored on the image, so it disappears with the row.
        /// </summary>
        public IActionResult ArticleImagesDelete(int ItemId)
        {
            string SessionId ="";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = DomainName
            };
            // Existence is checked by count first. An unknown id gets the "This image is not
            // exist" card and no file is touched.
            if (Model<ArticleImage>.GetCount(DomainName, a => a.ImageId == ItemId) != 0)
            {
                var Image = Model<ArticleImage>.GetbyId(DomainName, ItemId);
                // ImagesPath holds a file name relative to the database's image folder, as written
                // by ArticleImagesUpload.
                string FullPath = Path.Combine(HostContext.GetArticleImagesFolderPath(DomainName), Image.ImagesPath);
                // The file is deleted before the row. If File.Delete throws, the row stays and no
                // log is written.
                System.IO.File.Delete(FullPath);
                Image.Delete(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Deleted"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Delete.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ItemId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This image is not exist"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Applies the same numbering as ArticlePartsSort to images: the first id in IdList gets 1.
        /// Needs Sort or super-admin.
        /// </summary>
        public IActionResult ArticleImagesSort(IFormCollection form)
        {
            string SessionId ="";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Sort.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            string IdList = form["IdList"];
            if (!string.IsNullOrEmpty(IdList))
            {
                // Example: "20,18" gives image 20 order 1 and image 18 order 2. Each id is
                // expected to name a stored image.
                var IdArray = IdList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                int orderBy = 1;

                foreach (var Id in IdArray)
                {
                    var Image = Model<ArticleImage>.GetbyId(DomainName, Convert.ToInt32(Id));
                    Image.OrderBy = orderBy;
                    Image.Save(DomainName);

                    orderBy++;
                }
                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Sort.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = IdList
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "Failed! Order of List does not changed!"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Makes one image the default for an article. Needs the Status permission or super-admin.
        /// </summary>
        public IActionResult ArticleImagesPin(int ArticleId, int ImageId)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            // Status, the code used for activation, is also the right for choosing the default
            // image.
            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Status.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }

            // Whether the pin can go ahead is judged by the image alone. ArticleId only selects
            // which images are cleared.
            var Image = Model<ArticleImage>.GetbyId(DomainName, ImageId);
            if (Image != null)
            {
                // Every image of ArticleId is cleared and saved first, and then the chosen one is
                // set. The order matters: if the chosen image is in the list, the loop saves it as
                // false, and only the later save of the separately loaded Image leaves it true.
                var Images = Model<ArticleImage>.Get(DomainName, a => a.Article.ArticleId == ArticleId);
                foreach (var img in Images)
                {
                    img.IsDefault = false;
                    img.Save(DomainName);
                }
                Image.IsDefault = true;
                Image.Save(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Updated"));

                // The log records the article id. Which image became the default is not stored.
                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Status.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ArticleId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                // An unknown ImageId is reported with the article-not-found text.
                Message = MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This article does not exist"));
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Stores one uploaded image file for an article and creates its row, answering with JSON
        /// instead of an HTML card. Needs Add, Edit or super-admin.
        /// </summary>
        public JsonResult ArticleImagesUpload(IFormFile postedFile, IFormCollection form)
        {
            string SessionId = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                // Returns an untranslated JSON object, since no profile language is known yet.
                return Json(new { Status = false, Message = "Failed! Please, Refresh Page and Login!" });
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermissionAdd = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Add.ToString()).FirstOrDefault();
            GroupPermission? PagePermissionEdit = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();

            if (PagePermissionAdd == null && PagePermissionEdit == null && UserProfile.IsSuperAdmin == false)
            {
                // The denial message is translated and sent as a JSON object with Status false,
                // not as a card.
                return Json(new { Status = false, Message = Translation.Translate(Dictionary, "You have no right to view this page!") });
            }
            // A missing ArticleId field gives 0.
            int ArticleId = Convert.ToInt32(form["ArticleId"]);
            // A request without a file gets a Status false object with a fixed message.
            if (postedFile != null)
            {
                //Save Image
                string Extension = Path.GetExtension(postedFile.FileName).ToLower();
                var Status = new { Status = true };
                // Compared with the lower-cased extension, so "Photo.JPG" passes as ".jpg". Only
                // the file name is checked, not the file's content.
                string[] AllowExt = new string[] { ".png", ".jpg", ".jpeg", ".bmp" , ".webp"};

                if(AllowExt.Contains(Extension) == false)
                {
                    var Message = MessageCard.ErrorMessage("Attention", "Image Extension is Not AllowedImage");
                    Status = new { Status = false };
                    // For a rejected extension, the JSON body is the error card's HTML as a string
                    // rather than an object with a Status field.
                    return Json(Message);
                }

                // ArticleId is expected to name a stored article, because its title is read to
                // build the file name.
                var _article = Model<Article>.GetbyId(DomainName, ArticleId);
                // The permalink is built with the "en-US" culture here and on article creation, so
                // both names follow the same rules.
                string ImagesName = Collection.PermalinkCreator(_article.ArticleTitle, "en-US");
                int imageCount = Model<ArticleImage>.GetCount(DomainName, a => a.Article.ArticleId == ArticleId);
                // The file name is the title permalink, then the current image count plus one,
                // then the lower-cased extension. A title that becomes "my-article" and already
                // has 2 images gives "my-article3.jpg". FileMode.Create replaces any file that
                // already has that name, so the number goes up while a file of that name exists.
                while (System.IO.File.Exists(Path.Combine(HostContext.GetArticleImagesFolderPath(DomainName), ImagesName + (imageCount + 1).ToString() + Extension)))
                {
                    imageCount++;
                }
                ImagesName = ImagesName + (imageCount + 1).ToString() + Extension;

                // FileMode.Create creates the file, or truncates one that already exists. The
                // using block disposes the stream, so the file is closed before its row is saved.
                using (FileStream stream = new FileStream(Path.Combine(HostContext.GetArticleImagesFolderPath(DomainName), ImagesName), FileMode.Create, FileAccess.Write))
                {
                    postedFile.CopyTo(stream);
                }
                // The row stores only the bare file name, and IsActive is set to true. IsDefault
                // is not set here; ArticleImagesPin sets it later.
                var _image = new ArticleImage
                {
                    Article = _article,
                    ImagesPath = ImagesName,
                    IsActive = true
                };
                // Save returns the new image id, which the log parameters include.
                int ImageId = _image.Save(DomainName);

                // Parameters records both ids, for example "ArticleId=4, ImageId=17".
                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.ImagesUpload.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = "ArticleId=" + ArticleId.ToString() + ", ImageId=" + ImageId.ToString()
                };
                Log.Save(DomainName);
                // The success reply is the object { Status = true } serialized by Json.
                return Json(Status);
            }
            else
            {
                var Status = new { Status = false, Message = "File upload failed.", ErrorCode = "relevant_error_code" };
                return Json(Status);
            }
        }
        #endregion

        #region Comments
        /// <summary>
        /// Renders the comments fragment with only the article id in FilterView.Id and no comment
        /// list.
        /// </summary>
        public IActionResult ArticleComments(int ArticleId)
        {
            string SessionId = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };


            return View("/Areas/Administrator/Views/Shared/forms/Article/_Comments.cshtml", model);
        }
        /// <summary>
        /// Lists the article's comments through the join, in whatever order the query returns them,
        /// since no OrderBy is applied.
        /// </summary>
        public IActionResult ArticleCommentsArchive(int ArticleId)
        {
            string SessionId ="";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            // The join on the article id lets the filter on a.Article.ArticleId run inside the
            // query.
            var Comments = Model<ArticleComment>.Join<Article>(ap => ap.Article.ArticleId, p => p.ArticleId).Where(a => a.Article.ArticleId == ArticleId).ToModelList(DomainName);
            model.ModelList.AddRange(Comments);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_CommentsArchive.cshtml", model);
        }
        /// <summary>
        /// Deletes one comment by its id. Needs Delete or super-admin.
        /// </summary>
        public IActionResult ArticleCommentsDelete(int ItemId)
        {
            string SessionId ="";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            // The count confirms the comment exists first. An unknown id yields the "This comment
            // is not exist" card.
            if (Model<ArticleComment>.GetCount(DomainName, a => a.CommentId == ItemId) != 0)
            {
                var _comment = Model<ArticleComment>.GetbyId(DomainName, ItemId);
                _comment.Delete(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Deleted"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Delete.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ItemId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This comment is not exist"));
            }
            return Content(Message, "text/html");
        }
        #endregion

        #region Page Connect
        /// <summary>
        /// Renders the page-link form. Every Page row of the database is offered in
        /// FilterView.ModelList, including pages already linked to this article.
        /// </summary>
        public IActionResult ArticlePages(int ArticleId)
        {
            string SessionId ="";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            // All pages are loaded with no filter.
            var pages = Model<DrabeniaClassLibrary.Models.Drabenia.Page>.Get(DomainName);
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            model.FilterView.ModelList.AddRange(pages);
            return View("/Areas/Administrator/Views/Shared/forms/Article/_Pages.cshtml", model);
        }
        /// <summary>
        /// Lists the article's current page links. Each link row comes with the page it points to.
        /// </summary>
        public IActionResult ArticlePagesArchive(int ArticleId)
        {
            string SessionId = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                ErrorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(ErrorMessage, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");
            if (AdminPagePermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                ErrorMessage += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(ErrorMessage, "text/html");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = DomainName
            };
            model.FilterView = new FilterViewModel
            {
                Id = ArticleId,
            };
            // Joins the link rows to Page on Page.Id so each listed link carries its page. The
            // filter keeps only this article's links.
            var ArticlePage = Model<ArticlePage>.Join<DrabeniaClassLibrary.Models.Drabenia.Page>(ap => ap.Page.Id, p => p.Id).Where(a => a.Article.ArticleId == ArticleId).ToModelList(DomainName);

            model.ModelList.AddRange(ArticlePage);

            return View("/Areas/Administrator/Views/Shared/forms/Article/_PagesArchive.cshtml", model);
        }
        /// <summary>
        /// Links one page to an article. Needs Add, Edit or super-admin.
        /// </summary>
        public IActionResult ArticlePagesSave(IFormCollection form)
        {
            string SessionId = "";
            string Message = "";
            string ErrorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermissionAdd = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Add.ToString()).FirstOrDefault();
            GroupPermission? PagePermissionEdit = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();

            if (PagePermissionAdd == null && PagePermissionEdit == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            // Missing ArticleId or PageId fields convert to 0.
            int Id = Convert.ToInt32(form["ArticleId"]);
            int PageId = Convert.ToInt32(form["PageId"]);

            // A PageId of 0 means no page was chosen and adds the "Please select a Page" line.
            if (PageId == 0)
            {
                ErrorMessage += Translation.Translate(Dictionary, "Please select a Page") + "<br />";
            }
            if (string.IsNullOrEmpty(ErrorMessage))
            {
                // A page can be linked to an article only once: the pair of page id and article id
                // must not already exist.
                if (Model<ArticlePage>.GetCount(DomainName, p => p.Page.Id == PageId && p.Article.ArticleId == Id) == 0)
                {
                    // Both rows are loaded only after the link is known to be new, and only to set
                    // the references on the link.
                    var _article = Model<Article>.GetbyId(DomainName, Id);
                    var _page = Model<DrabeniaClassLibrary.Models.Drabenia.Page>.GetbyId(DomainName, PageId);
                    var Page_Article = new ArticlePage
                    {
                        Page = _page,
                        Article = _article
                    };
                    Page_Article.Save(DomainName);

                    Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Added"));

                    var Log = new UserLog
                    {
                        Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.New.ToString(),
                        ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                        ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                        Parameters = Id.ToString()
                    };
                    Log.Save(DomainName);
                }
                else
                {
                    Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This page is already exist in this article"));
                }
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), ErrorMessage);
            }
            return Content(Message, "text/html");
        }
        /// <summary>
        /// Removes one article-page link by its link id. The page and article rows themselves stay.
        /// </summary>
        public IActionResult ArticlePagesDelete(int ItemId)
        {
            string SessionId = "";
            string Message = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var Document = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language));
            var Dictionary = Document.GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Articles");

            GroupPermission? PagePermission = AdminPagePermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();

            if (PagePermission == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Attention"), Translation.Translate(Dictionary, "You have no right to view this page!"));
                return Content(Message, "text/html");
            }
            // The count confirms the link exists before it is loaded. An unknown id yields the
            // "This page is not exist" card.
            if (Model<ArticlePage>.GetCount(DomainName, a => a.ArticlePageId == ItemId) != 0)
            {
                var Page_Article = Model<ArticlePage>.GetbyId(DomainName, ItemId);
                Page_Article.Delete(DomainName);

                Message += MessageCard.SuccessfullyMessage(Translation.Translate(Dictionary, "Success"), Translation.Translate(Dictionary, "Successfully Deleted"));

                var Log = new UserLog
                {
                    Session = Session.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Delete.ToString(),
                    ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = ItemId.ToString()
                };
                Log.Save(DomainName);
            }
            else
            {
                Message += MessageCard.ErrorMessage(Translation.Translate(Dictionary, "Fail"), Translation.Translate(Dictionary, "This page is not exist"));
            }
            return Content(Message, "text/html");
        }
        #endregion
    }
}
