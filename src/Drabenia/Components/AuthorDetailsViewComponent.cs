/*
 * Renders an author page for the user whose UserName equals the permalink. It loads up to 10 of
 * that author's articles, the page links of all their articles and their default cover images. It
 * also loads a public list of up to 12 articles from any author, plus article images. Everything
 * goes into an AuthorDetailViewModel, rendered through the template, addon and widget-file path.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using DrabeniaORM.Postgresql;
using System.Linq.Expressions;

namespace Drabenia.Components
{
    public class AuthorDetailsViewComponent : ViewComponent
    {
        public AuthorDetailsViewComponent() { }
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);

            if (string.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // The permalink is compared with UserName, not with an article field.
            UserProfile? userProfile = Model<UserProfile>.Get(databaseName, u => u.UserName == componentView.Permalink).FirstOrDefault();

            // An unknown author ends the call with a plain text message, before any article query.
            if (userProfile == null)
                return Content("Author Not Found!");

            // This page size is fixed here rather than read from the addon file.
            int countPerPage = 10;

            // No ordering is applied, so which 10 articles are returned depends on the database's
            // row order.
            List<Article> articles = Model<Article>.Join<UserProfile>(a => a.UserProfile.UserId, u=>u.UserId)
                .Where<Article>(a => a.UserProfile.UserId == userProfile.UserId).OffsetFetch(0, countPerPage).ToModelList<Article>(databaseName);

            // These page links cover all of the author's articles, not only the 10 fetched above.
            List<ArticlePage> articlePages = Model<ArticlePage>.Join<Article>(ap => ap.Article.ArticleId, a => a.ArticleId).Join<ArticlePage, Page>(ap => ap.Page.Id, p => p.Id)
                .Where<Article>(a => a.UserProfile.UserId == userProfile.UserId).ToModelList<ArticlePage>(databaseName);

            // Only default images of this author's articles are kept, with both conditions joined
            // by And. No fetch limit applies.
            List<ArticleImage> articleCoverImages = Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId).Join<Article, UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Join<Article, ArticleImage>(a => a.ArticleId, ai => ai.Article.ArticleId)
                .Where<ArticleImage, UserProfile>(ai => ai.IsDefault == true, ExpressionType.And, up => up.UserId == userProfile.UserId).ToModelList<ArticleImage>(databaseName);

            // This list is not filtered by author. It takes the first 12 articles that have a
            // matching profile.
            List<Article> articlesPublic = Model<Article>.Join<UserProfile>(a => a.UserProfile.UserId, u => u.UserId).OffsetFetch(0, 12).ToModelList<Article>(databaseName);

            // This query has no IsDefault filter and no fetch limit.
            List<ArticleImage> articleCoverImagesPublic = Model<Article>.Join<ArticleImage>(a => a.ArticleId, ai => ai.Article.ArticleId).ToModelList<ArticleImage>(databaseName);

            var viewModel = new AuthorDetailViewModel
            {
                UserProfile = userProfile,
                domainName = databaseName,
                articles = articles,
                articlePages = articlePages,
                articleCoverImages = articleCoverImages,
                articlesPublic = articlesPublic,
                articleCoverImagesPublic = articleCoverImagesPublic,
                Section = componentView.Section,
                SectionUrl = componentView.SectionUrl,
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
