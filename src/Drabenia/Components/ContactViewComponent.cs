/*
 * Renders the contact widget. It reuses AboutViewModel and the first Aboutus record of the site's
 * database, found from the request host. The result goes to the view chosen from the template,
 * addon and widget file.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaGlobalization;
using Drabenia.Models;
using DrabeniaORM;
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;

namespace Drabenia.Components
{
    public class ContactViewComponent : ViewComponent
    {
        public ContactViewComponent(){}
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // FirstOrDefault yields null when no record exists, and the view then receives a null
            // aboutus.
            DrabeniaClassLibrary.Models.Drabenia.Aboutus? aboutus = Model<DrabeniaClassLibrary.Models.Drabenia.Aboutus>.Get(databaseName).FirstOrDefault();
            
            var viewModel = new AboutViewModel
            {
                aboutus = aboutus,
                domainName = databaseName,
                page = componentView.Page,
                Section = componentView.Section,
                language = componentView.Page.PageLanguage,
                translations = componentView.Translations
            };
            // A sub-file, when present, replaces the addon file's widget file.
            var viewFile = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
                viewFile = componentView.AddonSubFile.WidgetFile;

            return View($"/Views/Shared/Addons/{componentView.Page.Template.TemplateName}/{componentView.AddonFile.Addon.AddonName}/{viewFile}", viewModel);
        }
    }
}
