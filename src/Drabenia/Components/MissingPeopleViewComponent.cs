/*
 * Renders the missing-people widget from the first MissingPeople record in the host's database,
 * passing page, section, language and translations along to the view.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.JalreLin;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaORM.Postgresql;
using System.Linq;
using System.Threading.Tasks;

namespace Drabenia.Components;

public class MissingPeopleViewComponent : ViewComponent
{
    public MissingPeopleViewComponent()
    {
    }

    public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
    {
        var database = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
        if (string.IsNullOrEmpty(database)) return Content("Website configuration has a problem!");

        // Only the first record returned is used. With no rows, MissingPeople is null and the view
        // receives it that way.
        var missingPeople = Model<MissingPeople>.Get(database).FirstOrDefault();

        var model = new JalreLinViewModel()
        {
            MissingPeople = missingPeople,
            domainName = database,
            page = componentView.Page,
            Section = componentView.Section,
            language = componentView.Page.PageLanguage,
            translations = componentView.Translations
        };

        // The sub-file's view file, if any, replaces the addon file's, while the addon name still
        // picks the folder.
        var viewToShow = componentView.AddonFile.WidgetFile;
        if (componentView.AddonSubFile != null)
        {
            viewToShow = componentView.AddonSubFile.WidgetFile;
        }

        return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + viewToShow, model);
    }
}
