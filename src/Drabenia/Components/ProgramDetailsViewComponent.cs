/*
 * Renders the detail page of one training program, found by the permalink carried in the component
 * model. It resolves the host's database and loads the program with its author profile, then works
 * out the login state and user profile. Next it loads the program's default cover image, its
 * parts, its other active images and this year's dates with city and country. Every later query
 * keys on the loaded program's ProgramId, so the program must be found first.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Drabenia.Components;

public class ProgramDetailsViewComponent : ViewComponent
{
    public ProgramDetailsViewComponent()
    {
    }

    public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
    {
        var database = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
        if (string.IsNullOrEmpty(database)) return Content("Website configuration has a problem!");

        var trainingProgram = Model<TrainingProgram>.Join<DrabeniaClassLibrary.Models.Auth.UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Where<TrainingProgram>(a => a.Permalink == componentView.Permalink).ToModelList<TrainingProgram>(database).FirstOrDefault();
        // With no match, the template's NotFound view is rendered with a plain string as its model
        // before any other query runs. The later queries rely on trainingProgram being non-null.
        if (trainingProgram == null)
        {
            return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/NotFound.cshtml", "Training Program Not Found");
        }

        var isLoggedIn = false;

        // This uses the same login rule as the login widget. A non-empty session value means
        // logged in and an empty one leaves the flag false. The cookie is checked only when the
        // session has no value.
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
        var userProfile = Authentication.GetUserProfile(ref sessionId, HttpContext);

        //Get Cover Images
        var trainingProgramCoverImage = Model<TrainingProgramImage>.Get(database, a => a.TrainingProgram.ProgramId == trainingProgram.ProgramId && a.IsDefault == true).FirstOrDefault();

        //Get Trainnig Parts
        var trainingProgramParts = Model<TrainingProgramPart>.Get(database, a => a.TrainingProgram.ProgramId == trainingProgram.ProgramId);

        //Get Trainnig Images
        var trainingProgramImages = Model<TrainingProgramImage>.Get(database, a => a.TrainingProgram.ProgramId == trainingProgram.ProgramId && a.IsDefault == false && a.IsActive == true);

        //Get Trainnig Date Locations
        var trainingProgramDateLocations = Model<TrainingProgramDateLocation>.Join<DrabeniaClassLibrary.Models.Drabenia.City>(a => a.City.CityId, c => c.CityId).Join<DrabeniaClassLibrary.Models.Drabenia.City, DrabeniaClassLibrary.Models.Drabenia.Country>(c => c.Country.CountryId, x => x.CountryId).Where<TrainingProgramDateLocation>(a => a.TrainingProgram.ProgramId == trainingProgram.ProgramId).ToModelList<TrainingProgramDateLocation>(database).Where(a => a.DateStart.Year == DateTime.Now.Year).OrderBy(z => z.DateStart).ToList();

        // The cover image is the first default image, so only one is used when there are several,
        // and it is null when there are none. Gallery images exclude defaults and inactive ones.
        // Date locations are fetched for this program, then filtered in memory to the current year
        // by server time and sorted earliest first.
        var model = new TrainingProgramDetailViewModel()
        {
            trainingProgram = trainingProgram,
            trainingProgramCoverImage = trainingProgramCoverImage,
            trainingProgramImages = trainingProgramImages,
            trainingProgramParts = trainingProgramParts,
            trainingProgramDateLocations = trainingProgramDateLocations,
            Section = componentView.Section,
            domainName = database,
            language = componentView.Page.PageLanguage,
            IsLoggedIn = isLoggedIn,
            userProfile = userProfile,
            SectionUrl = componentView.SectionUrl,
            translations = componentView.Translations
        };

        var viewToShow = componentView.AddonFile.WidgetFile;
        if (componentView.AddonSubFile != null)
        {
            viewToShow = componentView.AddonSubFile.WidgetFile;
        }

        return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + viewToShow, model);
    }

}
