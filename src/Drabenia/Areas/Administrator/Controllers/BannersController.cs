/*
 * Serves the administrator screens for banners: an HTML edit form, save and delete actions that
 * answer with HTML message cards, and an image upload that answers with JSON. Every action starts
 * the same way: it resolves the signed-in profile from the request's session and the database name
 * from the request host. It then loads the translation dictionary for the user's language and the
 * user's permissions on the Banners admin page. Super administrators pass every permission check.
 * The database name from the host is passed to each ORM and banner-folder call. The update in
 * BannerSave, the delete, and the new-banner upload each record a user log entry tied to the
 * current session.
 */
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Areas.Administrator.HtmlModels;
using Drabenia.Areas.Administrator.Controllers;
using Drabenia.Messages;
using Drabenia.Models;
using DrabeniaGlobalization;
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace Drabenia.Areas.Administrator.Controllers
{
    /// <summary>
    /// Every action returns content or JSON for the calling admin page and never redirects, so a
    /// refusal reaches the caller as a message card or as a JSON body with flag false.
    /// </summary>
    public class BannersController : Controller
    {
        /// <summary>
        /// Renders the banner image form. With a non-zero id it loads that banner and sets
        /// FilterView.Id to it; with zero it prepares the form for a new banner. Any permission at
        /// all on the Banners page is enough to open it.
        /// </summary>
        public IActionResult BannerImage(int BannerId)
        {
            // GetUserProfile fills this through ref; the actions that write a user log use it to
            // find the matching session row.
            var SessionId = "";
            string displayMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            // A null profile means there is no valid login. The reply is an untranslated card
            // because the user's language, which the translation lookup needs, is not known yet.
            if (UserProfile == null)
            {
                displayMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(displayMessage, "text/html");
            }

            // Loads the translation file for this host and the user's language and builds a
            // dictionary over the system message list; every Translate call below looks its text
            // up in it.
            var TranslationDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(domainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(domainName, UserProfile);
            // Rights are looked up under the name of AddonsController.Banners, so every banner
            // action uses the permissions of that admin page.
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(domainName, UserProfile, nameof(Drabenia.Areas.Administrator.Controllers.AddonsController.Banners));
            // An empty permission list refuses access unless the user is a super administrator;
            // which permission the user holds does not matter for viewing.
            if (AdminPagePermissions.Count == 0 && !UserProfile.IsSuperAdmin)
            {
                displayMessage = displayMessage + MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Attention"), Translation.Translate(TranslationDictionary, "You have no right to view this page!"));
                return Content(displayMessage, "text/html");
            }

            var AdminViewModel = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                DomainName = domainName,
            };
            if (BannerId != 0)
            {
                AdminViewModel.FilterView = new FilterViewModel { Id = BannerId };
                var Banner = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.GetbyId(domainName, BannerId);
                // The loaded banner is handed to the view through ModelList, next to the id in
                // FilterView.
                AdminViewModel.ModelList.Add(Banner);
            }
            else
            {
                AdminViewModel.FilterView = new FilterViewModel { Id = 0 };
            }
            // The page list is added in both cases so the form can offer pages to link the banner
            // to; the choice comes back as PageId in BannerSave and BannerImagesUpload.
            AdminViewModel.FilterView.ModelList.AddRange(DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Drabenia.Page>.Get(domainName));

            return View("/Areas/Administrator/Views/Shared/forms/Banners/_Image.cshtml", AdminViewModel);
        }

        /// <summary>
        /// Writes the posted title, dates and page onto an existing banner and answers with an HTML
        /// card. Banner rows are created in BannerImagesUpload; the only row saved here is one
        /// loaded by id.
        /// </summary>
        public IActionResult BannerSave(IFormCollection form)
        {
            var SessionId = "";
            string displayMessage = "";
            string errorMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                displayMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(displayMessage, "text/html");
            }

            var TranslationDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(domainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(domainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(domainName, UserProfile, nameof(Drabenia.Areas.Administrator.Controllers.AddonsController.Banners));
            // Create and Update rights are picked out by their codes, and FirstOrDefault yields
            // null for a right the user lacks. The first gate admits a user holding either one;
            // the specific right is checked again once the id shows whether this is a create or an
            // update.
            var Permission_Create = AdminPagePermissions.Where(p => p.PermissonCode == DrabeniaClassLibrary.Models.Auth.Permissions.Create.ToString()).FirstOrDefault();
            var Permission_Modify = AdminPagePermissions.Where(p => p.PermissonCode == DrabeniaClassLibrary.Models.Auth.Permissions.Update.ToString()).FirstOrDefault();

            if (Permission_Create == null && Permission_Modify == null && !UserProfile.IsSuperAdmin)
            {
                displayMessage = displayMessage + MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Attention"), Translation.Translate(TranslationDictionary, "You have no right to view this page!"));
                return Content(displayMessage, "text/html");
            }

            // BannerId is 0 for a new banner and the row id for an existing one, which chooses the
            // branch below.
            int BannerId = Convert.ToInt32(form["BannerId"]);
            string BannerTitle = form["BannerTitle"];
            string dateStart_String = form["DateStart"];
            string dateEnd_String = form["DateEnd"];
            string BannerPath = form["BannerPath"];
            
            // Missing dates fall back to now and to one hundred years from now, so a banner
            // without dates starts at once and in practice never ends.
            DateTime dateStart = DateTime.Now;
            DateTime dateEnd = DateTime.Now.AddYears(100);
            if (!String.IsNullOrEmpty(dateStart_String))
            {
                dateStart = Convert.ToDateTime(form["DateStart"]);
            }
            if (!String.IsNullOrEmpty(dateEnd_String))
            {
                dateEnd = Convert.ToDateTime(form["DateEnd"]);
            }

            // Validation errors are collected as translated lines joined by <br /> so several can
            // share one card; the title is the only field checked.
            if (String.IsNullOrEmpty(BannerTitle))
            {
                errorMessage += Translation.Translate(TranslationDictionary, "Banner Title Is Empty!") + "<br />";
            }
            

            // Any collected error skips every database change and returns the errors in a Fail
            // card.
            if (String.IsNullOrEmpty(errorMessage)) // No Error
            {
                if (BannerId == 0)   // New Item
                {
                    if (Permission_Create == null && !UserProfile.IsSuperAdmin)
                    {
                        displayMessage += MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Attention"), Translation.Translate(TranslationDictionary, "You have no right to view this page!"));
                        return Content(displayMessage, "text/html");
                    }
                }
                else  // Update
                {
                    if (Permission_Modify == null && !UserProfile.IsSuperAdmin)
                    {
                        displayMessage += MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Attention"), Translation.Translate(TranslationDictionary, "You have no right to view this page!"));
                        return Content(displayMessage, "text/html");
                    }

                    // The banner is reloaded and only its title, dates and page are overwritten;
                    // the stored image name is left as BannerImagesUpload set it.
                    var bannerObj = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.GetbyId(domainName, BannerId);
                    if (bannerObj != null)
                    {
                        bannerObj.BannerTitle = BannerTitle;
                        bannerObj.DateStart = dateStart;
                        bannerObj.DateEnd = dateEnd;
                        // PageId picks the linked page, and the result of the page lookup is
                        // stored on the banner as is.
                        bannerObj.Page = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Drabenia.Page>.GetbyId(domainName, Convert.ToInt32(form["PageId"]));
                        bannerObj.Save(domainName);

                        displayMessage = MessageCard.SuccessfullyMessage(Translation.Translate(TranslationDictionary, "Success"), Translation.Translate(TranslationDictionary, "Successfully Updated"));
                        // The log entry records the current session, a Modify title, the route's
                        // controller and action names, and the banner id, so the change can be
                        // traced back to a login.
                        new DrabeniaClassLibrary.Models.Auth.UserLog
                        {
                            Session = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Auth.Session>.Get(domainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                            Title = DrabeniaClassLibrary.Models.Auth.LogType.Modify.ToString(),
                            ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(),
                            ActionName = this.ControllerContext.RouteData.Values["action"].ToString(),
                            Parameters = BannerId.ToString()
                        }.Save(domainName);
                    }
                    else
                    {
                        // An id with no stored row gets the does-not-exist card, and nothing is
                        // saved.
                        displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), Translation.Translate(TranslationDictionary, "Banner does not exist!"));
                    }
                }
            }
            else
            {
                displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), errorMessage);
            }
            return Content(displayMessage, "text/html");
        }

        /// <summary>
        /// Deletes a banner after a Delete-permission check and answers with an HTML card. With a
        /// zero id nothing is deleted, and the reply is empty content.
        /// </summary>
        public IActionResult BannerDelete(int BannerId)
        {
            var SessionId = "";
            string displayMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                displayMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(displayMessage, "text/html");
            }

            var TranslationDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(domainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(domainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(domainName, UserProfile, nameof(Drabenia.Areas.Administrator.Controllers.AddonsController.Banners));

            // Only the Delete right counts here; Create or Update alone does not allow removal.
            var Permission_Delete = AdminPagePermissions.Where(p => p.PermissonCode == DrabeniaClassLibrary.Models.Auth.Permissions.Delete.ToString()).FirstOrDefault();
            if (Permission_Delete == null && !UserProfile.IsSuperAdmin)
            {
                displayMessage = displayMessage + MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Attention"), Translation.Translate(TranslationDictionary, "You have no right to view this page!"));
                return Content(displayMessage, "text/html");
            }

            var AdminViewModel = new AdminViewModel
            {
                UserProfile = UserProfile,
                AdminPages = AdminPages,
                AdminPagePermissions = AdminPagePermissions,
                DomainName = domainName,
            };
            if (BannerId != 0)
            {
                var Banner = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.GetbyId(domainName, BannerId);
                // GetbyId gives null for an id that does not exist, which answers with the "does
                // not exist" card.
                if (Banner == null)
                {
                    displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), Translation.Translate(TranslationDictionary, "Banner does not exist!"));
                    return Content(displayMessage, "text/html");
                }
                // The row is deleted before the success card and the log entry are built, so the
                // log records the id of a banner that no longer exists.
                Banner.Delete(domainName);
                displayMessage += MessageCard.SuccessfullyMessage(Translation.Translate(TranslationDictionary, "Success"), Translation.Translate(TranslationDictionary, "Successfully Deleted"));
                new DrabeniaClassLibrary.Models.Auth.UserLog
                {
                    Session = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Auth.Session>.Get(domainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = DrabeniaClassLibrary.Models.Auth.LogType.Delete.ToString(),
                    ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(),
                    ActionName = this.ControllerContext.RouteData.Values["action"].ToString(),
                    Parameters = BannerId.ToString()
                }.Save(domainName);
            }
            return Content(displayMessage, "text/html");
        }

        /// <summary>
        /// Takes an uploaded image and either creates a new banner around it (BannerId 0) or
        /// replaces the image of an existing banner. Replies are JSON with flag true or false, a
        /// plain message, an HTML card in messageHtml and, on failure, an errorcode name; on
        /// success, message holds the stored file name.
        /// </summary>
        public JsonResult BannerImagesUpload(IFormFile postedFile, IFormCollection form)
        {
            var SessionId = "";
            string displayMessage = "";
            var UserProfile = Authentication.GetUserProfile(ref SessionId, HttpContext);
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (UserProfile == null)
            {
                displayMessage = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                // The JSON carries both the plain text and the HTML card, plus login_error, so the
                // caller can tell a lost login from other failures.
                return Json(new
                {
                    flag = false,
                    message = "Failed! Please, Refresh Page and Login!",
                    messageHtml = displayMessage,
                    errorcode = ErrorCode.login_error.ToString()
                });
            }
            var TranslationDictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(domainName, UserProfile.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
            var AdminPages = Authentication.getAdminPagesByPermission(domainName, UserProfile);
            var AdminPagePermissions = Authentication.GetPermissionsbyAdminPage(domainName, UserProfile, nameof(Drabenia.Areas.Administrator.Controllers.AddonsController.Banners));
            var Permission_Create = AdminPagePermissions.Where(p => p.PermissonCode == DrabeniaClassLibrary.Models.Auth.Permissions.Create.ToString()).FirstOrDefault();
            var Permission_Modify = AdminPagePermissions.Where(p => p.PermissonCode == DrabeniaClassLibrary.Models.Auth.Permissions.Update.ToString()).FirstOrDefault();

            // The permission card is built up front so that the refusals at the first gate and in
            // both branches can share it as messageHtml; later outcomes replace it.
            displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), Translation.Translate(TranslationDictionary, "You have no right to view this page!"));
            if (Permission_Create == null && Permission_Modify == null && !UserProfile.IsSuperAdmin)
            {
                return Json(new
                {
                    flag = false,
                    message = Translation.Translate(TranslationDictionary, "You have no right to view this page!"),
                    messageHtml = displayMessage,
                    errorcode = ErrorCode.permission_error.ToString()
                });
            }

            var BannerId = Convert.ToInt32(form["BannerId"]);

            if (postedFile != null)
            {
                // Path.GetExtension keeps the leading dot, and lowering it makes the check ignore
                // case. For example, "Photo.JPG" gives ".jpg", which is compared with the
                // supported list and reused in the stored file name.
                string extension = Path.GetExtension(postedFile.FileName).ToLower();

                // An extension outside the list is refused before any file is written or any row
                // is touched.
                if (!UploadUtilities.supportedBannerImages.Contains(extension))
                {
                    displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), Translation.Translate(TranslationDictionary, "File extension is not allowed"));
                    return Json(new
                    {
                        flag = false,
                        message = Translation.Translate(TranslationDictionary, "File extension is not allowed"),
                        messageHtml = displayMessage,
                        errorcode = ErrorCode.extension_error.ToString()
                    });
                }

                if (BannerId == 0)   // New Image
                {
                    if (Permission_Create == null && !UserProfile.IsSuperAdmin)
                    {
                        return Json(new
                        {
                            flag = false,
                            message = Translation.Translate(TranslationDictionary, "You have no right to view this page!"),
                            messageHtml = displayMessage,
                            errorcode = ErrorCode.permission_error.ToString()
                        });
                    }

                    string BannerTitle = form["BannerTitle"];
                    // The dates follow the same defaults as BannerSave: now, and one hundred years
                    // from now.
                    var DateStart = String.IsNullOrEmpty(form["DateStart"]) ? DateTime.Now : Convert.ToDateTime(form["DateStart"]);
                    var DateEnd = String.IsNullOrEmpty(form["DateEnd"]) ? DateTime.Now.AddYears(100) : Convert.ToDateTime(form["DateEnd"]);
                                        
                    // The number in the file name is the highest existing BannerId plus one, found
                    // by reading every banner and taking the last after sorting. With banners 3, 7
                    // and 41 stored, the name ends in "-42" plus the extension; with none, it ends
                    // in "-1".
                    var banner = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.Get(domainName).OrderBy(b => b.BannerId).LastOrDefault();
                    string imageName = Collection.PermalinkCreator(BannerTitle) + "-" + ((banner != null ? banner.BannerId : 0) + 1).ToString() + extension;
                    // FileMode.Create overwrites any file of the same name in this host's banner
                    // folder. The file is written before the banner row is saved.
                    using (FileStream stream = new FileStream(Path.Combine(HostContext.GetBannerFolderPath(domainName), imageName), FileMode.Create, FileAccess.Write))
                    {
                        postedFile.CopyTo(stream);
                    }

                    // The new row stores only the file name in BannerPath; the folder comes from
                    // GetBannerFolderPath whenever the path is built.
                    var banner_New = new DrabeniaClassLibrary.Models.Addons.MediaPress.Banner()
                    {
                        BannerTitle = BannerTitle,
                        DateStart = DateStart,
                        DateEnd = DateEnd,
                        BannerPath = imageName,
                        Page = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Drabenia.Page>.GetbyId(domainName, Convert.ToInt32(form["PageId"])),
                    };

                    // Save and update banner object
                    BannerId = banner_New.Save(domainName);
                    // The Save result is used as the banner id in the log. The title joins Create
                    // and UploadFile, and the parameters hold both the id and the file name.
                    new DrabeniaClassLibrary.Models.Auth.UserLog
                    {
                        Session = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Auth.Session>.Get(domainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                        Title = DrabeniaClassLibrary.Models.Auth.LogType.Create.ToString() + " + " + DrabeniaClassLibrary.Models.Auth.LogType.UploadFile.ToString(),
                        ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(),
                        ActionName = this.ControllerContext.RouteData.Values["action"].ToString(),
                        Parameters = "BannerId=" + BannerId.ToString() + ", ImageName=" + imageName
                    }.Save(domainName);

                    displayMessage = MessageCard.SuccessfullyMessage(Translation.Translate(TranslationDictionary, "Success"), Translation.Translate(TranslationDictionary, "Successfully Added"));
                    // On success, message carries the stored file name rather than a text, so the
                    // caller can show or reference the new image.
                    return Json(new
                    {
                        flag = true,
                        messageHtml = displayMessage,
                        message = imageName
                    });
                }
                else // Update Image
                {
                    // Replacing an image needs the Update right, even though the first gate let
                    // through users with only Create.
                    if (Permission_Modify == null && !UserProfile.IsSuperAdmin)
                    {
                        return Json(new
                        {
                            flag = false,
                            message = Translation.Translate(TranslationDictionary, "You have no right to view this page!"),
                            messageHtml = displayMessage,
                            errorcode = ErrorCode.permission_error.ToString()
                        });
                    }
                    // A missing banner answers with the "does not exist" message and writes no file.
                    var banner = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.GetbyId(domainName, BannerId);
                    if (banner == null)
                    {
                        displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), Translation.Translate(TranslationDictionary, "Banner does not exist!"));
                        return Json(new { flag = false, message = Translation.Translate(TranslationDictionary, "Banner does not exist!"), messageHtml = displayMessage, errorcode = ErrorCode.upload_error.ToString() });
                    }
                    // The name is rebuilt from the stored title and the banner's own id, so
                    // uploading again with the same extension overwrites the previous file, while
                    // a changed title yields a new name.
                    string imageName = Collection.PermalinkCreator(banner.BannerTitle) + "-" + banner.BannerId.ToString() + extension;
                    using (FileStream stream = new FileStream(Path.Combine(HostContext.GetBannerFolderPath(domainName), imageName), FileMode.Create, FileAccess.Write))
                    {
                        postedFile.CopyTo(stream);
                    }

                    // Save and update banner object
                    banner.BannerPath = imageName;
                    // Only BannerPath changes on the row, and this branch writes no user log
                    // entry.
                    banner.Save(domainName);
                    displayMessage = MessageCard.SuccessfullyMessage(Translation.Translate(TranslationDictionary, "Success"), Translation.Translate(TranslationDictionary, "Successfully Updated"));
                    return Json(new
                    {
                        flag = true,
                        messageHtml = displayMessage,
                        message = imageName
                    });
                }
            }
            else
            {
                // A request without a file part gets upload_error, the same code used for a
                // missing banner.
                displayMessage = MessageCard.ErrorMessage(Translation.Translate(TranslationDictionary, "Fail"), Translation.Translate(TranslationDictionary, "File upload failed!"));
                return Json(new
                {
                    flag = false,
                    message = Translation.Translate(TranslationDictionary, "File upload failed!"),
                    messageHtml = displayMessage,
                    errorcode = ErrorCode.upload_error.ToString()
                });
            }
        }

    }
}
