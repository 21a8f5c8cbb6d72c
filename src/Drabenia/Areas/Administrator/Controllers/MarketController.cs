/*
 * Serves the administrator template market: one action lists the templates, the other marks a
 * chosen template as purchased and answers with an HTML message card. Both actions first resolve
 * the signed-in profile from the request. When there is none, they redirect to login or return an
 * error card. They then derive a domain name from the request host and pass it to every data and
 * permission call, so which records are read or saved depends on the host the request came in on.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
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
using static System.Collections.Specialized.BitVector32;
using System.Net.Mail;

namespace Drabenia.Areas.Administrator.Controllers
{
    public class MarketController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }
        public IActionResult Templates()
        {
            var sessionRequest = this.HttpContext;
            string SessionId = "";
            // SessionId is passed by ref so GetUserProfile can write into it. A null profile means
            // there is no usable login, and the page sends the user to the Home login page instead
            // of rendering.
            var profile = Authentication.GetUserProfile(ref SessionId, sessionRequest);

            if (profile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            List<PagePermissionViewModel> adminPages = Authentication.getAdminPagesByPermission(DomainName, profile);


            List<Template> templates = Model<Template>.Get(DomainName);



            AdminViewModel model = new AdminViewModel
            {
                UserProfile = profile,
                AdminPages = adminPages,
                DomainName = DomainName
            };


            // Every template returned for the domain is added to ModelList without filtering,
            // after the profile, admin pages and domain name are already set on the view model.
            model.ModelList.AddRange(templates);

            return View(model);
        }

        /// <summary>
        /// Returns an HTML fragment instead of a view, so even a failed login is reported as an
        /// error card that the calling page must display.
        /// </summary>
        public IActionResult PuchaseTemplate(IFormCollection form)
        {
            string SessionId = "";
            var profile = Authentication.GetUserProfile(ref SessionId, this.HttpContext);

            if (profile == null)
            {
                string content = MessageCard.ErrorMessage("Fail", "Failed! Please, Refresh Page and Login!");
                return Content(content, "text/html");
            }

            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            var langFilePath = HostContext.GetTranslationFilePath(DomainName, profile.Language);
            var translateDict = Translation.GetDocument(langFilePath).GetTranslationDictionary(SystemMessages.GetMessageList());

            // A missing TemplateId casts to a null string, which Convert.ToInt32 turns into 0; a
            // non-numeric value makes it throw a FormatException.
            int tempId = Convert.ToInt32((string)form["TemplateId"]);

            var template = Model<Template>.GetbyId(DomainName, tempId);

            if (template != null)
            {
                // Only the IsPurchased flag changes here; Save then writes the template back under
                // the same domain name it was read from.
                template.IsPurchased = true;
                template.Save(DomainName);
            }

            string content2 = MessageCard.SuccessfullyMessage(
                Translation.Translate(translateDict, "Success"),
                Translation.Translate(translateDict, "Successfully Added")
            );

            return Content(content2, "text/html");
        }
    }
}
