/*
 * Renders a single article chosen by the permalink in the component model. It loads the article
 * with its author profile, works out whether the visitor counts as logged in, then loads the
 * article's cover image, parts, other active images and active comments. All of these go into an
 * ArticleDetailViewModel, rendered through the template, addon and widget-file path.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using DrabeniaORM.Postgresql;

namespace Drabenia.Components
{
    public class ArticleDetailsViewComponent : ViewComponent
	{
        public ArticleDetailsViewComponent(){}
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            var databaseName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (String.IsNullOrEmpty(databaseName))
                return Content("Website configuration has a problem!");

            // If several articles share the permalink, only the first returned row is used.
            Article article = Model<Article>.Join<UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Where<Article>(a => a.Permalink == componentView.Permalink).ToModelList<Article>(databaseName).FirstOrDefault();

            // Returning here keeps the related-row queries below from running for an unknown
            // permalink.
            if (article == null)
                return Content("Article Not Found");

            string sessionId = "";
            // sessionId is passed by ref, so the call can overwrite the empty value; it is not
            // read again in this method.
            UserProfile? userProfile = Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);

            bool isLoggedIn = false;
            // With no "CurrentCookies" session value, the visitor counts as logged in only if the
            // "ckCurrentCookies" cookie exists and a profile was found. With a session value, any
            // non-empty string is enough, whether or not a profile was found.
            if (HttpContext.Session.GetString("CurrentCookies") == null)
            {
                if (HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies") && userProfile != null)
                {
                    isLoggedIn = true;
                }
            }
            else
            {
                string reqSessionValue = HttpContext.Session.GetString("CurrentCookies");
                if (!String.IsNullOrEmpty(reqSessionValue))
                {
                    isLoggedIn = true;
                }
            }

            // The cover is the article's default image; articleImages holds the others.
            ArticleImage? articleCoverImage = Model<ArticleImage>.Get(databaseName, a=>a.Article.ArticleId == article.ArticleId && a.IsDefault == true).FirstOrDefault();

            // Parts are not filtered on any active flag, unlike images and comments.
            List<ArticlePart> articleParts = Model<ArticlePart>.Get(databaseName, a => a.Article.ArticleId == article.ArticleId);

            // The default image is excluded here because it is already held as the cover.
            List<ArticleImage> articleImages = Model<ArticleImage>.Get(databaseName, a => a.Article.ArticleId == article.ArticleId && a.IsDefault == false && a.IsActive == true);

            List<ArticleComment> articleComments = Model<ArticleComment>.Get(databaseName, a => a.Article.ArticleId == article.ArticleId && a.IsActive == true);

            var viewModel = new ArticleDetailViewModel
            {
                article = article,
                articleCoverImage = articleCoverImage,
                articleImages = articleImages,
                articleParts = articleParts,
                articleComments = articleComments,
                Section = componentView.Section,
                domainName = databaseName,
                language = componentView.Page.PageLanguage,
                IsLoggedIn = isLoggedIn,
                userProfile = userProfile,
                SectionUrl = componentView.SectionUrl,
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
