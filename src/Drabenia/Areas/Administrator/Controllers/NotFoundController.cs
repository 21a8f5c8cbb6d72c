/*
 * Handles administrator URLs that did not match a route, using reflection. It builds a controller
 * type name from ControllerParam, looks that type up in the running assembly, and checks that the
 * requested action exists as a public method before redirecting to it. Any name that does not
 * resolve sends the user to the Home login page rather than showing an error page. The injected
 * logger, environment and detection service are stored but not consulted by AdminIndex.
 */
using System;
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
using System.Reflection;

namespace Drabenia.Areas.Administrator.Controllers
{
    public class NotFoundController : Controller
    {
        private readonly ILogger<HomeController> _logger;
        private readonly IWebHostEnvironment _env;

        private readonly IDetectionService _detectionService;
        public NotFoundController(ILogger<HomeController> logger, IWebHostEnvironment env, IDetectionService detectionService)
        {
            _env = env;
            _logger = logger;
            _detectionService = detectionService;
        }

        public IActionResult AdminIndex(string ControllerParam, string ActionParam)
        {
            var assembly = Assembly.GetExecutingAssembly();
            // Example: ControllerParam "Recovery" gives
            // "Drabenia.Areas.Administrator.Controllers.RecoveryController". GetType matches names
            // case-sensitively, so "recovery" yields null and falls through to the login redirect.
            string classname = string.Format("Drabenia.Areas.Administrator.Controllers.{0}Controller", ControllerParam);
            Type type = assembly.GetType(classname);
            if (type == null)
            {
                return RedirectToAction("Login", "Home");
            }

            // With no action segment, the controller must have an Index method. For Recovery this
            // redirects to Index, which itself forwards to Backup.
            if (ActionParam == null)
            {
                bool indexExists = type.GetMethod("Index") != null;

                if (indexExists == false)
                    return RedirectToAction("Login", "Home");

                return RedirectToAction("Index", ControllerParam);
            }

            // GetMethod searches only public methods here, so the name of a private helper is
            // treated the same as an unknown action.
            if (type.GetMethod(ActionParam) == null)
            {
                return RedirectToAction("Login", "Home");
            }

            return RedirectToAction(ActionParam, ControllerParam);
        }

    }
}
