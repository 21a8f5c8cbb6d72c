/*
 * Lists the first page of articles attached to the current page, with their author profiles and
 * default cover images. The page size and view file come from the addon file, or from the sub-file
 * when one is given. A separate count query gives the total number of linked articles. The view
 * receives that total along with the page size.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using Drabenia.Models;
using DrabeniaORM;
using DrabeniaORM.Postgresql;
using Drabenia.Areas.Administrator.Models;
using System.Linq.Expressions;

namespace Drabenia.Components
{
    public class ArticlesViewComponent : ViewComponent
    {
        public ArticlesViewComponent(){}
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            if (string.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // The sub-file replaces both the page size and the view file, not just one of them.
            var countPerPage = componentView.AddonFile.CountPerPage;
            var viewFile = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
            {
                countPerPage = componentView.AddonSubFile.CountPerPage;
                viewFile = componentView.AddonSubFile.WidgetFile;
            }
                

            // This count covers every article linked to the page, not only the fetched window. For
            // example, with CountPerPage 10 and 23 linked articles, the list below holds at most
            // 10 articles while totalCount is 23.
            int totalCount = Model<Article>.GetCount().Join<Article, ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId).Where<ArticlePage>(ap => ap.Page.Id == componentView.Page.Id).ToCount(databaseName);

            // This list and the cover images below are both ordered by Article.OrderBy, as the
            // "more" pages are.
            List<Article> articles = Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId).Join<Article, UserProfile>(a => a.UserProfile.UserId, u => u.UserId)
                .Where<ArticlePage>(ap => ap.Page.Id == componentView.Page.Id).OrderBy<Article>(a => a.OrderBy).OffsetFetch(0, countPerPage).ToModelList<Article>(databaseName);

            // Image rows must be default images and belong to articles linked to this page, with
            // both conditions joined by And. The offset 0 and fetch of countPerPage apply to these
            // image rows.
            List<ArticleImage> articleCoverImages = Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId).Join<Article, UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Join<Article, ArticleImage>(a => a.ArticleId, ai => ai.Article.ArticleId)
                .Where<ArticleImage, ArticlePage>(ai => ai.IsDefault == true, ExpressionType.And, ap => ap.Page.Id == componentView.Page.Id).OrderBy<Article>(a => a.OrderBy).OffsetFetch(0, countPerPage).ToModelList<ArticleImage>(databaseName);

            var viewModel = new ArticleViewModel
            {
                articles = articles,
                articleCoverImages = articleCoverImages,
                domainName = databaseName,
                language = componentView.Page.PageLanguage,
                page = componentView.Page,
                Section = componentView.Section,
                articleCountPerPage = countPerPage,
                articleTotalCount = totalCount,
                SectionUrl = componentView.SectionUrl,
                translations = componentView.Translations
            };
            // The path uses the addon name from AddonFile even when the file name came from the
            // sub-file.
            return View($"/Views/Shared/Addons/{componentView.Page.Template.TemplateName}/{componentView.AddonFile.Addon.AddonName}/{viewFile}", viewModel);
        }
    }
}
