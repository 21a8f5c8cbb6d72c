/*
 * Turns a request's host name and URL path into a page of a site and renders it. The host name
 * picks the site's database through HostContext, and Index reads up to seven path segments. Each
 * segment is tried first as a section name, then as a page in the current section, then as a
 * detail page anywhere. A detail page takes the next segment as its permalink. A path that matches
 * no page, or puts a segment after a page that is not a detail page, renders the 404 view.
 * Otherwise the view model is filled with the section, the menu, the template's header and footer
 * settings, the translations and the addons grouped by location. The static helpers walk section
 * parent chains in memory to build breadcrumb lists and URL paths.
 */
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Drabenia;

namespace Drabenia.Controllers;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using DrabeniaClassLibrary;
using DrabeniaClassLibrary.Models.Addons;

using Models;
using DrabeniaORM.Postgresql;
using DrabeniaGlobalization;
using System;
using System.Linq;
using System.Collections.Generic;
using Messages;

using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Primitives;
using Wangkanai.Detection.Services;



public class HomeController : Controller
{
    private readonly ILogger<HomeController> _logger;
    /// <summary>
    /// Static, so each new controller overwrites one value shared by every instance.
    /// </summary>
    static IWebHostEnvironment _env;

    public HomeController(ILogger<HomeController> logger, IWebHostEnvironment env)
    {
        _env = env;
        _logger = logger;
    }

    //getsections
    public static List<Section> getSections(string databaseName, string pageSection)
    {
        // Loads every section once so the parent walk below looks parents up in memory instead of
        // querying once per level.
        List<Section> sections = DrabeniaORM.Postgresql.Model<Section>.Get(databaseName);
        List<Section> returnList = new List<Section>();
        // The starting section is matched by name; if several share the name the first returned
        // wins, and if none matches the result is an empty list.
        Section section = DrabeniaORM.Postgresql.Model<Section>.Get(databaseName, s => s.SectionName == pageSection).FirstOrDefault();
        if (section != null)
        {
            returnList.Add(section);
            // The walk stops at a section whose SectionFatherId is zero or negative, i.e. a root;
            // each step appends the parent, so the list fills from the leaf upward.
            while (section.SectionFatherId > 0)
            {
                section = sections.Where(s => s.SectionId == section.SectionFatherId).FirstOrDefault();
                returnList.Add(section);
            }
        }
        // Reversing gives root-first order: with "sport" under root "news", asking for "sport"
        // collects [sport, news] and returns [news, sport].
        returnList.Reverse();
        return returnList;
    }

    /// <summary>
    /// Builds the path by prepending each ancestor's name; "sport" under "news" gives
    /// "/news/sport", and an unknown name gives an empty string.
    /// </summary>
    public static string getSectionUrl(string databaseName, string pageSection)
    {
        List<Section> sections = DrabeniaORM.Postgresql.Model<Section>.Get(databaseName);
        Section section = DrabeniaORM.Postgresql.Model<Section>.Get(databaseName, s => s.SectionName == pageSection).FirstOrDefault();
        string url = "";
        if (section != null)
        {
            url = $"/{section.SectionName}";
            while (section.SectionFatherId > 0)
            {
                section = sections.Where(s => s.SectionId == section.SectionFatherId).FirstOrDefault();
                url = $"/{section.SectionName}" + url;
            }
        }
        return url;
    }

    /// <summary>
    /// Returns one (URL, title) pair per leaf section, with the URL built like getSectionUrl and
    /// the title taken from the leaf itself, not from its ancestors.
    /// </summary>
    public static List<(string sectionUrl, string sectionTitle)> getSectionsUrlList(string databaseName)
    {
        List<Section> sections = DrabeniaORM.Postgresql.Model<Section>.Get(databaseName);
        List<(string sectionUrl, string sectionTitle)> returnList = new List<(string sectionUrl, string sectionTitle)>();
        List<Section> leafedSections = sections.Where(s => s.IsLeaf).ToList();
        if (leafedSections != null)
        {
            foreach (Section section in leafedSections)
            {
                string url = $"/{section.SectionName}";
                string title = section.SectionTitle;
                // A separate variable is needed because a foreach iteration variable cannot be
                // reassigned inside the loop.
                Section tmpSection = section;
                while (tmpSection.SectionFatherId > 0)
                {
                    tmpSection = sections.Where(s => s.SectionId == tmpSection.SectionFatherId).FirstOrDefault();
                    // Ancestor names are prepended, so a leaf "football" under "sport" under
                    // "news" ends as "/news/sport/football".
                    url = $"/{tmpSection.SectionName}" + url;
                }
                returnList.Add((url, title));
            }
        }
        return returnList;
    }


    public IActionResult Index()
    {
        // The count includes the route values that come before the parameters, so ParamN is read
        // only when at least N+2 values exist; Param7 needs exactly 9.
        string Param1 = this.RouteData.Values.Count >= 3 ? this.RouteData.Values["Param1"].ToString() : "";
        string Param2 = this.RouteData.Values.Count >= 4 ? this.RouteData.Values["Param2"].ToString() : "";
        string Param3 = this.RouteData.Values.Count >= 5 ? this.RouteData.Values["Param3"].ToString() : "";
        string Param4 = this.RouteData.Values.Count >= 6 ? this.RouteData.Values["Param4"].ToString() : "";
        string Param5 = this.RouteData.Values.Count >= 7 ? this.RouteData.Values["Param5"].ToString() : "";
        string Param6 = this.RouteData.Values.Count >= 8 ? this.RouteData.Values["Param6"].ToString() : "";
        string Param7 = this.RouteData.Values.Count == 9 ? this.RouteData.Values["Param7"].ToString() : "";

        // An empty result means no database is mapped to this host, and the request ends with a
        // plain-text message before any lookup runs.
        string domainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
       
        if (String.IsNullOrEmpty(domainName))
        {
            return Content("Website configuration has a problem!");
        }
        
        PageViewModel pageViewModel = new PageViewModel();
        // pageRoot is the page the 404 view is built around; page is the page that will be
        // rendered normally.
        Page page = null;
        Page pageRoot = null;
        Section pageSection = null;
        Section pageSectionTmp = null;
        // detailPermalink holds the segment that follows a detail page, errorMessage forces the
        // 404 path when set, and newSectionUrl collects the path of the sections matched so far.
        string detailPermalink = "";
        string errorMessage = "";
        string newSectionUrl = "";
        // A bare host with no segments renders the page flagged as default.
        if (String.IsNullOrEmpty(Param1))  //This is Home Page
        {
            page = Model<DrabeniaClassLibrary.Models.Drabenia.Page>.Get(domainName, p => p.IsDefault == true).FirstOrDefault();
        }
        else  //not Page
        {
            //First Param is section
            pageSection = Model<Section>.Get(domainName, s => s.SectionName == Param1).FirstOrDefault();
            // When the first segment is not a section, it is looked up as a page in the same
            // section as the default page, e.g. "/about" finds page "about" there.
            if (pageSection == null)
            {
                pageRoot = Model<Page>.Get(domainName, p => p.IsDefault == true).FirstOrDefault();
                page = Model<Page>.Get(domainName, p => p.PageName == Param1 && p.PageSection == pageRoot.PageSection).FirstOrDefault();
                if (page != null)
                {
                    // A detail page treats the following segment as its permalink, so
                    // "/article/my-post" renders page "article" with permalink "my-post".
                    if (page.IsDetailPage)
                    {
                        //detail
                        detailPermalink = Param2;
                    }
                    else
                    {
                        //not found
                        if (!String.IsNullOrEmpty(Param2))
                        {
                            errorMessage = "This Page is not found";
                            pageRoot = page;
                        }
                    }
                }
            }
            else  //Section is available
            {
                // From here each segment that matches a section appends its name, so "/news/sport"
                // ends with newSectionUrl "/news/sport".
                newSectionUrl = $"/{pageSection.SectionName}";
                if (String.IsNullOrEmpty(Param2))
                {
                    // With no further segment, the section's default page is shown.
                    page = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                }
                else
                {
                    // The second segment is matched against every section name, not only the
                    // children of the current section.
                    pageSectionTmp = Model<Section>.Get(domainName, s => s.SectionName == Param2).FirstOrDefault();
                    if (pageSectionTmp == null) //no section can found
                    {
                        // The segment is first sought as a page in the current section.
                        page = Model<Page>.Get(domainName, p => p.PageName == Param2 && p.PageSection == pageSection.SectionName).FirstOrDefault();
                        if (page != null)  //page is available
                        {
                            if (page.IsDetailPage)
                            {
                                //detail
                                detailPermalink = Param3;
                            }
                            else //not found
                            {
                                if (!String.IsNullOrEmpty(Param3))
                                {
                                    errorMessage = "This Page is not found";
                                    pageRoot = page;
                                }
                            }
                        }
                        else
                        {   //not found
                            // Failing that, any detail page with that name is used, whatever its
                            // section, and the next segment becomes its permalink.
                            page = Model<Page>.Get(domainName, p => p.PageName == Param2 && p.IsDetailPage == true).FirstOrDefault();
                            if (page != null)
                            {
                                detailPermalink = Param3;
                            }
                            else
                            {
                                // Nothing matched, so page stays null and the section's default
                                // page becomes pageRoot, which sends the request to the 404 view
                                // in this section's context.
                                pageRoot = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                            }
                        }
                    }
                    else //another section found in second param
                    {
                        // The second segment names a section, so it becomes the current section
                        // and later segments are resolved against it.
                        newSectionUrl += $"/{Param2}";
                        pageSection = pageSectionTmp;
                        if (String.IsNullOrEmpty(Param3))
                        {
                            page = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                        }
                        else
                        {
                            // Same steps as for the second segment, moved one place along: section
                            // first, then page in section, then detail page anywhere.
                            pageSectionTmp = Model<Section>.Get(domainName, s => s.SectionName == Param3).FirstOrDefault();
                            if (pageSectionTmp == null)
                            {
                                page = Model<Page>.Get(domainName, p => p.PageName == Param3 && p.PageSection == pageSection.SectionName).FirstOrDefault();
                                if (page != null)
                                {
                                    if (page.IsDetailPage)
                                    {
                                        //detail
                                        detailPermalink = Param4;
                                    }
                                    else //not found
                                    {
                                        if (!String.IsNullOrEmpty(Param4))
                                        {
                                            errorMessage = "This Page is not found";
                                            pageRoot = page;
                                        }
                                    }
                                }
                                else
                                {   //not found
                                    page = Model<Page>.Get(domainName, p => p.PageName == Param3 && p.IsDetailPage == true).FirstOrDefault();
                                    if (page != null)
                                    {
                                        detailPermalink = Param4;
                                    }
                                    else
                                    {
                                        pageRoot = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                    }
                                }
                            }
                            else //another section found in third param
                            {
                                newSectionUrl += $"/{Param3}";
                                pageSection = pageSectionTmp;
                                if (String.IsNullOrEmpty(Param4))
                                {
                                    page = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                }
                                else
                                {
                                    // The fourth segment repeats the same pattern with the section
                                    // chosen by the third.
                                    pageSectionTmp = Model<Section>.Get(domainName, s => s.SectionName == Param4).FirstOrDefault();
                                    if (pageSectionTmp == null)
                                    {
                                        page = Model<Page>.Get(domainName, p => p.PageName == Param4 && p.PageSection == pageSection.SectionName).FirstOrDefault();
                                        if (page != null)
                                        {
                                            if (page.IsDetailPage)
                                            {
                                                //detail
                                                detailPermalink = Param5;
                                            }
                                            else //not found
                                            {
                                                if (!String.IsNullOrEmpty(Param5))
                                                {
                                                    errorMessage = "This Page is not found";
                                                    pageRoot = page;
                                                }
                                            }
                                        }
                                        else
                                        {   //not found
                                            page = Model<Page>.Get(domainName, p => p.PageName == Param4 && p.IsDetailPage == true).FirstOrDefault();
                                            if (page != null)
                                            {
                                                detailPermalink = Param5;
                                            }
                                            else
                                            {
                                                pageRoot = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                            }
                                        }
                                    }
                                    else //another section found in forth param
                                    {
                                        
                                        newSectionUrl += $"/{Param4}";
                                        pageSection = pageSectionTmp;
                                        if (String.IsNullOrEmpty(Param5))
                                        {
                                            page = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                        }
                                        else
                                        {
                                            // The fifth segment repeats the pattern once more; at
                                            // most five nested sections can be walked.
                                            pageSectionTmp = Model<Section>.Get(domainName, s => s.SectionName == Param5).FirstOrDefault();
                                            if (pageSectionTmp == null)
                                            {
                                                page = Model<Page>.Get(domainName, p => p.PageName == Param5 && p.PageSection == pageSection.SectionName).FirstOrDefault();
                                                if (page != null)
                                                {
                                                    if (page.IsDetailPage)
                                                    {
                                                        //detail
                                                        detailPermalink = Param6;
                                                    }
                                                    else //not found
                                                    {
                                                        if (!String.IsNullOrEmpty(Param6))
                                                        {
                                                            errorMessage = "This Page is not found";
                                                            pageRoot = page;
                                                        }
                                                    }
                                                }
                                                else
                                                {   //not found
                                                    page = Model<Page>.Get(domainName, p => p.PageName == Param5 && p.IsDetailPage == true).FirstOrDefault();
                                                    if (page != null)
                                                    {
                                                        detailPermalink = Param6;
                                                    }
                                                    else
                                                    {
                                                        pageRoot = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                                    }
                                                }
                                            }
                                            else //another section found in fifth param
                                            {
                                                newSectionUrl += $"/{Param5}";
                                                pageSection = pageSectionTmp;
                                                if (String.IsNullOrEmpty(Param6))
                                                {
                                                    page = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                                }
                                                else
                                                {
                                                    // The sixth segment is never checked as a section,
                                                    // only as a page name, so "/a/b/c/d/e/f/g" can at
                                                    // most read page "f" with permalink "g".
                                                    page = Model<Page>.Get(domainName, p => p.PageName == Param6 && p.PageSection == pageSection.SectionName).FirstOrDefault();
                                                    if (page != null)
                                                    {
                                                        if (page.IsDetailPage)
                                                        {
                                                            //detail
                                                            detailPermalink = Param7;
                                                        }
                                                        else //not found
                                                        {
                                                            if (!String.IsNullOrEmpty(Param7))
                                                            {
                                                                errorMessage = "This Page is not found";
                                                                pageRoot = page;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {   //not found
                                                        // As in the shallower levels, a detail page with
                                                        // that name in any section is the last option before
                                                        // the 404 fallback.
                                                        page = Model<Page>.Get(domainName, p => p.PageName == Param6 && p.IsDetailPage == true).FirstOrDefault();
                                                        if (page != null)
                                                        {
                                                            detailPermalink = Param7;
                                                        }
                                                        else
                                                        {
                                                            pageRoot = Model<Page>.Get(domainName, p => p.Id == pageSection.DefaultPage.Id).FirstOrDefault();
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }

                        }
                    }

                }
            }
        }

        // Reached when no page resolved or a page was followed by an extra segment.
        if (page == null || !String.IsNullOrEmpty(errorMessage))
        {
            if(pageRoot == null)
            {
                // When no branch chose a fallback, e.g. an unknown first segment with no
                // default-page match, the default page is used.
                pageRoot = Model<Page>.Get(domainName, p => p.IsDefault == true).FirstOrDefault();
            }
            if (pageSection == null)
            {
                // Only filled when no section was matched on the path; it then comes from
                // pageRoot's section.
                pageSection = Model<Section>.Get(domainName, s => s.SectionName == pageRoot.PageSection).FirstOrDefault();
            }
            pageViewModel.Section = pageSection;
            pageViewModel.SectionsUrlList = getSectionsUrlList(domainName);
            // On this path the URL is rebuilt from pageRoot's section chain, not from
            // newSectionUrl.
            pageViewModel.SectionUrl = getSectionUrl(domainName, pageRoot.PageSection);
            pageViewModel.DomainName = domainName;
            // The menu lists the enabled menu pages of the current section, highest OrderBy first.
            pageViewModel.Menu = Model<Page>.Get(domainName, p => p.PageSection == pageSection.SectionName && p.IsMenu == true && p.PageEnable == true).OrderByDescending(p => p.OrderBy).ToList();
            // Replaces pageRoot's Template with the Template row fetched by its id before the
            // header and footer lookups use it.
            pageRoot.Template = Model<Template>.Get(domainName, t => t.TemplateId == pageRoot.Template.TemplateId).FirstOrDefault();
            pageViewModel.Page = pageRoot;
            // The header setting flagged IsChoosen is preferred; the next query falls back to any
            // header setting of the template, and null remains if there is none.
            pageViewModel.HeaderSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == pageRoot.Template.TemplateId && t.Type == TemplateSettingType.Header.ToString() && t.IsChoosen == true).FirstOrDefault();
            if (pageViewModel.HeaderSetting == null)
            {
                pageViewModel.HeaderSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == pageRoot.Template.TemplateId && t.Type == TemplateSettingType.Header.ToString()).FirstOrDefault();
            }
            // Footer selection follows the same rule as the header: the chosen setting first, then
            // any footer setting of the template.
            pageViewModel.FooterSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == pageRoot.Template.TemplateId && t.Type == TemplateSettingType.Footer.ToString() && t.IsChoosen == true).FirstOrDefault();
            if (pageViewModel.FooterSetting == null)
            {
                pageViewModel.FooterSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == pageRoot.Template.TemplateId && t.Type == TemplateSettingType.Footer.ToString()).FirstOrDefault();
            }
            // DetailPermalink and Translations are not set on this path, unlike the normal render
            // below.
            return View("Views/Home/404.cshtml",pageViewModel);
        }

        // For the home page and root-level pages no section was matched, so it is taken from the
        // page's own PageSection.
        if (pageSection == null)
        {
            pageSection = Model<Section>.Get(domainName, s => s.SectionName == page.PageSection).FirstOrDefault();
        }
        pageViewModel.Section = pageSection;
        pageViewModel.SectionsUrlList = getSectionsUrlList(domainName);
        // newSectionUrl is used when the path walked through sections; otherwise the URL is built
        // from the page's section chain.
        pageViewModel.SectionUrl = String.IsNullOrEmpty(newSectionUrl) ? getSectionUrl(domainName, page.PageSection) : newSectionUrl;
        pageViewModel.DomainName = domainName;
        // Stays empty unless a detail page was matched with a following segment.
        pageViewModel.DetailPermalink = detailPermalink;
        pageViewModel.Menu = Model<Page>.Get(domainName, p => p.PageSection == pageSection.SectionName && p.IsMenu == true && p.PageEnable == true).OrderByDescending(p => p.OrderBy).ToList();
        // The template must be reloaded before the settings and sub-addon queries, which filter on
        // page.Template.TemplateId.
        page.Template = Model<Template>.Get(domainName, t => t.TemplateId == page.Template.TemplateId).FirstOrDefault();
        pageViewModel.Page = page;
        pageViewModel.HeaderSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == page.Template.TemplateId && t.Type == TemplateSettingType.Header.ToString() && t.IsChoosen == true).FirstOrDefault();
        if (pageViewModel.HeaderSetting == null)
        {
            pageViewModel.HeaderSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == page.Template.TemplateId && t.Type == TemplateSettingType.Header.ToString()).FirstOrDefault();
        }
        pageViewModel.FooterSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == page.Template.TemplateId && t.Type == TemplateSettingType.Footer.ToString() && t.IsChoosen == true).FirstOrDefault();
        if (pageViewModel.FooterSetting == null)
        {
            pageViewModel.FooterSetting = Model<TemplateSetting>.Get(domainName, t => t.Template.TemplateId == page.Template.TemplateId && t.Type == TemplateSettingType.Footer.ToString()).FirstOrDefault();
        }

        //translation infos
        string translationFilePath = HostContext.GetTranslationFilePath(domainName, page.PageLanguage);
        TranslationDocument translationDocument = Translation.GetDocument(translationFilePath);
        // The dictionary is built for the message list returned by ComponentMessages.
        pageViewModel.Translations = translationDocument.GetTranslationDictionary(ComponentMessages.GetMessageList());

        // Active addon placements for this page are processed in ascending OrderBy, unlike the
        // descending menu order, so the lists keep that order.
        List<AddonPage> addonPage = Model<AddonPage>.Get(domainName, a => a.Page.Id == page.Id && a.IsActive == true).OrderBy(ap => ap.OrderBy).ToList();
        foreach (AddonPage apage in addonPage) //AddonPage ==> Addons, SubAddons
        {
            // Each placement names a widget; its addon file is loaded by widget id and then given
            // its full Addon row.
            AddonFile addon = Model<AddonFile>.Get(domainName, a => a.WidgetId == apage.AddonFile.WidgetId).FirstOrDefault();
            addon.Addon = Model<Addon>.Get(domainName, a => a.AddonId == addon.Addon.AddonId).FirstOrDefault();

            AddonSubFile? subAddon = null;
            
            // A sub-addon is fetched only when the placement names one, and it must belong to the
            // same widget, the page's template and the named sub-widget, and be active; otherwise
            // null is stored.
            if(apage.AddonSubFile != null)
            {
                subAddon = Model<AddonSubFile>.Get(domainName, a=>a.Widget.WidgetId == addon.WidgetId && a.Template.TemplateId==page.Template.TemplateId && a.SubWidgetId == apage.AddonSubFile.SubWidgetId && a.IsActive == true).FirstOrDefault();
            }

            // Locations are compared as strings against the enum names; a placement whose location
            // matches none of the five is dropped.
            if (apage.AddonsLocation == AddonLocation.Header.ToString())
            {
                pageViewModel.HeaderAddons.Add((addon, subAddon));
            }
            else if (apage.AddonsLocation == AddonLocation.Content.ToString())
            {
                pageViewModel.ContentAddons.Add((addon, subAddon));
            }
            else if (apage.AddonsLocation == AddonLocation.Left.ToString())
            {
                pageViewModel.LeftAddons.Add((addon, subAddon));
            }
            else if (apage.AddonsLocation == AddonLocation.Right.ToString())
            {
                pageViewModel.RightAddons.Add((addon, subAddon));
            }
            else if (apage.AddonsLocation == AddonLocation.Footer.ToString())
            {
                pageViewModel.FooterAddons.Add((addon, subAddon));
            }
        }
        

        // All view-model parts are filled before the normal page view is returned.
        return View("Views/Home/Index.cshtml", pageViewModel);
    }
    /// <summary>
    /// No caching anywhere, so each error response is produced for its own request.
    /// </summary>
    [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
    public IActionResult Error()
    {
        // The request id comes from the current diagnostic Activity when one exists, otherwise
        // from the connection's trace identifier.
        return View(new Models.ErrorViewModel { RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier });
    }
}
