/*
 * Returns the default view for the FindSuri admin controller, passing no model and doing no login
 * or permission check, unlike the banner actions.
 */
using DrabeniaORM.Postgresql;

using Drabenia.Areas.Administrator.Models;
using Drabenia.Areas.Administrator.HtmlModels;
using Drabenia.Messages;
using Drabenia.Models;
using DrabeniaGlobalization;

using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace Drabenia.Areas.Administrator.Controllers
{
    public class FindSuriController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }
    }
}
