#nullable disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaGlobalization;
using Microsoft.AspNetCore.Http;
using Drabenia.Models;
using Drabenia.Messages;
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Areas.Administrator.HtmlModels;

namespace Drabenia.Areas.Administrator.Controllers
{
    /// <summary>
    /// Holds no fields of its own. Each action rebuilds its whole context from the request, using
    /// the host name, the profile found by Authentication.GetUserProfile and the route values.
    /// Actions therefore share state only through the tenant database and the image folder on disk,
    /// and can be called in any order.
    /// </summary>
    public class TrainingProgramsController : Controller
    {
        #region  TrainingProgram
        /// <summary>
        /// Creates a program when the posted ProgramId is 0 and updates the stored row otherwise.
        /// The outer gate admits a user who holds either insert or update, and each branch then
        /// re-checks the one code it needs. A user with only update who posts ProgramId 0 therefore
        /// passes the first gate but is refused inside the create branch.
        /// </summary>
        public IActionResult TrainingProgramSave(IFormCollection form)
        {
            // Filled by GetUserProfile through the ref parameter. It is later used to find the
            // Session row that each UserLog written by this action is attached to.
            string SessionId = "";
            string message = "";
            string errorMessage = "";
            // A null profile means no signed-in user. The answer is an English error card,
            // returned before any database or translation work, because the translation file is
            // chosen from the profile's Language.
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            // The request host name selects the tenant database. Every later model call receives
            // this name, so the same action reads and writes a different database for each host it
            // is served under.
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            // Loads the translation file for this database and the user's language and turns it
            // into a key-to-text map restricted to the system message list. Translation.Translate
            // later looks the English message keys up in this map.
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            // The permission rows the user holds on the "TrainingPrograms" admin page. Actions
            // compare each row's PermissonCode with the name of a Permissions enum member, such as
            // "insert", "update", "delete", "active" or "sort".
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            // Denies only when the user has neither insert nor update and IsSuperAdmin is not
            // true. Comparing with != true treats a null IsSuperAdmin the same as false.
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin!=true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            AdminViewModel model = new AdminViewModel { UserProfile = currentUser, AdminPages = pagePermissions, AdminPagePermissions = currentPermissions, DomainName = CrmDomainName };
            // The controller and action names come from the route values. They are stored on the
            // log row written below, which TrainingProgramLogs later filters by ActionName.
            string action = this.ControllerContext.RouteData.Values["action"].ToString(), controller = this.ControllerContext.RouteData.Values["controller"].ToString();
            // ProgramId 0 selects the create branch. A missing field also gives 0, because the
            // value converts to a null string and Convert.ToInt32 returns 0 for null, while a
            // non-numeric value throws.
            int ProgramId = Convert.ToInt32(form["ProgramId"]);            
            string ProgramTitle = form["ProgramTitle"];
            string Description = form["Description"];
            string Keywords = form["Keywords"];
            string Summary = form["Summary"];
            // Convert.ToBoolean accepts "true" or "false" in any letter case and returns false for
            // a missing field. Any other text throws a FormatException.
            bool IsFixed = Convert.ToBoolean(form["IsFixed"]);
            bool IsHomePage = Convert.ToBoolean(form["IsHomePage"]);

            // The title is the only required field. Each failed check appends a translated line
            // and a <br /> to errorMessage, and an empty errorMessage means the input passed
            // validation.
            if (string.IsNullOrEmpty(ProgramTitle))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Training Program Title is Empty") + "<br />";
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                if (ProgramId == 0)
                {
                    // Narrows the earlier gate to the insert code for the create path.
                    if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() != null || currentUser.IsSuperAdmin == true)
                    {
                        // The permalink is derived from the title with the en-US culture, and
                        // uniqueness is checked on the permalink rather than on the title. Two
                        // different titles that produce the same permalink are therefore treated
                        // as the same program and the second is refused.
                        string Permalink = Collection.PermalinkCreator(ProgramTitle, "en-US");
                        if (TrainingProgram.GetCount(CrmDomainName, a => a.Permalink == Permalink) == 0)
                        {
                            TrainingProgram trainingProgram = new TrainingProgram {
                                ProgramTitle = ProgramTitle,
                                Description = Description,
                                Keywords = Keywords,
                                Summary = Summary,
                                IsFixed = IsFixed,
                                IsHomePage = IsHomePage,
                                Permalink = Permalink,
                                UserProfile = currentUser
                            };
                            // The first Save returns the id of the new row. The object is then
                            // given that id and an OrderBy equal to it and saved again, so a
                            // program created as id 42 starts with OrderBy 42 until
                            // TrainingProgramSort renumbers it.
                            ProgramId = trainingProgram.Save(CrmDomainName);
                            trainingProgram.ProgramId = ProgramId;
                            trainingProgram.OrderBy = ProgramId;
                            trainingProgram.Save(CrmDomainName);
                            message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Added"));
                            // The log row points at the Session whose code matches SessionId;
                            // FirstOrDefault leaves Session null if no such row is found. Title is
                            // the LogType name and Parameters holds the program id.
                            UserLog log = new UserLog {
                                Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.insert.ToString(), ControllerName = controller, ActionName = action, Parameters = ProgramId.ToString()
                            };
                            log.Save(CrmDomainName);
                        }
                        else
                        {
                            // Reached when another program already uses the permalink; nothing is
                            // saved and no log row is written.
                            message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This Training Program is already exists"));
                        }
                    }
                    else
                    {
                        // Reached only by a user who is not a super admin and holds update but not
                        // insert, yet posted ProgramId 0. Unlike the top gate, this card is not
                        // translated.
                        message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                    }
                }
                else 
                {
                    // Narrows the earlier gate to the update code for the edit path.
                    if (currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() != null || currentUser.IsSuperAdmin == true)
                    {
                        // The update reloads the stored row and overwrites only the editable
                        // fields. Permalink and OrderBy keep their stored values, so renaming a
                        // program does not change its permalink.
                        TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                        trainingProgram.ProgramTitle = ProgramTitle;
                        trainingProgram.Description = Description;
                        trainingProgram.Keywords = Keywords;
                        trainingProgram.Summary = Summary;
                        trainingProgram.IsFixed = IsFixed;
                        trainingProgram.IsHomePage = IsHomePage;                        
                        trainingProgram.Save(CrmDomainName);
                        message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                        UserLog log = new UserLog {
                            Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                            Title = LogType.update.ToString(), ControllerName = controller, ActionName = action, Parameters = ProgramId.ToString()
                        };
                        log.Save(CrmDomainName);
                    }
                    else
                    {
                        message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                    }
                }
            }
            else
            {
                // All validation failures are shown together in one error card, one message per
                // line.
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), errorMessage);
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Flips the program's IsActive flag and logs the change. The gate checks the "active"
        /// code, so holding insert or update rights alone does not allow toggling.
        /// </summary>
        public IActionResult TrainingProgramActivate(int ProgramId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.active.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // An id of 0 is answered as "does not exist" without a database lookup.
            if (ProgramId != 0)
            {
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                // A null from GetbyId covers ids that are not in the tenant database.
                if (trainingProgram != null)
                {
                    // IsActive is a nullable bool. True becomes false and false becomes true,
                    // while null stays null, so a program stored with no value is saved unchanged
                    // and still reported as updated.
                    trainingProgram.IsActive = trainingProgram.IsActive == null ? null : !trainingProgram.IsActive;
                    trainingProgram.Save(CrmDomainName);
                    message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                    // Logged with LogType.Active, and the program id is stored as Parameters.
                    UserLog log = new UserLog {
                        Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.Active.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ProgramId.ToString()
                    };
                    log.Save(CrmDomainName);
                }
                else
                {
                    // Uses plain assignment rather than +=; message is still empty at this point,
                    // so the result is the same single card.
                    message = MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This Training Program does not exist"));
                }
            }
            else
            {
                message = MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This Training Program does not exist"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Same flow as TrainingProgramActivate, but it flips IsFixed and logs LogType.Fixed. It is
        /// also gated by the "active" code rather than a code of its own.
        /// </summary>
        public IActionResult TrainingProgramFixed(int ProgramId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.active.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            if (ProgramId != 0)
            {
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                if (trainingProgram != null)
                {
                    // The same nullable toggle as for IsActive: true and false swap, and null is
                    // kept.
                    trainingProgram.IsFixed = trainingProgram.IsFixed == null ? null : !trainingProgram.IsFixed;
                    trainingProgram.Save(CrmDomainName);
                    message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                    UserLog log = new UserLog {
                        Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.Fixed.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ProgramId.ToString()
                    };
                    log.Save(CrmDomainName);
                }
                else
                {
                    message = MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This Training Program does not exist"));
                }
            }
            else
            {
                message = MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This Training Program does not exist"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Stores a new display order for programs from a comma-separated id list, posted in the
        /// order the user arranged them. It requires the "sort" code and writes one log row for the
        /// whole list.
        /// </summary>
        public IActionResult TrainingProgramSort(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.sort.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                AdminPagePermissions = currentPermissions,
                DomainName = CrmDomainName
            };
            string IdList = form["IdList"];
            if (!string.IsNullOrEmpty(IdList))
            {
                // RemoveEmptyEntries drops blank entries, so "7,3," gives two ids. A non-numeric
                // entry makes Convert.ToInt32 throw after any earlier ids in the list have already
                // been saved.
                List<string> IdArray = IdList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                // Numbering starts at the total program count and goes down, so the first id in
                // the list gets the highest OrderBy. With 5 programs and IdList "7,3,9", program 7
                // gets 5, program 3 gets 4 and program 9 gets 3.
                int orderInt = TrainingProgram.GetCount(CrmDomainName);
                foreach (string Id in IdArray)
                {
                    // Each id is loaded, numbered and saved one at a time. Programs missing from
                    // the list keep their old OrderBy, so a partial list can produce values that
                    // tie with unlisted programs.
                    TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, Convert.ToInt32(Id));
                    trainingProgram.OrderBy = orderInt;
                    trainingProgram.Save(CrmDomainName);
                    orderInt--;
                }
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                // The raw IdList string is logged as Parameters, so the submitted order can be
                // read back from the log.
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Sort.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = IdList
                };
                log.Save(CrmDomainName);
            }
            else
            {
                // An empty or missing IdList is reported as an unchanged order, and nothing is
                // saved.
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "Failed! Order of List does not changed!"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Deletes a program together with its dependent rows and image files. It requires only the
        /// "delete" code, which covers removing every child listed below.
        /// </summary>
        public IActionResult TrainingProgramDelete(int ProgramId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // The GetCount check guards the GetbyId call, and an unknown id gets a "not exist"
            // card instead.
            if (TrainingProgram.GetCount(CrmDomainName, a => a.ProgramId == ProgramId) != 0)
            {
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                // Children are removed before the program itself: subscriptions of each
                // date/location first, then that date/location, then images, tags, parts and page
                // links. The program row is deleted last.
                List<TrainingProgramDateLocation> dateLocations = TrainingProgramDateLocation.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                foreach (TrainingProgramDateLocation dateLocation in dateLocations)
                {
                    // Subscriptions are attached to a date/location, not to the program, so they
                    // are found by DateLocationId and deleted before their date/location row.
                    List<TrainingProgramSubscription> subscriptions = TrainingProgramSubscription.Get(CrmDomainName, a => a.DateLocation.DateLocationId == dateLocation.DateLocationId);
                    foreach (TrainingProgramSubscription subscription in subscriptions)
                    {
                        subscription.Delete(CrmDomainName);
                    }
                    dateLocation.Delete(CrmDomainName);
                }
                var images = TrainingProgramImage.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                foreach (TrainingProgramImage image in images)
                {
                    // Each image file is removed from the tenant's program image folder before its
                    // row. File.Delete does nothing when the file is already gone, but it throws
                    // when the folder itself is missing, which stops the cascade part way with the
                    // earlier deletions already done.
                    System.IO.File.Delete(System.IO.Path.Combine(HostContext.GetProgramImagesFolderPath(CrmDomainName), image.ImagesPath));
                    image.Delete(CrmDomainName);
                }
                var tags = TrainingProgramTag.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                foreach (TrainingProgramTag tag in tags)
                {
                    tag.Delete(CrmDomainName);
                }
                var parts = TrainingProgramPart.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                foreach (TrainingProgramPart part in parts)
                {
                    part.Delete(CrmDomainName);
                }
                var pages = TrainingProgramPage.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                foreach (TrainingProgramPage page in pages)
                {
                    page.Delete(CrmDomainName);
                }
                // The program row goes last, followed by the success card and a delete log row
                // that carries the program id.
                trainingProgram.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ProgramId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This part is not exist"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Returns a full page of the log rows related to training programs rather than a message
        /// card. When the user is missing or lacks permission, it redirects to Home/Login instead
        /// of returning an error card.
        /// </summary>
        public IActionResult TrainingProgramLogs()
        {
            string SessionId = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
                return RedirectToAction("Login", "Home");
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            // Any permission row on the page is enough to view the logs; a non-super-admin user
            // with no rows is redirected.
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
                return RedirectToAction("Login", "Home");
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                AdminPagePermissions = currentPermissions,
                DomainName = CrmDomainName
            };
            // Keeps log rows whose ActionName or Title contains "TrainingProgram", compared
            // case-sensitively. Every action in this controller has a name that starts with that
            // text, so each log row written here matches through its ActionName.
            List<UserLog> userLogs = UserLog.Get(CrmDomainName).Where(log => log.ActionName.Contains("TrainingProgram") || log.Title.Contains("TrainingProgram")).ToList();
            model.ModelList.AddRange(userLogs);
            // Renders the shared Logs view with the matching rows in ModelList.
            return View("/Areas/Administrator/Views/Shared/pages/Logs.cshtml", model);
        }
        #endregion
        #region TrainingProgramParts
        /// <summary>
        /// Renders the form for adding content parts, and any permission row on the page is enough
        /// to view it. The program's images go into FilterView.ModelList, so TextRight, TextLeft
        /// and Image parts can choose an image by id, which TrainingProgramPartsSave reads back.
        /// </summary>
        public IActionResult TrainingProgramParts(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            // Viewing needs at least one permission row for the page, not a specific code.
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            List<TrainingProgramImage> tpImages = TrainingProgramImage.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
            
            // FilterView.Id carries the program id into the view.
            model.FilterView = new FilterViewModel { Id = ProgramId };
            model.FilterView.ModelList.AddRange(tpImages);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_Parts.cshtml", model);
        }     
        /// <summary>
        /// Lists the program's parts for management, with the program's images also placed in
        /// FilterView.
        /// </summary>
        public IActionResult TrainingProgramPartsArchive(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName,
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            List<TrainingProgramImage> tpImages = TrainingProgramImage.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
            model.FilterView.ModelList.AddRange(tpImages);
            // Parts are joined to their program, filtered to this program and sorted ascending by
            // OrderBy. This matches the 1, 2, 3 numbering written by TrainingProgramPartsSort.
            List<TrainingProgramPart> parts = TrainingProgramPart.Join<TrainingProgram>(ap => ap.TrainingProgram.ProgramId, p => p.ProgramId).Where(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName).OrderBy(a => a.OrderBy).ToList();
            model.ModelList.AddRange(parts);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_PartsArchive.cshtml", model);
        }
        /// <summary>
        /// Adds one content part to a program. PartType decides which posted field becomes the
        /// part's text and, for the types that carry an image, which posted image id gets linked to
        /// the new part.
        /// </summary>
        public IActionResult TrainingProgramPartsSave(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            // Adding a part needs insert or update; both codes are accepted.
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            int ProgramId = Convert.ToInt32(form["ProgramId"]);
            // Each part type posts its text in a field of its own. The switch below copies the
            // matching field into Text, so for a type it does not list, Text keeps the posted
            // "Text" field.
            string partType = form["PartType"];
            string Text = form["Text"];
            string Instagram = form["Instagram"];
            string Facebook = form["Facebook"];
            string BlockQuote = form["BlockQuote"];
            string Youtube = form["Youtube"];
            string Right = form["Right"];
            string Left = form["Left"];
            string Twitter = form["Twitter"];
            bool isSelectedImage = false;
            int SelectedImage = 0;
            string TextRightImage = form["TextRightImage"];
            string TextLeftImage = form["TextLeftImage"];
            string OnlyImage = form["OnlyImage"];
            // For example, "Youtube" takes the Youtube field as its text. "TextRight" takes Right
            // as text and TextRightImage as the image id, and "Image" leaves Text as posted and
            // reads only OnlyImage.
            switch (partType)
            {
                case "Instagram":
                    Text = Instagram;
                    break;
                case "Facebook":
                    Text = Facebook;
                    break;
                case "Twitter":
                    Text = Twitter;
                    break;
                case "Youtube":
                    Text = Youtube;
                    break;
                case "BlockQuote":
                    Text = BlockQuote;
                    break;
                case "TextRight":
                    Text = Right;
                    // Convert.ToInt32 returns 0 for a missing field but throws on an empty or
                    // non-numeric string.
                    SelectedImage = Convert.ToInt32(TextRightImage);
                    break;
                case "TextLeft":
                    Text = Left;
                    SelectedImage = Convert.ToInt32(TextLeftImage);
                    break;
                case "Image":
                    SelectedImage = Convert.ToInt32(OnlyImage);
                    break;
            }
            // Whether an image is required depends on whether any of the Right, Left or OnlyImage
            // fields has content, not on PartType. If it is required and SelectedImage is still 0,
            // "Please select an image" is added; otherwise isSelectedImage records that an image
            // is to be linked after saving. For PartType "Youtube" with Right also filled,
            // SelectedImage stays 0 and that error is raised.
            if (!string.IsNullOrEmpty(Right) || !string.IsNullOrEmpty(Left) || !string.IsNullOrEmpty(OnlyImage))
            {
                if (SelectedImage == 0)
                {
                    errorMessage = errorMessage + Translation.Translate(translateDictionary, "Please select an image") + "<br />";
                }
                else
                {
                    isSelectedImage = true;
                }
            }
            // Every part type except "Image" needs non-empty text.
            if (string.IsNullOrEmpty(Text) && partType != "Image")
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Text is empty") + "<br />";
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                // The part is saved before any image work because its new id is needed to link the
                // chosen image.
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                TrainingProgramPart trainingProgramPart = new TrainingProgramPart { PartType = partType, TrainingProgram = trainingProgram, ProgramText = Text };
                int newId = trainingProgramPart.Save(CrmDomainName);
                if (isSelectedImage)
                {
                    // The new part is reloaded by id, and the selected image row is pointed at
                    // both this part and the program, then saved. A part is tied to its image only
                    // through this reference on the image row.
                    TrainingProgramPart trainingProgramPartNew = TrainingProgramPart.GetbyId(CrmDomainName, newId);
                    TrainingProgramImage trainingProgramImage = TrainingProgramImage.GetbyId(CrmDomainName, SelectedImage);
                    trainingProgramImage.TrainingProgramPart = trainingProgramPartNew;
                    trainingProgramImage.TrainingProgram = trainingProgram;
                    trainingProgramImage.Save(CrmDomainName);
                }
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Added"));
                // The log records the program id, not the id of the new part.
                UserLog log = new UserLog { 
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.insert.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ProgramId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), errorMessage);
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Deletes one part by PartId and requires the "delete" code.
        /// </summary>
        public IActionResult TrainingProgramPartsDelete(int ItemId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // The GetCount check keeps an unknown id away from GetbyId; such an id gets the "not
            // exist" card.
            if (TrainingProgramPart.GetCount(CrmDomainName, a => a.PartId == ItemId) != 0)
            {
                TrainingProgramPart trainingProgramPart = TrainingProgramPart.GetbyId(CrmDomainName, ItemId);
                // Images linked to the part are detached, with their part reference set to null
                // and saved, before the part is deleted. The image rows and files therefore stay
                // with the program.
                List<TrainingProgramImage> relatedImages = TrainingProgramImage.Get(CrmDomainName, tpi => tpi.TrainingProgramPart.PartId == ItemId);
                foreach (TrainingProgramImage relatedImage in relatedImages)
                {
                    relatedImage.TrainingProgramPart = null;
                    relatedImage.Save(CrmDomainName);
                }
                trainingProgramPart.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ItemId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This part is not exist"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Stores the display order of a program's parts from a comma-separated list of PartIds,
        /// and requires the "sort" code.
        /// </summary>
        public IActionResult TrainingProgramPartsSort(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.sort.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                AdminPagePermissions = currentPermissions,
                DomainName = CrmDomainName
            };
            string IdList = form["IdList"];
            if (!string.IsNullOrEmpty(IdList))
            {
                List<string> IdArray = IdList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                // Parts are numbered upward from 1 in list order, the opposite direction to the
                // program sort. IdList "12,5,8" gives part 12 OrderBy 1, part 5 OrderBy 2 and part
                // 8 OrderBy 3, and the parts archive sorts ascending on this value.
                int orderInt = 1;
                foreach (string Id in IdArray)
                {
                    TrainingProgramPart trainingProgramPart = TrainingProgramPart.GetbyId(CrmDomainName, Convert.ToInt32(Id));
                    trainingProgramPart.OrderBy = orderInt;
                    trainingProgramPart.Save(CrmDomainName);
                    orderInt++;
                }
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Sort.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = IdList
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "Failed! Order of List does not changed!"));
            }
            return Content(message, "text/html");
        }
        #endregion
        #region TrainingProgramTags
        /// <summary>
        /// Renders the tag form for a program, with its existing tags in ModelList. The tags are
        /// loaded by joining tags to programs and filtering on the program id, and any permission
        /// row on the page is enough.
        /// </summary>
        public IActionResult TrainingProgramTags(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            List<TrainingProgramTag> tpTags = TrainingProgramTag.Join<TrainingProgram>(ap => ap.TrainingProgram.ProgramId, p => p.ProgramId).Where(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName);
            model.ModelList.AddRange(tpTags);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_Tags.cshtml", model);
        }
        /// <summary>
        /// Runs the same query as TrainingProgramTags but renders the tags archive view.
        /// </summary>
        public IActionResult TrainingProgramTagsArchive(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            List<TrainingProgramTag> tpTags = TrainingProgramTag.Join<TrainingProgram>(ap => ap.TrainingProgram.ProgramId, p => p.ProgramId).Where(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName);
            model.ModelList.AddRange(tpTags);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_TagsArchive.cshtml", model);
        }
        /// <summary>
        /// Adds a tag to a program unless the same text is already stored for that program. It
        /// requires insert or update.
        /// </summary>
        public IActionResult TrainingProgramTagsSave(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                AdminPagePermissions = currentPermissions,
                DomainName = CrmDomainName
            };

            // Id is the program the tag will belong to.
            int Id = Convert.ToInt32(form["ProgramId"]);
            string TextTag = form["TextTag"];
            // An empty tag fails validation. The else branch below then shows a fixed "Tag is
            // empty" card instead of the text collected in errorMessage.
            if (string.IsNullOrEmpty(TextTag))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "This Training Program does not exist") + "<br />";
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, Id);
                // The duplicate check matches the exact tag text within this program only, so the
                // same text on another program is accepted.
                if (TrainingProgramTag.GetCount(CrmDomainName, a => a.TextTag == TextTag && a.TrainingProgram.ProgramId == Id) == 0)
                {
                    TrainingProgramTag tag = new TrainingProgramTag { TextTag = TextTag, TrainingProgram = trainingProgram };
                    tag.Save(CrmDomainName);
                    message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Added"));
                    UserLog log = new UserLog {
                        Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.insert.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = Id.ToString()
                    };
                    log.Save(CrmDomainName);
                }
                else
                {
                    message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This tag is already exist"));
                }
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "Tag is empty"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Deletes a single tag by TagId after confirming it exists, and requires the "delete"
        /// code.
        /// </summary>
        public IActionResult TrainingProgramTagsDelete(int ItemId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                AdminPagePermissions = currentPermissions,
                DomainName = CrmDomainName
            };
            if (TrainingProgramTag.GetCount(CrmDomainName, a => a.TagId == ItemId) != 0)
            {
                TrainingProgramTag tag = TrainingProgramTag.GetbyId(CrmDomainName, ItemId);

                tag.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ItemId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This tag is not exist"));
            }
            return Content(message, "text/html");
        }
        #endregion
        #region TrainingProgramImages
        /// <summary>
        /// Renders the image upload form for a program. Only the program id is passed, through
        /// FilterView.Id.
        /// </summary>
        public IActionResult TrainingProgramImages(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_Images.cshtml", model);
        }
        /// <summary>
        /// Lists the program's images, joined to their program and sorted ascending by the OrderBy
        /// values that TrainingProgramImagesSort writes.
        /// </summary>
        public IActionResult TrainingProgramImagesArchive(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            List<TrainingProgramImage> tpImages = TrainingProgramImage.Join<TrainingProgram>(ap => ap.TrainingProgram.ProgramId, p => p.ProgramId).Where(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName).OrderBy(a => a.OrderBy).ToList();
            model.ModelList.AddRange(tpImages);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_ImagesArchive.cshtml", model);
        }
        /// <summary>
        /// Deletes one image by ImageId, removing the file in the tenant image folder first and
        /// then the row. It requires the "delete" code.
        /// </summary>
        public IActionResult TrainingProgramImagesDelete(int ItemId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                AdminPagePermissions = currentPermissions,
                DomainName = CrmDomainName
            };
            // The GetCount check keeps an unknown id from reaching GetbyId and the file path built
            // from the row's ImagesPath.
            if (TrainingProgramImage.GetCount(CrmDomainName, a => a.ImageId == ItemId) != 0)
            {
                TrainingProgramImage tpImage = TrainingProgramImage.GetbyId(CrmDomainName, ItemId);
                // ImagesPath holds only the file name written by TrainingProgramImagesUpload, so
                // the full path is rebuilt from the tenant's image folder.
                string fullPath = System.IO.Path.Combine(HostContext.GetProgramImagesFolderPath(CrmDomainName), tpImage.ImagesPath);
                // If File.Delete throws, for example because the folder is missing, the row is not
                // deleted and no log is written. A file that is already gone does not throw.
                System.IO.File.Delete(fullPath);
                tpImage.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ItemId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This image is not exist"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Stores the display order of images from a comma-separated list of ImageIds, numbering
        /// upward from 1 in list order like the parts sort. It requires the "sort" code.
        /// </summary>
        public IActionResult TrainingProgramImagesSort(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.sort.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            string IdList = form["IdList"];
            if (!string.IsNullOrEmpty(IdList))
            {
                List<string> IdArray = IdList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                // For example, IdList "4,2" gives image 4 OrderBy 1 and image 2 OrderBy 2; a
                // non-numeric entry throws after the earlier ids are saved.
                int orderInt = 1;
                foreach (string Id in IdArray)
                {
                    TrainingProgramImage tpImage = TrainingProgramImage.GetbyId(CrmDomainName, Convert.ToInt32(Id));
                    tpImage.OrderBy = orderInt;
                    tpImage.Save(CrmDomainName);
                    orderInt++;
                }
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Sort.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = IdList
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "Failed! Order of List does not changed!"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Marks one image as the program's default and is gated by the "active" code.
        /// </summary>
        public IActionResult TrainingProgramImagesPin(int ProgramId, int ImageId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.active.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // A null result means the image id is not in the tenant database, and nothing is
            // changed.
            TrainingProgramImage tpImage = TrainingProgramImage.GetbyId(CrmDomainName, ImageId);
            if (tpImage != null)
            {
                // Every image of the program is first saved with IsDefault false, and then the
                // chosen image is set to true. The order matters: when the chosen image belongs to
                // ProgramId it is in this list, and clearing after setting would unset it again.
                List<TrainingProgramImage> tpImages = TrainingProgramImage.Get(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                foreach (TrainingProgramImage img in tpImages)
                {
                    img.IsDefault = false;
                    img.Save(CrmDomainName);
                }
                tpImage.IsDefault = true;
                tpImage.Save(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                // Logged as LogType.Active with the program id as Parameters, not the image id.
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.Active.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ProgramId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message = MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This Training Program does not exist"));
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// JSON endpoint that uploads one image file for a program. Every result carries
        /// ResultBool, and failures also carry a Message and an ErrorCode name: login_error,
        /// permission_error, extension_error or upload_error.
        /// </summary>
        public JsonResult TrainingProgramImagesUpload(IFormFile postedFile, IFormCollection form)
        {
            string SessionId = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                // Answers in JSON rather than with an HTML card, with an untranslated message
                // because no profile is available to choose a language.
                return Json(new { ResultBool = false, Message = "Failed! Please, Refresh Page and Login!", ErrorCode = ErrorCode.login_error.ToString() });
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                return Json(new { ResultBool = false, Message = Translation.Translate(translateDictionary, "You have no right to view this page!"), ErrorCode = ErrorCode.permission_error.ToString() });
            }
            // ProgramId comes from the form fields posted together with the file.
            int ProgramId = Convert.ToInt32(form["ProgramId"]);

            // postedFile is bound from the multipart upload by the parameter name, so null means
            // no file arrived under that name.
            if (postedFile != null)
            {
                // The extension comes from the client's file name and is lowercased, so
                // "PHOTO.JPG" is checked as ".jpg" against UploadUtilities.supportedProgramImages.
                string imageFormat = System.IO.Path.GetExtension(postedFile.FileName).ToLower();
                // A disallowed extension ends the request before any program lookup or file write.
                if (!UploadUtilities.supportedProgramImages.Contains(imageFormat))
                {
                    return Json(new { ResultBool = false, Message = Translation.Translate(translateDictionary, "File extension is not allowed"), ErrorCode = ErrorCode.extension_error.ToString() });
                }
                // The program title is turned into a permalink here with the same en-US rule as
                // TrainingProgramSave, and that permalink becomes the stem of the file name.
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                string Permalink = Collection.PermalinkCreator(trainingProgram.ProgramTitle, "en-US");
                // imageCount is the number of image rows stored for this program, the starting
                // point for the numbering described below.
                int imageCount = TrainingProgramImage.GetCount(CrmDomainName, a => a.TrainingProgram.ProgramId == ProgramId);
                // The file name is the program permalink plus the image count plus one, with the
                // extension. A program with permalink "intro" and 2 images, uploading a .png,
                // gives "intro3.png". The number goes up while a file of that name exists, so an
                // image left after a delete is not overwritten.
                while (System.IO.File.Exists(System.IO.Path.Combine(HostContext.GetProgramImagesFolderPath(CrmDomainName), Permalink + (imageCount + 1).ToString() + imageFormat)))
                {
                    imageCount++;
                }
                // The name uses the count at which the loop stopped. Only this file name, not the
                // folder, is stored in ImagesPath.
                string fileName = Permalink + (imageCount + 1).ToString() + imageFormat;
                // FileMode.Create would overwrite an existing file, but the loop above found no
                // file of this name when it checked. The uploaded stream is copied straight into
                // the new file.
                using (var stream = new FileStream(System.IO.Path.Combine(HostContext.GetProgramImagesFolderPath(CrmDomainName), fileName), FileMode.Create, FileAccess.Write))
                {
                    postedFile.CopyTo(stream);
                }
                // The row is saved only after the file has been written, and new images start
                // active. IsDefault and OrderBy are not set here.
                TrainingProgramImage tpImage = new TrainingProgramImage { TrainingProgram = trainingProgram, ImagesPath = fileName, IsActive = true };
                int Id = tpImage.Save(CrmDomainName);
                // Parameters records both ids in the form "ProgramId=5, ImageId=31".
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.upload.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = "ProgramId=" + ProgramId.ToString() + ", ImageId=" + Id.ToString()
                };
                log.Save(CrmDomainName);
                return Json(new { ResultBool = true });
            }
            // Reached when no file was bound to postedFile.
            return Json(new { ResultBool = false, Message = Translation.Translate(translateDictionary, "File upload failed!"), ErrorCode = ErrorCode.upload_error.ToString() });
        }
        #endregion

        #region TrainingProgramPages
        /// <summary>
        /// Renders the form for linking site pages to a program. Every Page row in the tenant
        /// database goes into FilterView.ModelList as a choice.
        /// </summary>
        public IActionResult TrainingProgramPages(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };

            List<DrabeniaClassLibrary.Models.Drabenia.Page> pages = DrabeniaClassLibrary.Models.Drabenia.Page.Get(CrmDomainName);
            model.FilterView = new FilterViewModel { Id = ProgramId };
            model.FilterView.ModelList.AddRange(pages);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_Pages.cshtml", model);
        }
        /// <summary>
        /// Lists the program's page links, each joined to its Page row, for the archive view.
        /// </summary>
        public IActionResult TrainingProgramPagesArchive(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            List<TrainingProgramPage> tpPages = TrainingProgramPage.Join<DrabeniaClassLibrary.Models.Drabenia.Page>(ap => ap.Page.Id, p => p.Id).Where(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName);
            model.ModelList.AddRange(tpPages);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_PagesArchive.cshtml", model);
        }
        /// <summary>
        /// Links one site page to a program unless that pair is already stored. It requires insert
        /// or update.
        /// </summary>
        public IActionResult TrainingProgramPagesSave(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            int ProgramId = Convert.ToInt32(form["ProgramId"]);
            int PageId = Convert.ToInt32(form["PageId"]);
            // A PageId of 0, which a missing field also gives, means no page was chosen.
            if (PageId == 0)
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Please select a Page") + "<br />";
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                // The duplicate check is on the page and program pair, so the same page can be
                // linked to several programs.
                if (TrainingProgramPage.GetCount(CrmDomainName, p => p.Page.Id == PageId && p.TrainingProgram.ProgramId == ProgramId) == 0)
                {
                    TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                    DrabeniaClassLibrary.Models.Drabenia.Page page = DrabeniaClassLibrary.Models.Drabenia.Page.GetbyId(CrmDomainName, PageId);
                    TrainingProgramPage tpPage = new TrainingProgramPage { Page = page, TrainingProgram = trainingProgram };
                    tpPage.Save(CrmDomainName);
                    message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Added"));
                    UserLog log = new UserLog {
                        Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.insert.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ProgramId.ToString()
                    };
                    log.Save(CrmDomainName);
                }
                else
                {
                    message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This page is already exist in this Training Program"));
                }
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), errorMessage);
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Removes one page link by its ProgramPageId; the Page row itself is kept.
        /// </summary>
        public IActionResult TrainingProgramPagesDelete(int ItemId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // The GetCount check keeps an unknown link id away from GetbyId.
            if (TrainingProgramPage.GetCount(CrmDomainName, a => a.ProgramPageId == ItemId) != 0)
            {
                TrainingProgramPage tpPage = TrainingProgramPage.GetbyId(CrmDomainName, ItemId);
                tpPage.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ItemId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This page is not exist"));
            }
            return Content(message, "text/html");
        }
        #endregion
        #region TrainingProgramDateLocations
        /// <summary>
        /// Renders the date/location form, with every city joined to its country in FilterView for
        /// the city picker.
        /// </summary>
        public IActionResult TrainingProgramDateLocations(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };

            List<DrabeniaClassLibrary.Models.Drabenia.City> cities = DrabeniaClassLibrary.Models.Drabenia.City.Join<DrabeniaClassLibrary.Models.Drabenia.Country>(c => c.Country.CountryId, x => x.CountryId).ToModelList(CrmDomainName);
            model.FilterView = new FilterViewModel { Id = ProgramId };
            model.FilterView.ModelList.AddRange(cities);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_DateLocations.cshtml", model);
        }
        /// <summary>
        /// Lists the program's date/location rows, each joined to its city and that city's country.
        /// </summary>
        public IActionResult TrainingProgramDateLocationsArchive(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            // The second Join names City and Country, linking each joined city to its country by
            // CountryId before the rows are filtered to this program.
            List<TrainingProgramDateLocation> tpDateLocations = TrainingProgramDateLocation.Join<DrabeniaClassLibrary.Models.Drabenia.City>(dl => dl.City.CityId, c => c.CityId).Join<DrabeniaClassLibrary.Models.Drabenia.City, DrabeniaClassLibrary.Models.Drabenia.Country>(c => c.Country.CountryId, x => x.CountryId).Where(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName);
            model.ModelList.AddRange(tpDateLocations);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_DateLocationsArchive.cshtml", model);
        }
        /// <summary>
        /// Creates a date/location row when DateLocationId is 0 and otherwise updates the stored
        /// one. Both branches use the same posted city and dates, and the action requires insert or
        /// update.
        /// </summary>
        public IActionResult TrainingProgramDateLocationsSave(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            int ProgramId = Convert.ToInt32(form["ProgramId"]);
            int DateLocationId = Convert.ToInt32(form["DateLocationId"]);
            int CityId = Convert.ToInt32(form["CityId"]);
            // The dates arrive as strings and are only checked for emptiness here.
            // Convert.ToDateTime later parses them with the current culture and throws on text it
            // cannot parse.
            string ProgramStartDate= form["ProgramStartDate"].ToString();
            string ProgramEndDate = form["ProgramEndDate"].ToString();
            // CityId 0, which a missing field also gives, means no city was chosen.
            if (CityId == 0)
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Please select a City") + "<br />";
            }
            if (string.IsNullOrEmpty(ProgramStartDate))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Training Program Start Date is Empty!") + "<br />";
            }
            if (string.IsNullOrEmpty(ProgramEndDate))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Training Program End Date is Empty!") + "<br />";
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                DrabeniaClassLibrary.Models.Drabenia.City city = DrabeniaClassLibrary.Models.Drabenia.City.GetbyId(CrmDomainName, CityId);
                // DateLocationId 0 selects the insert branch, and the id returned by Save is put
                // back into DateLocationId so the log shows it.
                if (DateLocationId == 0)
                {
                    TrainingProgramDateLocation tpDateLocation = new TrainingProgramDateLocation { TrainingProgram = trainingProgram, City = city, DateStart = Convert.ToDateTime(ProgramStartDate), DateEnd = Convert.ToDateTime(ProgramEndDate) };
                    DateLocationId = tpDateLocation.Save(CrmDomainName);
                    message = MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Added"));
                    // Parameters records both ids, as in "ProgramId: 5 DateLocationId: 12".
                    UserLog log = new UserLog {
                        Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.insert.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = "ProgramId: "+ ProgramId.ToString() + " DateLocationId: " + DateLocationId.ToString()
                    };
                    log.Save(CrmDomainName);
                }
                else
                {
                    // The update keeps the row's program and replaces only the city and the two
                    // dates.
                    TrainingProgramDateLocation tpDateLocation = TrainingProgramDateLocation.GetbyId(CrmDomainName, DateLocationId);
                    
                    tpDateLocation.City = city;
                    tpDateLocation.DateStart = Convert.ToDateTime(ProgramStartDate);
                    tpDateLocation.DateEnd = Convert.ToDateTime(ProgramEndDate);
                    tpDateLocation.Save(CrmDomainName);
                    message = MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Updated"));
                    UserLog log = new UserLog { 
                        Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.update.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = "ProgramId: " + ProgramId.ToString() + " DateLocationId: " + DateLocationId.ToString()
                    };
                    log.Save(CrmDomainName);
                }
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), errorMessage);
            }
            return Content(message, "text/html");
        }
        /// <summary>
        /// Deletes one date/location row by DateLocationId after confirming it exists, and requires
        /// the "delete" code.
        /// </summary>
        public IActionResult TrainingProgramDateLocationsDelete(int ItemId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            if (TrainingProgramDateLocation.GetCount(CrmDomainName, a => a.DateLocationId == ItemId) != 0)
            {
                TrainingProgramDateLocation tpDateLocation = TrainingProgramDateLocation.GetbyId(CrmDomainName, ItemId);
                tpDateLocation.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ItemId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "Date & Location of Training Program is not exist"));
            }
            return Content(message, "text/html");
        }
        #endregion
        #region TrainingProgramPlan
        /// <summary>
        /// Renders the bulk planning form, with every program in ModelList and every city with its
        /// country in FilterView.
        /// </summary>
        public IActionResult TrainingProgramDateLocationsPlan()
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            List<TrainingProgram> programs = TrainingProgram.Get(CrmDomainName);
            model.ModelList.AddRange(programs);
            List<DrabeniaClassLibrary.Models.Drabenia.City> cities = DrabeniaClassLibrary.Models.Drabenia.City.Join<DrabeniaClassLibrary.Models.Drabenia.Country>(c => c.Country.CountryId, x => x.CountryId).ToModelList(CrmDomainName);
            model.FilterView = new FilterViewModel { };
            model.FilterView.ModelList.AddRange(cities);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_DateLocationsPlan.cshtml", model);
        }
        /// <summary>
        /// Creates one date/location row for every pairing of a selected program with a selected
        /// city, all sharing the same start and end dates. It requires insert or update.
        /// </summary>
        public IActionResult TrainingProgramDateLocationsCreatePlan(IFormCollection form)
        {
            string SessionId = "";
            string message = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.insert.ToString()).FirstOrDefault() == null
                && currentPermissions.Where(p => p.PermissonCode == Permissions.update.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // ProgramList and CityList are comma-separated ids, and all four fields must be
            // non-empty before anything is saved.
            string ProgramList = form["ProgramList"].ToString();
            string CityList = form["CityList"].ToString();
            string ProgramStartDate = form["ProgramStartDate"].ToString();
            string ProgramNumberDays = form["ProgramNumberDays"].ToString();
            if (string.IsNullOrEmpty(ProgramList))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Please select at least one Program") + "<br />";
            }
            if (string.IsNullOrEmpty(CityList))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Please select at least one City") + "<br />";
            }
            if (string.IsNullOrEmpty(ProgramStartDate))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Training Program Start Date is Empty!") + "<br />";
            }
            if (string.IsNullOrEmpty(ProgramNumberDays))
            {
                errorMessage = errorMessage + Translation.Translate(translateDictionary, "Training Program Number of Days is Empty!") + "<br />";
            }
            if (string.IsNullOrEmpty(errorMessage))
            {
                // Blank entries are dropped from both lists, and a non-numeric id throws inside
                // the loops below.
                var programList = ProgramList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                var cityList = CityList.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
                var programStartDate = Convert.ToDateTime(ProgramStartDate);
                var programEndDate = programStartDate.AddDays(Convert.ToDouble(ProgramNumberDays));
                // The outer loop runs over programs and the inner loop over cities, so 2 programs
                // and 3 cities give 6 new rows and 6 log rows. A failure part way leaves the rows
                // already saved in place.
                foreach (var oneProgram in programList)
                {
                    int ProgramId = Convert.ToInt32(oneProgram);
                    TrainingProgram trainingProgram = TrainingProgram.GetbyId(CrmDomainName, ProgramId);
                    foreach (var oneCity in cityList)
                    {
                        int CityId = Convert.ToInt32(oneCity);
                        DrabeniaClassLibrary.Models.Drabenia.City city = DrabeniaClassLibrary.Models.Drabenia.City.GetbyId(CrmDomainName, CityId);
                        TrainingProgramDateLocation tpDateLocation = new TrainingProgramDateLocation { TrainingProgram = trainingProgram, City = city, DateStart = programStartDate, DateEnd = programEndDate };
                        var Id = tpDateLocation.Save(CrmDomainName);
                        // message is reassigned on each pass rather than appended to, so one
                        // success card is returned however many rows were created.
                        message = MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Added"));
                        UserLog log = new UserLog {
                            Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                            Title = LogType.insert.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = "ProgramId: " + ProgramId.ToString() + " DateLocationId: " + Id.ToString()
                        };
                        log.Save(CrmDomainName);
                    }
                }
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), errorMessage);
            }
            return Content(message, "text/html");
        }
        #endregion
        #region TrainingProgramAllSubscriptions
        /// <summary>
        /// Renders the all-subscriptions screen, with FilterView.Id set to 0 because no single
        /// program is selected.
        /// </summary>
        public IActionResult TrainingProgramAllSubscriptions()
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };

            model.FilterView = new FilterViewModel { Id = 0 };
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_AllSubscriptions.cshtml", model);
        }
        /// <summary>
        /// Lists every subscription in the tenant database, each joined to its date/location,
        /// across all programs.
        /// </summary>
        public IActionResult TrainingProgramAllSubscriptionsArchive()
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };

            model.FilterView = new FilterViewModel { Id = 0 };
            List<TrainingProgramSubscription> tpSubscriptions = TrainingProgramSubscription.Join<TrainingProgramDateLocation>(ap => ap.DateLocation.DateLocationId, dl => dl.DateLocationId).ToModelList(CrmDomainName);
            model.ModelList.AddRange(tpSubscriptions);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_AllSubscriptionsArchive.cshtml", model);
        }
        #endregion
        #region TrainingProgramSubscription
        /// <summary>
        /// Renders the subscriptions screen for one program; only the program id is passed, through
        /// FilterView.Id.
        /// </summary>
        public IActionResult TrainingProgramSubscriptions(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };

            model.FilterView = new FilterViewModel { Id = ProgramId };
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_Subscription.cshtml", model);
        }
        public IActionResult TrainingProgramSubscriptionsArchive(int ProgramId)
        {
            string SessionId = "";
            string errorMessage = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                errorMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(errorMessage, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Count == 0 && currentUser.IsSuperAdmin != true)
            {
                errorMessage += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(errorMessage, "text/html");
            }
            AdminViewModel model = new AdminViewModel {
                UserProfile = currentUser,
                AdminPages = pagePermissions,
                DomainName = CrmDomainName
            };
            model.FilterView = new FilterViewModel { Id = ProgramId };
            // The Where<TrainingProgramDateLocation> filter applies to the joined date/location,
            // keeping only the subscriptions whose date/location belongs to ProgramId.
            List<TrainingProgramSubscription> tpSubscriptions = TrainingProgramSubscription.Join<TrainingProgramDateLocation>(ap => ap.DateLocation.DateLocationId, dl => dl.DateLocationId).Where<TrainingProgramDateLocation>(a => a.TrainingProgram.ProgramId == ProgramId).ToModelList(CrmDomainName);
            model.ModelList.AddRange(tpSubscriptions);
            return View("/Areas/Administrator/Views/Shared/forms/TrainingProgram/_SubscriptionArchive.cshtml", model);
        }
        /// <summary>
        /// Sends the client to TrainingProgramSubscriptionsDelete with the same ItemId. The client
        /// makes a new request, and sign-in, the permission check and logging all happen in that
        /// action, which is also the action name recorded in the log.
        /// </summary>
        public IActionResult TrainingProgramAllSubscriptionsDelete(int ItemId)
        {            
            return RedirectToAction("TrainingProgramSubscriptionsDelete", "TrainingPrograms", new {ItemId = ItemId });
        }
        /// <summary>
        /// Deletes one subscription by SubscriptionId after confirming it exists, and requires the
        /// "delete" code.
        /// </summary>
        public IActionResult TrainingProgramSubscriptionsDelete(int ItemId)
        {
            string SessionId = "";
            string message = "";
            UserProfile currentUser = Authentication.GetUserProfile(ref SessionId, this.HttpContext);
            if (currentUser == null)
            {
                message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(message, "text/html");
            }
            string CrmDomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            Dictionary<string, string> translateDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(CrmDomainName, currentUser.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            List<PagePermissionViewModel> pagePermissions = Authentication.getAdminPagesByPermission(CrmDomainName, currentUser);
            var currentPermissions = Authentication.GetPermissionsbyAdminPage(CrmDomainName, currentUser, "TrainingPrograms");
            if (currentPermissions.Where(p => p.PermissonCode == Permissions.delete.ToString()).FirstOrDefault() == null
                && currentUser.IsSuperAdmin != true)
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Attention"), Translation.Translate(translateDictionary, "You have no right to view this page!"));
                return Content(message, "text/html");
            }
            // The GetCount check keeps an unknown subscription id away from GetbyId.
            if (TrainingProgramSubscription.GetCount(CrmDomainName, a => a.SubscriptionId == ItemId) != 0)
            {
                TrainingProgramSubscription tpSubscription = TrainingProgramSubscription.GetbyId(CrmDomainName, ItemId);
                tpSubscription.Delete(CrmDomainName);
                message += MessageCard.SuccessfullyMessage(Translation.Translate(translateDictionary, "Success"), Translation.Translate(translateDictionary, "Successfully Deleted"));
                UserLog log = new UserLog {
                    Session = Model<Session>.Get(CrmDomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.delete.ToString(), ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(), ActionName = this.ControllerContext.RouteData.Values["action"].ToString(), Parameters = ItemId.ToString()
                };
                log.Save(CrmDomainName);
            }
            else
            {
                message += MessageCard.ErrorMessage(Translation.Translate(translateDictionary, "Fail"), Translation.Translate(translateDictionary, "This comment is not exist"));
            }
            return Content(message, "text/html");
        }
        #endregion
    }
}
