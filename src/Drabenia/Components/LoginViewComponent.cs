/*
 * Renders the login widget, telling the view whether the visitor appears logged in and passing the
 * user profile read from the current request.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Auth;
using System.Threading.Tasks;

namespace Drabenia.Components;

public class LoginViewComponent : ViewComponent
{
    public LoginViewComponent()
    {
    }

    public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
    {
        var database = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
        if (string.IsNullOrEmpty(database)) return Content("Website configuration has a problem!");

        var isLoggedIn = false;

        // When the session holds a value, that value decides alone: non-empty means logged in, and
        // an empty string leaves the flag false without looking at the cookie. The presence of the
        // ckCurrentCookies cookie counts only when the session holds no value.
        if (HttpContext.Session.GetString("CurrentCookies") != null)
        {
            var currentCookies = HttpContext.Session.GetString("CurrentCookies");
            if (!string.IsNullOrEmpty(currentCookies))
            {
                isLoggedIn = true;
            }
        }
        else
        {
            if (HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies"))
            {
                isLoggedIn = true;
            }
        }

        var sessionId = "";
        // GetUserProfile takes sessionId by reference, and the value is not used further here.
        var userProfile = Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);

        var model = new LoginViewModel()
        {
            domainName = database,
            IsLoggedIn = isLoggedIn,
            page = componentView.Page,
            Section = componentView.Section,
            language = componentView.Page.PageLanguage,
            userProfile = userProfile,
            SectionUrl = componentView.SectionUrl,
            translations = componentView.Translations
        };

        var viewToShow = componentView.AddonFile.WidgetFile;
        // A sub-file's view file overrides the addon file's, while the folder name still comes
        // from the addon file's addon.
        if (componentView.AddonSubFile != null)
        {
            viewToShow = componentView.AddonSubFile.WidgetFile;
        }

        return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + viewToShow, model);
    }
}
