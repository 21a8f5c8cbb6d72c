/*
 * Renders a gallery by looking up the article whose Permalink matches the component model. It
 * passes that Article directly as the view model, not a wrapper.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaGlobalization;
using Drabenia.Models;
using DrabeniaORM;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Addons.Articles;
using Drabenia.Areas.Administrator.Models;

namespace Drabenia.Components
{
    public class GalleryViewComponent : ViewComponent
    {
        public GalleryViewComponent(){}
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // If no article matches, article is null and is still passed to the view.
            Article? article = Model<Article>.Get(databaseName, a=>a.Permalink == componentView.Permalink).FirstOrDefault();

            var viewFile = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
                viewFile = componentView.AddonSubFile.WidgetFile;

            // Unlike the other widgets, the view gets no domain, language or translations, only
            // the article.
            return View($"/Views/Shared/Addons/{componentView.Page.Template.TemplateName}/{componentView.AddonFile.Addon.AddonName}/{viewFile}", article);
        }
    }
}
