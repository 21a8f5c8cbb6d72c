/*
 * Runs the administrator area's group and user management: it lists groups and users, creates and
 * renames them, deletes groups, and grants page permissions either to a group or directly to a
 * user. Every action follows the same path. It resolves the signed-in profile from the request,
 * maps the request host to a tenant database name, and loads the caller's permission rows for the
 * "Groups" or "Users" admin page. It stops early when those rows are missing, unless the caller is
 * a super admin. List actions return views built on an AdminViewModel, while save and delete
 * actions return HTML message cards as text/html; changes are recorded as UserLog rows tied to the
 * session code from the profile lookup.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Areas.Administrator.HtmlModels;
using DrabeniaClassLibrary.Models.Auth;
using Drabenia.Messages;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaGlobalization;
using Drabenia.Models;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace Drabenia.Areas.Administrator.Controllers
{
    /// <summary>
    /// Keeps no state between calls: every action reads the database name from the host again, so
    /// all queries and saves are scoped to that request's tenant.
    /// </summary>
    public class AuthorizationController : Controller
    {
        /// <summary>
        /// Renders the group list page; SearchText, when given, keeps only groups whose name
        /// contains it.
        /// </summary>
        public IActionResult Groups(string SearchText)
        {
            string SessionId = "";
            // A null profile means no signed-in user was found for this request; the ref argument
            // receives the session code that the logging code elsewhere in this controller uses.
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            if (UserProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }
            // The host name selects the tenant database, and every later query and save receives
            // this name, so one controller serves all tenants.
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            // Only the caller's permission rows for the "Groups" page are returned here, of any
            // permission code.
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Groups");
            // An empty list means the caller holds no permission at all on this page; super admins
            // pass regardless, and refused callers are sent to login just like signed-out ones.
            if (groupPermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                return RedirectToAction("Login", "Home");
            }
            // The view model carries the caller, the visible admin pages, this page's permission
            // rows and the tenant name to the view.
            AdminViewModel avm = new AdminViewModel();
            avm.UserProfile = UserProfile;
            avm.AdminPages = pagePermissions;
            avm.AdminPagePermissions = groupPermissions;
            avm.DomainName = DomainName;
            List<Group> models = new List<Group>();
            // Both branches load every group of the tenant; the search branch filters in memory
            // with an ordinal, case-insensitive Contains, so "adm" matches "Admins".
            if (string.IsNullOrEmpty(SearchText))
            {
                models = Model<Group>.Get(DomainName);
            }
            else
            {
                models = Model<Group>.Get(DomainName)
                    .Where(g => g.Name.Contains(SearchText, StringComparison.OrdinalIgnoreCase))
                    .ToList();
            }
            avm.ModelList.AddRange(models);
            // Only admin pages flagged IsFile are offered in the filter view.
            var filterAdminPages = Model<AdminPage>.Get(DomainName, a => a.IsFile == true);
            avm.FilterView = new FilterViewModel();
            avm.FilterView.AdminPages = filterAdminPages;
            return View(avm);
        }

        /// <summary>
        /// Creates a group when the posted GroupId is 0, otherwise renames the group with that id,
        /// and returns the result as an HTML card.
        /// </summary>
        public IActionResult GroupSave(IFormCollection form)
        {
            string SessionId = "";
            string Message = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            HostString hostString = HttpContext.Request.Host;
            string DomainName = HostContext.getDatabaseFromHost(hostString.Host);
            if (UserProfile == null)
            {
                // Signed-out callers get an error card rather than a redirect, because the caller
                // receives an HTML fragment, not a page.
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Groups");
            // Permission codes are matched against the enum member's name, for example the string
            // "Edit".
            var perm_edit = groupPermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();
            var perm_add = groupPermissions.Where(p => p.PermissonCode == Permissions.Add.ToString()).FirstOrDefault();
            // Entry needs Add or Edit; which of the two is actually required is decided below,
            // once GroupId shows whether this is a create or a rename, so an Add-only caller can
            // create but not rename.
            if (perm_edit == null && perm_add == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(Message, "text/html");
            }
            AdminViewModel avm = new AdminViewModel();
            avm.UserProfile = UserProfile;
            avm.AdminPages = pagePermissions;
            avm.AdminPagePermissions = groupPermissions;
            avm.DomainName = DomainName;
            // Builds a lookup for the system messages from the caller's language file; Translate
            // is then called with English keys such as "Success".
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName,UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            // The route's action and controller names are written into the log entry.
            string Action = ControllerContext.RouteData.Values["action"].ToString();
            string Controller = ControllerContext.RouteData.Values["controller"].ToString();

            string GroupName = form["GroupName"];
            int GroupId = Convert.ToInt32(form["GroupId"]);
            Group group = null;
            if (GroupId == 0)
            {
                // Create path: Add permission or super admin.
                if (perm_add != null || UserProfile.IsSuperAdmin == true)
                {
                    // Duplicate check before insert: if any group already has exactly this name,
                    // nothing is saved and the error card below becomes the whole response.
                    if (Model<Group>.GetCount(DomainName, g => g.Name == GroupName) == 0)
                    {
                        group = new Group()
                        {
                            Name = GroupName
                        };
                        // The value Save returns replaces the incoming 0 in GroupId and is written
                        // to the log as its parameter.
                        GroupId = group.Save(DomainName);
                        Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Added"));
                        new UserLog
                        {
                            // The log links to the Session row whose code equals the one from the
                            // profile lookup; FirstOrDefault leaves it null when none matches.
                            Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                            Title = LogType.Add.ToString(),
                            ControllerName = Controller,
                            ActionName = Action,
                            Parameters = GroupId.ToString()
                        }.Save(DomainName);
                    }
                    else
                    {
                        // Plain assignment rather than +=, so this card alone is the response.
                        Message = MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), Translation.Translate(messageList, "Group already exists!"));  
                    }
                }
                else
                {
                    Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                }
            }
            else
            {
                // Rename path: Edit permission or super admin.
                if (perm_edit != null || UserProfile.IsSuperAdmin == true)
                {
                    // When the id matches no group, or the posted name equals the current one,
                    // neither branch runs and the response is an empty string.
                    group = Model<Group>.GetbyId(DomainName, GroupId);
                    if (group != null && group.Name != GroupName)
                    {
                        // The name differs from this group's own, so any match found here belongs
                        // to another group.
                        if (Model<Group>.GetCount(DomainName, g => g.Name == GroupName) == 0)
                        {
                            group.Name = GroupName;
                            group.Save(DomainName);
                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));
                            UserLog userLog = new UserLog
                            {
                                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.Edit.ToString(),
                                ControllerName = Controller,
                                ActionName = Action,
                                Parameters = GroupId.ToString()
                            };
                            userLog.Save(DomainName);
                        }
                        else
                        {
                            Message = MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), Translation.Translate(messageList, "Group already exists!"));
                        }
                    }
                }
                else
                {
                    Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                }
            }
            return Content(Message, "text/html");
        }

        /// <summary>
        /// Deletes a group together with its memberships and permission rows.
        /// </summary>
        public IActionResult GroupDelete(int GroupId)
        {
            string SessionId = "";
            string Message = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            HostString hostString = HttpContext.Request.Host;
            string DomainName = HostContext.getDatabaseFromHost(hostString.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Groups");
            // Only the Delete code grants this action; Add or Edit alone does not.
            var perm_delete = groupPermissions.Where(p => p.PermissonCode == Permissions.Delete.ToString()).FirstOrDefault();
            if ( perm_delete == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(Message, "text/html");
            }
            Group group = Model<Group>.GetbyId(DomainName, GroupId);
            if (group != null)
            {
                // Membership rows and then permission rows that refer to the group are deleted one
                // by one, so none is left pointing at the group when it is removed.
                var userGroup_removeList = Model<UserGroup>.Get(DomainName, g => g.Group.GroupId == GroupId);
                foreach (var item in userGroup_removeList)
                {
                    item.Delete(DomainName);
                }
                var groupPermission_removeList = Model<GroupPermission>.Get(DomainName, g => g.Group.GroupId == GroupId);
                foreach (var item in groupPermission_removeList)
                {
                    item.Delete(DomainName);
                }
                // The group row itself is removed last.
                group.Delete(DomainName);
            }
            // The success card and the Delete log entry are produced whether or not a group with
            // that id was found.
            Message = MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Deleted"));
            new UserLog
            {
                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                Title = LogType.Delete.ToString(),
                ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                Parameters = GroupId.ToString()
            }.Save(DomainName);
            return Content(Message, "text/html");
        }

        /// <summary>
        /// Returns the permission form partial for one group, with the admin pages flagged IsFile,
        /// the group id in FilterView.Id and the group's existing permission rows.
        /// </summary>
        public IActionResult GroupPermissions(int GroupId)
        {
            string Message = "";
            string MessageContent = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref Message, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                MessageContent = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(MessageContent, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName,UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Groups");
            // Unlike Groups, a refused caller gets an error card instead of a redirect, because
            // the result is a partial.
            if (groupPermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                MessageContent += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(MessageContent, "text/html");
            }
            AdminViewModel avm = new AdminViewModel();
            avm.UserProfile = UserProfile;
            avm.AdminPages = pagePermissions;
            avm.DomainName = DomainName;
            var filterAdminPages = Model<AdminPage>.Get(DomainName, a => a.IsFile == true);
            avm.FilterView = new FilterViewModel();
            avm.FilterView.AdminPages = filterAdminPages;
            avm.FilterView.Id = GroupId;
            // The group's current GroupPermission rows go into ModelList.
            List<GroupPermission> models = Model<GroupPermission>.Get(DomainName, g => g.Group.GroupId == GroupId);
            avm.ModelList.AddRange(models);
            return View("/Areas/Administrator/Views/Shared/forms/Auth/_PermissionForm.cshtml", avm);
        }

        /// <summary>
        /// Toggles one permission of a group on one admin page: a GroupPermissionId of 0 adds the
        /// row, and any other value deletes the row with that id.
        /// </summary>
        public IActionResult GroupPermissionSave(int GroupId, int GroupPermissionId, string PermissionCode)
        {
            string SessionId = "";
            string Message = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            // Lists every member of the Permissions enum, so that only known codes are accepted
            // below.
            List<Permissions> permissions = Enum.GetValues(typeof(Permissions)).Cast<Permissions>().ToList();
            string Action = ControllerContext.RouteData.Values["action"].ToString();
            string Controller = ControllerContext.RouteData.Values["controller"].ToString();
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Groups");
            var perm_edit = groupPermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();
            // Adding and removing group permissions both count as editing the "Groups" page.
            if (perm_edit == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(Message, "text/html");
            }
            // PermissionCode carries both parts joined by a hyphen: "Delete-12" yields the
            // permission name "Delete" and admin page id 12.
            string Permission = PermissionCode.Split("-")[0];
            int AdminPageId = Convert.ToInt32(PermissionCode.Split("-")[1]);
            GroupPermission groupPermission = null;
            // An unknown permission name skips both branches, and the response is empty.
            if (permissions.Where(p => p.ToString() == Permission).Count() != 0)
            {
                if (GroupPermissionId == 0)
                {
                    // The group and the admin page are loaded by id and attached as objects to the
                    // new row.
                    groupPermission = new GroupPermission()
                    {
                        Group = Model<Group>.GetbyId(DomainName, GroupId),
                        AdminPage = Model<AdminPage>.GetbyId(DomainName, AdminPageId),
                        PermissonCode = Permission
                    };
                    // The returned id replaces the incoming 0, so the log records the new row, for
                    // example "GroupId:3, GroupPermissionId:41".
                    GroupPermissionId = groupPermission.Save(DomainName);
                    Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Added"));
                    new UserLog
                    {
                        Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.Add.ToString(),
                        ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                        ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                        Parameters = "GroupId:" + GroupId.ToString()+", GroupPermissionId:"+GroupPermissionId.ToString()
                    }.Save(DomainName);
                }
                else
                {
                    // The null-conditional call skips the delete when the id matches nothing; the
                    // success card and the log entry are still produced.
                    groupPermission = Model<GroupPermission>.GetbyId(DomainName, GroupPermissionId);
                    groupPermission?.Delete(DomainName);
                    Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Deleted"));
                    new UserLog
                    {
                        Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = LogType.Delete.ToString(),
                        ControllerName = ControllerContext.RouteData.Values["controller"].ToString(),
                        ActionName = ControllerContext.RouteData.Values["action"].ToString(),
                        Parameters = "GroupId:" + GroupId.ToString() + ", GroupPermissionId:" + GroupPermissionId.ToString()
                    }.Save(DomainName);
                }
            }
            return Content(Message, "text/html");
        }

        /// <summary>
        /// Lists users one page at a time, ordered by UserId, with an optional email search.
        /// </summary>
        public IActionResult Users(int CurrentPageNo, int CountPerPage, string SearchText)
        {
            string SessionId = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            if (UserProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            // Same gate as Groups, but checked against the "Users" page.
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            if (groupPermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                return RedirectToAction("Login", "Home");
            }
            AdminViewModel avm = new AdminViewModel();
            avm.UserProfile = UserProfile;
            avm.AdminPages = pagePermissions;
            avm.DomainName = DomainName;
            // CurrentPageNo is zero-based: with CurrentPageNo 2 and CountPerPage 0, countPerPage
            // becomes 10 and skipCount 20, so the 21st to 30th users by UserId are returned.
            int countPerPage = CountPerPage == 0 ? 10 : CountPerPage;
            int skipCount = CurrentPageNo * countPerPage;
            avm.MoreMessage = "Continue";
            // All users of the tenant are loaded, then filtered and paged in memory.
            var allModels = Model<UserProfile>.Get(DomainName);
            List<UserProfile> models = new List<UserProfile>();
            
            if (string.IsNullOrEmpty(SearchText))
            {                
                // Ordering by UserId before Skip and Take keeps page contents stable between
                // requests.
                models = allModels
                    .OrderBy(u => u.UserId)
                    .Skip(skipCount)
                    .Take(countPerPage)
                    .ToList();
            }
            else
            {
                // allModels is narrowed to matching emails, so the end-of-list check below counts
                // only the matches.
                allModels = allModels.Where(a => a.Email.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                models = allModels
                    .OrderBy(a => a.UserId)
                    .Skip(skipCount)
                    .Take(countPerPage)
                    .ToList();
            }
            // Detects the last page: with 10 per page and 25 matches, page 2 gives (2 + 1) * 10 =
            // 30 >= 25, so MoreMessage becomes "Finished", while page 1 gives 20 and stays
            // "Continue".
            if ((CurrentPageNo + 1) * countPerPage >= allModels.Count)
            {
                avm.MoreMessage = "Finished";
            }
            avm.ModelList.AddRange(models);
            avm.FilterView = new FilterViewModel();
            // The tenant's languages are supplied to the filter view.
            var languages = Model<Language>.Get(DomainName);
            avm.FilterView.Languages = languages;
            return View(avm);
        }

        /// <summary>
        /// Creates a user when UserId is 0, otherwise updates the profile with that id; validation
        /// errors are gathered into MessageContent as lines separated by break tags and shown in
        /// one error card.
        /// </summary>
        public IActionResult UserSave(IFormCollection form)
        {
            string SessionId = "";
            string Message = "";
            string MessageContent = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                Message = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(Message, "text/html");
            }
            var messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            string Action = ControllerContext.RouteData.Values["action"].ToString();
            string Controller = ControllerContext.RouteData.Values["controller"].ToString();
            
            int UserId = Convert.ToInt32(form["UserId"]);
            string UserName = form["UserName"];
            string Email = form["Email"];
            string FirstName = form["FirstName"];
            string LastName = form["LastName"];
            string ThumbPhoto = form["ThumbPhoto"];
            string Gender = form["Gender"];
            string Phone = form["Phone"];
            string Language = form["Language"];
            string Password = form["Password"];
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            // The posted UserId picks the required code: 0 needs Add, and any other value needs
            // Edit.
            var perm_save = groupPermissions.Where(p => p.PermissonCode == (UserId == 0 ? Permissions.Add : Permissions.Edit).ToString()).FirstOrDefault();
            if (perm_save == null && UserProfile.IsSuperAdmin == false)
            {
                Message += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(Message, "text/html");
            }
            
            // User name and email are required in both modes; a password is required only when
            // creating.
            if (string.IsNullOrEmpty(UserName))
            {
                MessageContent += Translation.Translate(messageList, "User Name Is Empty!") + "<br />";
            }
            if (string.IsNullOrEmpty(Email))
            {
                MessageContent += Translation.Translate(messageList, "Email Is Empty!") + "<br />";
            }
            // An empty MessageContent here means both required fields were present.
            if (string.IsNullOrEmpty(MessageContent))
            {
                if (UserId == 0)
                {
                    // A new user without a password gets the error card here, and nothing is
                    // saved.
                    if (string.IsNullOrEmpty(Password))
                    {
                        MessageContent += Translation.Translate(messageList, "Password Is Empty!") + "<br />";
                        Message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), MessageContent);
                    }
                    else
                    {
                        // Email and user name are checked separately, so both conflicts can be
                        // reported in one card.
                        if (Model<UserProfile>.GetCount(DomainName, u => u.Email == Email) != 0)
                        {
                            MessageContent += Translation.Translate(messageList, "Email Is Already exists!") + "</br>";
                        }
                        if (Model<UserProfile>.GetCount(DomainName, u => u.UserName == UserName) != 0)
                        {
                            MessageContent += Translation.Translate(messageList, "User Name Is Already exists!") + "</br>";
                        }
                        // Saved only when neither the email nor the user name is already taken.
                        if (string.IsNullOrEmpty(MessageContent))
                        {
                            // The stored password is the value returned by
                            // Collection.EncryptPassword, not the typed text.
                            UserProfile userProfile = new UserProfile()
                            {
                                UserName = UserName,
                                Email = Email,
                                FirstName = FirstName,
                                LastName = LastName,
                                ThumbPhoto = ThumbPhoto,
                                Gender = Gender,
                                Phone = Phone,
                                Language = Language,
                                Password = Collection.EncryptPassword(Password)
                            };
                            // The id returned by Save replaces UserId and is logged.
                            UserId = userProfile.Save(DomainName);
                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Added"));
                            new UserLog
                            {
                                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.Add.ToString(),
                                ControllerName = Controller,
                                ActionName = Action,
                                Parameters = UserId.ToString()
                            }.Save(DomainName);
                        }
                        else
                        {
                            // Conflicts found above are shown together in one error card.
                            Message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), MessageContent);
                        }
                    }
                }
                else
                {
                    
                    // Editing never touches the password; the plain profile fields are copied
                    // first, and UserName and Email are applied only once their uniqueness checks
                    // pass.
                    var user = Model<UserProfile>.GetbyId(DomainName, UserId);
                    user.FirstName = FirstName;
                    user.LastName = LastName;
                    user.ThumbPhoto = ThumbPhoto;
                    user.Gender = Gender;
                    user.Phone = Phone;
                    user.Language = Language;
                    // Three cases follow, depending on which of UserName and Email changed. An
                    // unchanged field is not counted, because the count would find this user's own
                    // row; a user who keeps the name but changes the email runs only the email
                    // count.
                    if (user.UserName == UserName)
                    {
                        if (user.Email == Email)
                        {
                            // Neither name nor email changed: the copied fields are saved without
                            // any uniqueness query.
                            user.Save(DomainName);
                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));
                            UserLog userLog = new UserLog
                            {
                                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.Edit.ToString(),
                                ControllerName = Controller,
                                ActionName = Action,
                                Parameters = UserId.ToString()
                            };
                            userLog.Save(DomainName);
                        }
                        else if (Model<UserProfile>.GetCount(DomainName, u => u.Email == Email) == 0)
                        {
                            user.Email = Email;
                            user.Save(DomainName);
                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));
                            new UserLog
                            {
                                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.Edit.ToString(),
                                ControllerName = Controller,
                                ActionName = Action,
                                Parameters = UserId.ToString()
                            }.Save(DomainName);
                        }
                        else
                        {
                            // Posted text is HTML-encoded before going into the card, because the
                            // response is served as text/html.
                            Message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), 
                                Translation.Translate(messageList, $"Email: {System.Net.WebUtility.HtmlEncode(Email)} has been already used by another user!"));
                        }
                    }
                    else if(user.Email == Email)
                    {
                        // Only the user name changed, so it is checked against all users before
                        // being applied.
                        if (Model<UserProfile>.GetCount(DomainName, u => u.UserName == UserName) == 0)
                        {
                            user.UserName = UserName;
                            user.Save(DomainName);
                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));
                            new UserLog
                            {
                                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.Edit.ToString(),
                                ControllerName = Controller,
                                ActionName = Action,
                                Parameters = UserId.ToString()
                            }.Save(DomainName);
                        }
                        else
                        {
                            Message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"),
                                Translation.Translate(messageList, $"User Name: {System.Net.WebUtility.HtmlEncode(UserName)} has been already used by another user!"));
                        }
                    }
                    else
                    {
                        // Both values changed: the update proceeds only when neither value is used
                        // by any user.
                        if (Model<UserProfile>.GetCount(DomainName, u => u.Email == Email) == 0
                            && Model<UserProfile>.GetCount(DomainName, u => u.UserName == UserName) == 0)
                        {
                            user.UserName = UserName;
                            user.Email = Email;
                            user.Save(DomainName);
                            Message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));
                            new UserLog
                            {
                                Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                                Title = LogType.Edit.ToString(),
                                ControllerName = Controller,
                                ActionName = Action,
                                Parameters = UserId.ToString()
                            }.Save(DomainName);
                        }
                        else
                        {
                            // This message is formatted directly and is not passed through
                            // Translate.
                            Message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"),
                                string.Format("Email: {0} or User Name: {1} has been already used by another user!", System.Net.WebUtility.HtmlEncode(Email), System.Net.WebUtility.HtmlEncode(UserName)));
                        }
                    }
                }
            }
            else
            {
                // User name or email was missing: no lookups or saves happen, and only the
                // collected messages are returned.
                Message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Error"), MessageContent);
            }
            return Content(Message, "text/html");
        }

        /// <summary>
        /// Returns the membership partial for one user, with all groups as choices in
        /// FilterView.ModelList and the user's memberships in ModelList.
        /// </summary>
        public IActionResult UserGroupPermissions(int UserId)
        {
            string SessionId = "";
            string MessageContent = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                MessageContent = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(MessageContent, "text/html");
            }
            var messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            if (groupPermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                MessageContent += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(MessageContent, "text/html");
            }
            AdminViewModel avm = new AdminViewModel();
            avm.UserProfile = UserProfile;
            avm.AdminPages = pagePermissions;
            avm.DomainName = DomainName;
            avm.FilterView = new FilterViewModel { Id = UserId };
            var groups = Model<Group>.Get(DomainName);
            avm.FilterView.ModelList.AddRange(groups);
            // Joins UserGroup to Group on GroupId, keeps the rows whose UserProfile is the
            // requested user, and materialises them for this tenant.
            var models = Model<UserGroup>.Join<Group>(ug => ug.Group.GroupId, g => g.GroupId)
                .Where(g => g.UserProfile.UserId == UserId)
                .ToModelList<UserGroup>(DomainName);
            avm.ModelList.AddRange(models);
            return View("/Areas/Administrator/Views/Shared/forms/Auth/_UserGroup.cshtml", avm);
        }
        /// <summary>
        /// Adds a user to a group; needs Edit on "Users", and an existing membership for the same
        /// pair is refused.
        /// </summary>
        public IActionResult UserGroupPermissionsSave(IFormCollection form)
        {
            string SessionId = "";
            string MessageContent = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                MessageContent = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(MessageContent, "text/html");
            }
            var messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var Action = ControllerContext.RouteData.Values["action"].ToString();
            string Controller = ControllerContext.RouteData.Values["controller"].ToString();
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            var perm_edit = groupPermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();
            if (perm_edit == null && UserProfile.IsSuperAdmin == false)
            {
                MessageContent += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(MessageContent, "text/html");
            }
            
            // The form posts the group and user ids, where 0 stands for nothing chosen; a missing
            // group is reported before a missing user.
            int GroupId = Convert.ToInt32(form["GroupId"]);
            int UserId = Convert.ToInt32(form["UserId"]);
            if (GroupId == 0)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "Please, Choose Group!"));
                return Content(MessageContent, "text/html");
            }
            else if (UserId == 0)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "Failed! Please, Choose User!"));
                return Content(MessageContent, "text/html");
            }
            // Counts rows with exactly this group and user pair, which keeps each membership
            // unique.
            var userGroupCount = Model<UserGroup>.GetCount(DomainName, ug => ug.Group.GroupId == GroupId && ug.UserProfile.UserId == UserId);
            if (userGroupCount == 0)
            {
                // Both sides are loaded by id and attached to the new membership.
                UserGroup insertUserGroup = new UserGroup()
                {
                    UserProfile = Model<UserProfile>.GetbyId(DomainName, UserId),
                    Group = Model<Group>.GetbyId(DomainName, GroupId)
                };
                insertUserGroup.Save(DomainName);
                MessageContent = MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Added"));
            }
            else
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! This Group is exists to this user!");
                return Content(MessageContent, "text/html");
            }
            return Content(MessageContent, "text/html");
        }

        /// <summary>
        /// Removes one membership row by its id; needs Edit on "Users".
        /// </summary>
        public IActionResult UserGroupPermissionsDelete(int UserGroupId)
        {
            string Message = "";
            string MessageContent = "";
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            UserProfile UserProfile = Authentication.GetUserProfile(ref Message, HttpContext);
            if (UserProfile == null)
            {
                MessageContent = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(MessageContent, "text/html");
            }
            var messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var Action = ControllerContext.RouteData.Values["action"].ToString();
            string Controller = ControllerContext.RouteData.Values["controller"].ToString();
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            var perm_edit = groupPermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();
            if (perm_edit == null && UserProfile.IsSuperAdmin == false)
            {
                MessageContent += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(MessageContent, "text/html");
            }
            // 0 means no membership was chosen.
            if (UserGroupId == 0)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Please, Choose Group!");
                return Content(MessageContent, "text/html");
            }
            // Existence is checked by a count first, so an unknown id gives a failure card instead
            // of a delete.
            if (Model<UserGroup>.GetCount(DomainName, ug => ug.UserGroupId == UserGroupId) != 0)
            {
                // Only the id is set on the object passed to Delete; no other field is loaded
                // first.
                UserGroup UserGroup = new UserGroup()
                {
                    UserGroupId = UserGroupId
                };
                UserGroup.Delete(DomainName);
                MessageContent += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Deleted"));
            }
            else
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "Failed! Error Deleted!"));
            }
            return Content(MessageContent, "text/html");
        }

        /// <summary>
        /// Returns the direct-permission partial for one user, with admin pages as choices and the
        /// user's grants with the page each one covers.
        /// </summary>
        public IActionResult UserPermissions(int UserId)
        {
            string Message = "";
            string MessageContent = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref Message, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                MessageContent = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(MessageContent, "text/html");
            }
            var messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var pagePermissions = Authentication.getAdminPagesByPermission(DomainName, UserProfile);
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            if (groupPermissions.Count == 0 && UserProfile.IsSuperAdmin == false)
            {
                MessageContent += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(MessageContent, "text/html");
            }
            AdminViewModel avm = new AdminViewModel();
            avm.UserProfile = UserProfile;
            avm.AdminPages = pagePermissions;
            avm.DomainName = DomainName;
            avm.FilterView = new FilterViewModel { Id = UserId };
            // Pages flagged IsFile are the choices for a direct grant.
            var adminPagesFilterModels = Model<AdminPage>.Get(DomainName, ap => ap.IsFile == true);
            avm.FilterView.ModelList.AddRange(adminPagesFilterModels);
            // UserGroup rows are joined to GroupPermission and then to AdminPage, and filtered to
            // the requested user.
            var UserGroups = Model<UserGroup>
                .Join<GroupPermission>(ug => ug.GroupPermission.GroupPermissionId, g => g.GroupPermissionId)
                .Join<GroupPermission, AdminPage>(gp => gp.AdminPage.AdminPageId, ap => ap.AdminPageId)
                .Where(g => g.UserProfile.UserId == UserId)
                .ToModelList<UserGroup>(DomainName);
            // Each item's GroupPermission and then its AdminPage are replaced by full records
            // loaded by id; the second load reads the page id from the permission just loaded, so
            // the two lines must stay in this order.
            foreach (var item in UserGroups)
            {
                item.GroupPermission = Model<GroupPermission>.GetbyId(DomainName, item.GroupPermission.GroupPermissionId);
                item.GroupPermission.AdminPage = Model<AdminPage>.GetbyId(DomainName, item.GroupPermission.AdminPage.AdminPageId);
            }
            avm.ModelList.AddRange(UserGroups);
            return View("/Areas/Administrator/Views/Shared/forms/Auth/_UserPermissions.cshtml", avm);
        }
        /// <summary>
        /// Grants one permission on one admin page directly to a user. Such a grant is a
        /// GroupPermission with no Group, plus a UserGroup row linking that permission row to the
        /// user; needs Edit on "Users".
        /// </summary>
        public IActionResult UserPermissionSave(IFormCollection form)
        {
            
            string Message = "";
            string MessageContent = "";
            UserProfile UserProfile = Authentication.GetUserProfile(ref Message, HttpContext);
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                MessageContent = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(MessageContent, "text/html");
            }
            var messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var Action = ControllerContext.RouteData.Values["action"].ToString();
            string Controller = ControllerContext.RouteData.Values["controller"].ToString();
            List<GroupPermission> groupPermissions = Authentication.GetPermissionsbyAdminPage(DomainName, UserProfile, "Users");
            var perm_edit = groupPermissions.Where(p => p.PermissonCode == Permissions.Edit.ToString()).FirstOrDefault();
            if (perm_edit == null && UserProfile.IsSuperAdmin == false)
            {
                MessageContent += MessageCard.ErrorMessage("Attention", "You have no right to view this page!");
                return Content(MessageContent, "text/html");
            }
            int AdminPageId = Convert.ToInt32(form["AdminPageId"]);
            string PermissionCode = form["PermissionCode"];
            int UserId = Convert.ToInt32(form["UserId"]);
            // Inputs are checked in order: page chosen, user chosen, code present, code valid,
            // user found; the first failure returns its card.
            if (AdminPageId == 0)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! Please, Choose Page!");
                return Content(MessageContent, "text/html");
            }
            if (UserId == 0)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! Please, Choose User!");
                return Content(MessageContent, "text/html");
            }
            if (string.IsNullOrEmpty(PermissionCode))
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! Please, Choose Permission!");
                return Content(MessageContent, "text/html");
            }
            var PermissionList = Enum.GetValues(typeof(Permissions)).Cast<Permissions>().ToList();
            // The posted code must equal the name of a Permissions member exactly, case included.
            if (PermissionList.Where(p => p.ToString() == PermissionCode).Count() == 0)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! Invalid Permission was choosen!");
                return Content(MessageContent, "text/html");
            }
            // The target user is loaded so that the link can hold the object and an unknown id is
            // refused.
            var permUser = Model<UserProfile>.GetbyId(DomainName, UserId);
            if (permUser == null)
            {
                MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! Invalid User was choosen!");
                return Content(MessageContent, "text/html");
            }
            // Looks for an existing group-less row for this page and code, so it is reused instead
            // of adding another.
            var groupPermission = Model<GroupPermission>.Get(DomainName, gp => gp.AdminPage.AdminPageId == AdminPageId && gp.PermissonCode == PermissionCode && gp.Group == null).FirstOrDefault();
            if (groupPermission == null)
            {
                groupPermission = new GroupPermission
                {
                    AdminPage = Model<AdminPage>.GetbyId(DomainName, AdminPageId),
                    PermissonCode = PermissionCode
                };
                groupPermission.Save(DomainName);
                // After saving, the row is fetched again with the same filter, so the link below
                // holds the stored row with its id.
                groupPermission = Model<GroupPermission>.Get(DomainName, gp => gp.AdminPage.AdminPageId == AdminPageId && gp.PermissonCode == PermissionCode && gp.Group == null).FirstOrDefault();
                // In both branches a second link between the same permission row and the same user
                // is refused.
                if (Model<UserGroup>.GetCount(DomainName, ug => ug.GroupPermission.GroupPermissionId == groupPermission.GroupPermissionId && ug.UserProfile.UserId == permUser.UserId) == 0)
                {
                    UserGroup UserGroup = new UserGroup
                    {
                        GroupPermission = groupPermission,
                        UserProfile = permUser
                    };
                    UserGroup.Save(DomainName);
                    MessageContent = MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), "Successfully Added");
                }
                else
                {
                    MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! The User already has this Permission!");
                    return Content(MessageContent, "text/html");
                }
            }
            else
            {
                // Reused row: the user is linked to it unless already linked.
                if(Model<UserGroup>.GetCount(DomainName, ug => ug.GroupPermission.GroupPermissionId == groupPermission.GroupPermissionId && ug.UserProfile.UserId == permUser.UserId) == 0)
                {
                    UserGroup UserGroup = new UserGroup
                    {
                        GroupPermission = groupPermission,
                        UserProfile = permUser
                    };
                    UserGroup.Save(DomainName);
                    MessageContent = MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), "Successfully Added");
                }
                else
                {
                    MessageContent = MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), "Failed! The User already has this Permission!");
                    return Content(MessageContent, "text/html");
                }
            }            
            return Content(MessageContent, "text/html");
        }
    }
}
