/*
 * Renders the registration widget: it resolves the database for the request host, loads every
 * addon and the servers open for sign-up, and passes them with the page, section, language and
 * translations to the addon's widget view under the page's template folder.
 */
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Management;
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary;
using Drabenia.Models;
using Drabenia.Areas.Administrator.Models;
using DrabeniaGlobalization.Models;
using DrabeniaORM;
using DrabeniaClassLibrary.Models.Addons.Articles;
using System.Linq.Expressions;

namespace Drabenia.Components
{
    public class RegistrationViewComponent : ViewComponent
    {
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            // A null or empty database name stops rendering with a plain text message before any
            // query runs.
            if (string.IsNullOrEmpty(domainName))
            {
                return Content("Website configuration has a problem!");
            }
            List<Addon> addons = DrabeniaORM.Postgresql.Model<Addon>.Get(domainName);
            // Only servers with IsActive true and IsFull false are offered, so inactive or full
            // servers never reach the view.
            List<Server> servers = DrabeniaORM.Postgresql.Model<Server>.Get(domainName, s => s.IsActive == true && s.IsFull == false);

            var viewModel = new RegistrationViewModel()
            {
                domainName = domainName,
                page = componentView.Page,
                Section = componentView.Section,
                language = componentView.Page.PageLanguage,
                translations = componentView.Translations,
                addons = addons,
                servers = servers
            };

            string fileName = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
            {
                fileName = componentView.AddonSubFile.WidgetFile;
            }

            // A non-null sub-file replaces the main widget file. For example, template Default,
            // addon Registration and file Form.cshtml give
            // /Views/Shared/Addons/Default/Registration/Form.cshtml.
            return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + fileName, viewModel);
        }
    }
}
