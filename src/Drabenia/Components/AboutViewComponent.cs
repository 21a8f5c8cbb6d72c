/*
 * Renders the about widget for the current site. It takes the database name from the request's
 * host, loads the first Aboutus record and wraps it, with the page, section, language and
 * translations from the caller, in an AboutViewModel. The view path is built from the page's
 * template name, the addon name and the widget file.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using Drabenia.Models;
using DrabeniaORM;
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;
using DrabeniaClassLibrary.Models.Addons.Articles;

namespace Drabenia.Components
{
    public class AboutViewComponent : ViewComponent
    {
        public AboutViewComponent(){}
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            // An empty or missing name ends the call with a plain text message, so no query runs.
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // FirstOrDefault yields null when the table has no rows; the view model then carries a
            // null aboutus.
            Aboutus aboutus = Model<Aboutus>.Get(databaseName).FirstOrDefault();

            var viewModel = new AboutViewModel
            {
                aboutus = aboutus,
                domainName = databaseName,
                page = componentView.Page,
                Section = componentView.Section,
                language = componentView.Page.PageLanguage,
                translations = componentView.Translations
            };
            var viewFile = componentView.AddonFile.WidgetFile;
            // A sub-file, when present, replaces the addon file's widget file.
            if (componentView.AddonSubFile != null)
                viewFile = componentView.AddonSubFile.WidgetFile;

            // For example, template "Default", addon "About" and file "about.cshtml" give
            // "/Views/Shared/Addons/Default/About/about.cshtml".
            return View($"/Views/Shared/Addons/{componentView.Page.Template.TemplateName}/{componentView.AddonFile.Addon.AddonName}/{viewFile}", viewModel);
        }
    }
}
