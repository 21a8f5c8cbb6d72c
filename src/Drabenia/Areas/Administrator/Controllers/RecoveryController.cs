/*
 * Guards the administrator backup page. Index always forwards to Backup. Backup requires a
 * signed-in profile, then loads both the admin page list and the group permissions granted for the
 * "Backup" page under the host-derived domain name. It renders the view only for users who hold at
 * least one such permission or are super administrators. The logger and detection service are
 * injected and stored but not used by these actions.
 */
using System;
using System.Collections.Generic;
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
    public class RecoveryController : Controller
    {
        private readonly ILogger<RecoveryController> _logger;
        private readonly IDetectionService _detectionService;
        public RecoveryController(ILogger<RecoveryController> logger, IDetectionService detectionService)
        {
            _logger = logger;
            _detectionService = detectionService;
        }

        public IActionResult Index()
        {
            // Index has no page of its own; any request for it lands on Backup, which then applies
            // its own login and permission checks.
            return RedirectToAction("Backup");
        }

        public IActionResult Backup()
        {
            string SessionId = "";
            var profile = Authentication.GetUserProfile(ref SessionId, this.HttpContext);

            if (profile == null)
            {
                return RedirectToAction("Login", "Home");
            }
            string DomainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            List<PagePermissionViewModel> adminPages = Authentication.getAdminPagesByPermission(DomainName, profile);
            // Permissions are looked up for the page key "Backup", separately from the admin menu
            // list, so reaching the URL directly still requires a grant for this specific page.
            List<GroupPermission> permission = Authentication.GetPermissionsbyAdminPage(DomainName, profile, "Backup");

            // Example: a regular user with zero Backup permission rows is sent to login, while a
            // super administrator with the same empty list passes through and gets an empty
            // AdminPagePermissions list.
            if (permission.Count == 0 && !profile.IsSuperAdmin)
            {
                return RedirectToAction("Login", "Home");
            }

            AdminViewModel model = new AdminViewModel
            {
                UserProfile = profile,
                AdminPages = adminPages,
                AdminPagePermissions = permission,
                DomainName = DomainName
            };

            return View(model);
        }

    }
}
