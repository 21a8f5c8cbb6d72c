/*
 * Lets a signed-in administrator view and edit their own profile and password. The two page
 * actions load the session profile, collect the admin pages allowed for the host's domain, and
 * render a shared view. The two save actions are posted forms. They update the same profile
 * object, persist it under the domain name, and answer with a translated HTML message card instead
 * of a view. Only a successful password change also writes a UserLog entry. That entry is tied to
 * the session code that GetUserProfile returned through its ref argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Wangkanai.Detection.Services;
using Wangkanai.Detection;
using Drabenia.Models;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Areas.Administrator.HtmlModels;
using DrabeniaGlobalization;
using DrabeniaORM;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary;
using DrabeniaClassLibrary.Models;
using DrabeniaClassLibrary.Models.Auth;
using Newtonsoft.Json;
using Drabenia.Messages;
using Microsoft.AspNetCore.Http;
using SkiaSharp;
using DrabeniaClassLibrary.Models.Drabenia;

namespace Drabenia.Areas.Administrator.Controllers
{
    public class ProfileController : Controller
    {
        private readonly ILogger<HomeController> _logger;
        private readonly IWebHostEnvironment _env;

        private readonly IDetectionService _detectionService;
        public ProfileController(ILogger<HomeController> logger, IWebHostEnvironment env, IDetectionService detectionService)
        {
            _env = env;
            _logger = logger;
            _detectionService = detectionService;
        }

        public IActionResult ChangePassword()
        {
            string SessionId = "";
            // SessionId is passed by ref so GetUserProfile can fill it in; a null profile
            // redirects to login before any domain or permission lookup happens.
            var profile = Authentication.GetUserProfile(ref SessionId, this.HttpContext);

            if (profile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            List<PagePermissionViewModel> adminPages = Authentication.getAdminPagesByPermission(DomainName, profile);

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = profile,
                AdminPages = adminPages,
                DomainName = DomainName
            };

            // An explicit path is given, so the view is taken from Shared/pages instead of being
            // found by the action and controller names.
            return View("/Areas/Administrator/Views/Shared/pages/ChangePassword.cshtml", model);
        }

        public IActionResult ChangePasswordSave(IFormCollection form)
        {
            string SessionId = "";
            string content = "";
            string sendText = "";
            //Profile Bilgilerini Session'dan Alma
            var profile = Authentication.GetUserProfile(ref SessionId, this.HttpContext);

            //Giriş Kontrol
            if (profile == null)
            {
                content = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(content, "text/html");
            }

            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var langFilePath = HostContext.GetTranslationFilePath(DomainName, profile.Language);
            var translateDict = Translation.GetDocument(langFilePath).GetTranslationDictionary(SystemMessages.GetMessageList());

            // The action and controller names are read up front only so the audit log written
            // after a successful change can record where it came from.
            var actionName = this.ControllerContext.RouteData.Values["action"].ToString();
            var controllerName = this.ControllerContext.RouteData.Values["controller"].ToString();

            // A missing form field becomes an empty string here, because an empty StringValues
            // converts to string.Empty, so the checks below never see null.
            string CurrentPassword = form["CurrentPassword"].ToString();
            string NewPassword = form["NewPassword"].ToString();
            string ConfirmPassword = form["ConfirmPassword"].ToString();

            // Each failed check appends a translated message plus "<br />", so all problems are
            // reported together in one error card rather than stopping at the first.
            if (string.IsNullOrEmpty(CurrentPassword))
            {
                sendText = sendText + Translation.Translate(translateDict, "Please Enter The Current Password") + "<br />";
            }
            if (string.IsNullOrEmpty(NewPassword))
            {
                sendText = sendText + Translation.Translate(translateDict, "Please Enter New Password") + "<br />";
            }
            if (string.IsNullOrEmpty(ConfirmPassword))
            {
                sendText = sendText + Translation.Translate(translateDict, "Please Enter Confirm Password") + "<br />";
            }
            // Two blank fields compare equal, so leaving both empty produces only the "Please
            // Enter" messages and not the mismatch message.
            if (NewPassword != ConfirmPassword) // Şifre ve Şifre Tekrar aynı değil ise
            {
                sendText = sendText + Translation.Translate(translateDict, "New Password and Confirm Password are not the same") + "<br />";
            }
            // The strength test runs only when every earlier check passed. Example: NewPassword
            // "abc" with ConfirmPassword "abd" reports only the mismatch, and strength is never
            // evaluated.
            if (!Authentication.GetPasswordStrength(NewPassword) && string.IsNullOrEmpty(sendText))// Şifrenin Seviyesi Yeterli mi?
            {
                sendText = sendText + Translation.Translate(translateDict, "Password is not strong enough") + "<br />";
            }

            if (string.IsNullOrEmpty(sendText))
            {
                // The stored value is the result of EncryptPassword, not the typed password. The
                // profile is saved before the log entry, so a failure while logging happens after
                // the password has already changed.
                profile.Password = Collection.EncryptPassword(NewPassword);
                profile.Save(DomainName);
                content = content + MessageCard.SuccessfullyMessage(
                    Translation.Translate(translateDict, "Success"),
                    Translation.Translate(translateDict, "Successfully Updated")
                );

                // The Session is looked up by the code GetUserProfile wrote into SessionId.
                // FirstOrDefault gives null when no row matches, and the log is still saved with
                // only the user id as its parameter.
                var log = new UserLog
                {
                    Session = Model<Session>.Get(DomainName, s => s.SessionCode == SessionId).FirstOrDefault(),
                    Title = LogType.View.ToString(),
                    ControllerName = controllerName,
                    ActionName = actionName,
                    Message = "Action Completed: Change Password",
                    Parameters = profile.UserId.ToString()
                };

                log.Save(DomainName);

            }
            else
            {
                // On the error path nothing is saved and no log entry is written; the accumulated
                // messages become the card's body.
                content = content + MessageCard.ErrorMessage(
                      Translation.Translate(translateDict, "Fail"),
                      sendText
                  );
            }

            return Content(content, "text/html");
        }


        public IActionResult UserProfile()
        {
            string SessionId = "";
            // Same login gate as ChangePassword: without a profile the user is redirected, and no
            // domain or admin-page lookup runs.
            var profile = Authentication.GetUserProfile(ref SessionId, this.HttpContext);

            if (profile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            List<PagePermissionViewModel> adminPages = Authentication.getAdminPagesByPermission(DomainName, profile);

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = profile,
                AdminPages = adminPages,
                DomainName = DomainName
            };

            // Like ChangePassword, it renders a fixed Shared/pages view with the profile and the
            // domain's permitted admin pages.
            return View("/Areas/Administrator/Views/Shared/pages/UserProfile.cshtml", model);
        }

        public IActionResult UserProfileSave(IFormCollection form)
        {
            string SessionId = "";
            string content = "";

            var profile = Authentication.GetUserProfile(ref SessionId, this.HttpContext);

            if (profile == null)
            {
                content = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(content, "text/html");
            }

            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var langFilePath = HostContext.GetTranslationFilePath(DomainName, profile.Language);
            var translateDict = Translation.GetDocument(langFilePath).GetTranslationDictionary(SystemMessages.GetMessageList());

            // No field is validated. A field left out of the form overwrites the stored value with
            // an empty string, and no log entry is written for this change.
            profile.FirstName = form["FirstName"].ToString();
            profile.LastName = form["LastName"].ToString();
            profile.Gender = form["Gender"].ToString();
            profile.Save(DomainName);

            content = content + MessageCard.SuccessfullyMessage(
                   Translation.Translate(translateDict, "Success"),
                   Translation.Translate(translateDict, "Successfully Updated")
               );
            return Content(content, "text/html");
        }

    }
}
