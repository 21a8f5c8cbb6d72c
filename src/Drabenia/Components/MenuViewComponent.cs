/*
 * Renders the header include for a page: the view file named in the page's header setting, under
 * the template's includes folder, with the whole page view model as its model.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using System.Threading.Tasks;

namespace Drabenia.Components;

public class MenuViewComponent : ViewComponent
{
    public MenuViewComponent()
    {
    }

    public async Task<IViewComponentResult> InvokeAsync(PageViewModel pageview)
    {
        return View("/Views/Shared/Addons/" + pageview.Page.Template.TemplateName + "/includes/" + pageview.HeaderSetting.FileName, pageview);
    }
}
