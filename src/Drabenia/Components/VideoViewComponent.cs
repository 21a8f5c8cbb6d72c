/*
 * Renders the video widget from article data. It resolves the host's database, loads the articles
 * linked to the current page through ArticlePage along with the default cover images, and passes
 * both with the language and translations in an ArticleViewModel to the addon's widget view.
 */
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.Articles;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;
using DrabeniaORM;

namespace Drabenia.Components
{
    public class VideoViewComponent : ViewComponent
    {
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            // Both ORM queries below read from the database named by this value.
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(domainName))
            {
                return Content("Website configuration has a problem!");
            }

            // Only articles attached to the page rendering this widget are loaded.
            List<Article> articles = DrabeniaORM.Postgresql.Model<Article>
                .Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId)
                .Where<ArticlePage>(ap => ap.Page.Id == componentView.Page.Id)
                .ToModelList(domainName);

            // Cover images are not narrowed to this page: every image flagged IsDefault whose
            // article matches in the join is returned, which can include images for articles
            // outside the list above.
            List<ArticleImage> articleCoverImages = DrabeniaORM.Postgresql.Model<ArticleImage>
                .Join<Article>(ai => ai.Article.ArticleId, a => a.ArticleId)
                .Where<ArticleImage>(ai => ai.IsDefault == true)
                    .ToModelList(domainName);


            ArticleViewModel articleViewModel = new ArticleViewModel();
            articleViewModel.articles = articles;
            articleViewModel.articleCoverImages = articleCoverImages;
            articleViewModel.domainName = domainName;
            articleViewModel.language = componentView.Page.PageLanguage;
            articleViewModel.translations = componentView.Translations;

            // AddonSubFile, when set, takes precedence over the main widget file in the
            // template/addon/file view path.
            string fileName = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
            {
                fileName = componentView.AddonSubFile.WidgetFile;
            }

            return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + fileName, articleViewModel);
        }
    }
}
