/*
 * Renders the banner widget for the current page. It reads the page size and view file from the
 * addon file, or from the sub-file when present. It counts the page's banners and loads them, then
 * passes both, with the page size and page context, to a BannerViewModel.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using Drabenia.Models;
using DrabeniaORM;
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;

namespace Drabenia.Components
{
    public class BannerViewComponent : ViewComponent
    {
        public BannerViewComponent(){}
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            if (string.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // The sub-file replaces both the page size and the view file.
            var countPerPage = componentView.AddonFile.CountPerPage;
            var viewFile = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
            {
                countPerPage = componentView.AddonSubFile.CountPerPage;
                viewFile = componentView.AddonSubFile.WidgetFile;
            }
                
            // This count and the list below use the same page filter, so TotalCount equals the
            // number of banners loaded.
            int TotalCount = Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.GetCount().Where<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>(ap => ap.Page.Id == componentView.Page.Id).ToCount(databaseName);
            // All of the page's banners are loaded. countPerPage only reaches the view as a number
            // and does not limit this query.
            List<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner> banners = Model<DrabeniaClassLibrary.Models.Addons.MediaPress.Banner>.Get(databaseName, b => b.Page.Id == componentView.Page.Id).ToList();
            var viewModel = new BannerViewModel
            {
                banner = banners,
                domainName = databaseName,
                language = componentView.Page.PageLanguage,
                page = componentView.Page,
                Section = componentView.Section,
                CountPerPage = countPerPage,
                TotalCount = TotalCount,
                SectionUrl = componentView.SectionUrl,
                translations = componentView.Translations
            };
            // The folder comes from AddonFile's addon name even when the file name came from the
            // sub-file.
            return View($"/Views/Shared/Addons/{componentView.Page.Template.TemplateName}/{componentView.AddonFile.Addon.AddonName}/{viewFile}", viewModel);
        }
    }
}
