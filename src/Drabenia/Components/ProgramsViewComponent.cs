/*
 * Renders the program listing for one page: the programs linked to the page through
 * TrainingProgramPage, their default images, the total number linked and this year's dates. The
 * item count and view file come from the widget settings, and a sub-file overrides both.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Drabenia.Components;

public class ProgramsViewComponent : ViewComponent
{
    public ProgramsViewComponent()
    {
    }

    public async Task<IViewComponentResult> InvokeAsync(ComponentViewModel componentView)
    {
        var database = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
        if (string.IsNullOrEmpty(database)) return Content("Website configuration has a problem!");

        var showItemCount = componentView.AddonFile.CountPerPage;
        var viewToShow = componentView.AddonFile.WidgetFile;

        if (componentView.AddonSubFile != null)
        {
            showItemCount = componentView.AddonSubFile.CountPerPage;
            viewToShow = componentView.AddonSubFile.WidgetFile;
        }

        // The count covers every program linked to this page, not just the fetched window, so it
        // can exceed showItemCount. For example, 14 linked programs with a count of 6 gives 14
        // here and at most 6 programs below.
        var programTotalCount = Model<TrainingProgram>.GetCount().Join<TrainingProgram, TrainingProgramPage>(a => a.ProgramId, ap => ap.TrainingProgram.ProgramId).Where<TrainingProgramPage>(ap => ap.Page.Id == componentView.Page.Id).ToCount(database);

        //Get Trainning Programs
        var trainingPrograms = Model<TrainingProgram>.Join<TrainingProgramPage>(a => a.ProgramId, ap => ap.TrainingProgram.ProgramId).Join<TrainingProgram, UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Where<TrainingProgramPage>(ap => ap.Page.Id == componentView.Page.Id).OrderBy<TrainingProgram>(p => p.OrderBy).OffsetFetch(0, showItemCount).ToModelList<TrainingProgram>(database);

        //Get Trainning Program Images
        var trainingProgramCoverImages = Model<TrainingProgram>.Join<TrainingProgramPage>(a => a.ProgramId, ap => ap.TrainingProgram.ProgramId).Join<TrainingProgram, UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Join<TrainingProgram, TrainingProgramImage>(p => p.ProgramId, ai => ai.TrainingProgram.ProgramId).Where<TrainingProgramImage, TrainingProgramPage>(ai => ai.IsDefault == true, ExpressionType.And, ap => ap.Page.Id == componentView.Page.Id).OrderBy<TrainingProgram>(p => p.OrderBy).OffsetFetch(0, showItemCount).ToModelList<TrainingProgramImage>(database);

        //Get Trainning Program DateLocations
        var upcomingProgramDates = Model<TrainingProgramDateLocation>.Join<DrabeniaClassLibrary.Models.Drabenia.City>(a => a.City.CityId, b => b.CityId).ToModelList<TrainingProgramDateLocation>(database).Where(a => a.DateStart.Year == DateTime.Now.Year).OrderBy(z => z.DateStart).ToList();

        // Programs and images both take the first showItemCount rows in ascending OrderBy order,
        // always starting at offset 0. The image query adds a join on images and keeps only
        // default ones. The date list is not limited to this page's programs and is filtered to
        // the current year in memory.
        var model = new TrainingProgramViewModel()
        {
            trainingPrograms = trainingPrograms,
            trainingProgramCoverImages = trainingProgramCoverImages,
            upcomingProgramDates = upcomingProgramDates,
            domainName = database,
            language = componentView.Page.PageLanguage,
            page = componentView.Page,
            Section = componentView.Section,
            programCountPerPage = showItemCount,
            programTotalCount = programTotalCount,
            SectionUrl = componentView.SectionUrl,
            translations = componentView.Translations
        };

        // The view receives the page size and the total as programCountPerPage and
        // programTotalCount.
        return View("/Views/Shared/Addons/" + componentView.Page.Template.TemplateName + "/" + componentView.AddonFile.Addon.AddonName + "/" + viewToShow, model);
    }

}
