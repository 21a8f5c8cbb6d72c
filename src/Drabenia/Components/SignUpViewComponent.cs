/*
 * Renders the sign-up widget with a login flag and the visitor's profile. After resolving the
 * host's database, it derives the flag from the session or a cookie and fetches the profile. It
 * then builds a SignupViewModel with the page data and section URL, and returns the widget view
 * chosen from the template, addon and file names.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Models;
using System.Linq.Expressions;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaORM;
using DrabeniaClassLibrary.Models.Management;
using Drabenia.Areas.Administrator.Models;

namespace Drabenia.Components
{
    public class SignUpViewComponent : ViewComponent
    {
        public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
        {
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(domainName))
            {
                return Content("Website configuration has a problem!");
            }

            // Checking if user is logged in or not
            bool IsLoggedIn = false;
            // The session value decides when the key exists. Only when the key is missing does the
            // ckCurrentCookies cookie decide, and the cookie's mere presence counts as logged in.
            if (HttpContext.Session.GetString("CurrentCookies") == null)
            {
                if (HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies"))
                {
                    IsLoggedIn = true;
                }
            }
            else
            {
                string currentCookies = HttpContext.Session.GetString("CurrentCookies");
                // An empty session value leaves the flag false without looking at the cookie.
                if (!string.IsNullOrEmpty(currentCookies))
                {
                    IsLoggedIn = true;
                }
            }
            string sessionId = "";

            // The profile is fetched whether or not the visitor counts as logged in, so the view
            // gets both flags independently; the session id lands in sessionId and is not used
            // here.
            DrabeniaClassLibrary.Models.Auth.UserProfile userProfile = Drabenia.Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);

            // IsLoggedIn and userProfile come from separate checks and are passed to the view as
            // they are.
            var viewModel = new SignupViewModel()
            {
                domainName = domainName,
                IsLoggedIn = IsLoggedIn,
                page = componentView.Page,
                Section = componentView.Section,
                language = componentView.Page.PageLanguage,
                userProfile = userProfile,
                SectionUrl = componentView.SectionUrl,
                translations = componentView.Translations
            };

            // AddonSubFile, when not null, overrides the addon's main widget file in the view
            // path.
            string fileName = componentView.AddonFile.WidgetFile;
            if (componentView.AddonSubFile != null)
            {
                fileName = componentView.AddonSubFile.WidgetFile;
            }
            return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + fileName, viewModel);
        }
    }
}
