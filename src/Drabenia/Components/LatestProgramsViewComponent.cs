/*
 * Renders a widget of active training programs, highest OrderBy first, with their default images
 * and this year's dates. The request host picks the database that every query uses. The widget
 * settings pick how many programs to fetch and which view to render.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaORM.Postgresql;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Drabenia.Components;

public class LatestProgramsViewComponent : ViewComponent
{
    public LatestProgramsViewComponent()
    {
    }

    public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
    {
        var database = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
        // A host with no mapped database gets a plain text message instead of the widget, and no
        // query runs.
        if (string.IsNullOrEmpty(database)) return Content("Website configuration has a problem!");

        var showItemCount = componentView.AddonFile.CountPerPage;
        var viewToShow = componentView.AddonFile.WidgetFile;

        // A sub-file overrides both settings. For example, CountPerPage 6 on the addon file and 3
        // on the sub-file fetches 3 programs.
        if (componentView.AddonSubFile != null)
        {
            showItemCount = componentView.AddonSubFile.CountPerPage;
            viewToShow = componentView.AddonSubFile.WidgetFile;
        }

        //Get All Trainning Programs
        var trainingPrograms = Model<TrainingProgram>.Join<TrainingProgramImage>(a => a.ProgramId, a => a.TrainingProgram.ProgramId).Where<TrainingProgramImage, TrainingProgram>(tpi => tpi.IsDefault == true, ExpressionType.And, tp => tp.IsActive == true).OrderByDesc<TrainingProgram>(p => p.OrderBy).OffsetFetch(0, showItemCount).ToModelList<TrainingProgram>(database);

        //Get All Coverd Images
        var trainingProgramCoverImages = Model<TrainingProgram>.Join<TrainingProgramImage>(a => a.ProgramId, a => a.TrainingProgram.ProgramId).Where<TrainingProgramImage, TrainingProgram>(tpi => tpi.IsDefault == true, ExpressionType.And, tp => tp.IsActive == true).OrderByDesc<TrainingProgram>(p => p.OrderBy).OffsetFetch(0, showItemCount).ToModelList<TrainingProgramImage>(database);

        //Get All Date Locations
        var upcomingProgramDates = Model<TrainingProgramDateLocation>.Join<DrabeniaClassLibrary.Models.Drabenia.City>(a => a.City.CityId, b => b.CityId).ToModelList<TrainingProgramDateLocation>(database).Where(a => a.DateStart.Year == DateTime.Now.Year).OrderBy(z => z.DateStart).ToList();

        // The program and image queries share one join, filter, descending order and first
        // showItemCount window, and differ only in which model is read out. The date list is
        // loaded whole, then kept to the current year and sorted earliest first in memory, and it
        // is not limited to the fetched programs.
        var model = new LatestProgramsViewModel()
        {
            trainingPrograms = trainingPrograms,
            trainingProgramCoverImages = trainingProgramCoverImages,
            upcomingProgramDates = upcomingProgramDates,
            domainName = database,
            language = componentView.Page.PageLanguage,
            page = componentView.Page,
            Section = componentView.Section,
            SectionUrl = componentView.SectionUrl,
            translations = componentView.Translations
        };

        // For example, template Main, addon Programs and view list.cshtml give
        // /Views/Shared/Addons/Main/Programs/list.cshtml.
        return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + viewToShow, model);
    }

}
