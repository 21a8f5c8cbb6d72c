/*
 * Tests translation files, the culture list, template header choice and template purchase through
 * admin HTTP actions on one shared seeded site. The checks cover the returned HTML, database rows
 * and the locale XML files under /var/uploads/<database>/Locale. Rows scrapes the Translations
 * page for the ids of listed entries, and the tests then post those ids to the save and delete
 * actions. Replies carry a hidden Success or Error marker, which the tests search for instead of
 * status codes.
 */
using System.Net;
using System.Text.RegularExpressions;
using Drabenia.Messages;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminLanguagesTemplatesTests
    {
        /// <summary>
        /// One site is seeded for the whole class, so translations, purchases and settings made by
        /// one test remain for the others.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("langtemplates");

        /// <summary>The ids of the rows that the Translations page lists for a language and a search.</summary>
        static async Task<List<string>> Rows(TestSite site, HttpClient admin, string language, string search)
        {
            // CountPerPage=1000 puts every match on one page. The search text is escaped because
            // tests pass spaces and non-ASCII letters such as "Günaydın!".
            string page = await site.GetString("/Administrator/Manage/Translations?LanguageCode=" + language + "&CountPerPage=1000&SearchText=" + Uri.EscapeDataString(search), admin);
            // Form 0 is dropped because tests post Id 0 to add a new entry, so it is not a listed
            // row. For example, a page with forms translation-form-0 and translation-form-12 gives
            // ["12"].
            return Regex.Matches(page, "id=\"translation-form-(\\d+)\"").Select(m => m.Groups[1].Value).Where(id => id != "0").ToList();
        }

        [Fact]
        public async Task TranslationCreatorFillsTheFileAndAPageOfThatLanguageShowsTheEditedText()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            Assert.Contains("href=\"/Administrator/Manage/Translations?LanguageCode=es\"", await site.GetString("/Administrator/Manage/Languages", admin));
            Assert.Contains("Total: 0", await site.GetString("/Administrator/Manage/Translations?LanguageCode=es", admin));

            // An anonymous client gets the Error marker from TranslationCreator.
            Assert.Contains("hidden>Error<", await site.Post("/Administrator/Manage/TranslationCreator", TestSite.Form("LanguageCode", "es"), site.NewClient()));
            // The unknown code "xx" gets no Success, and the next line checks that no xx.xml file
            // was written.
            Assert.DoesNotContain("Success", await site.Post("/Administrator/Manage/TranslationCreator", TestSite.Form("LanguageCode", "xx"), admin));
            Assert.False(File.Exists("/var/uploads/" + site.Database + "/Locale/xx.xml"));

            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/TranslationCreator", TestSite.Form("LanguageCode", "es"), admin));
            // The expected total counts the union of both message lists once each, with empty
            // strings removed. For example, {"A","B"} and {"B",""} give 2.
            int messages = SystemMessages.GetMessageList().Concat(ComponentMessages.GetMessageList()).Where(m => !string.IsNullOrEmpty(m)).Distinct().Count();
            // The trailing "<" stops a longer total that starts with the same digits from
            // matching.
            Assert.Contains("Total: " + messages + "<", await site.GetString("/Administrator/Manage/Translations?LanguageCode=es", admin));
            Assert.Contains("<Statement>From</Statement>", File.ReadAllText("/var/uploads/" + site.Database + "/Locale/es.xml"));

            // Assert.Single both requires that searching for the site name matches exactly one row
            // and returns that row's id.
            string id = Assert.Single(await Rows(site, admin, "es", ComponentMessages.SiteName));
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/TranslationSave", TestSite.Form("LanguageCode", "es", "Id", id, "StatementValue", ComponentMessages.SiteName, "TranslationValue", "Nombre del Sitio"), admin));
            // Only the public page of the es section shows the edited translation; the en page
            // keeps its own text.
            Assert.Contains("<p>Nombre del Sitio |", await site.GetString("/es"));
            Assert.DoesNotContain("Nombre del Sitio", await site.GetString("/en"));
        }

        [Fact]
        public async Task TranslationIsAddedFoundEditedRefusedAndDeleted()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            // Every call targets the "tr" file. Id "0" adds an entry and any other id edits the
            // entry with that id.
            Func<string, string, string, Task<string>> save = (id, statement, translation) => site.Post("/Administrator/Manage/TranslationSave",
                TestSite.Form("LanguageCode", "tr", "Id", id, "StatementValue", statement, "TranslationValue", translation), admin);

            Assert.Contains("hidden>Success<", await save("0", "Good morning", "Günaydın"));
            Assert.Contains("hidden>Success<", await save("0", "Good night", "İyi geceler"));
            // The upper-case search "MORNING" still finds "Good morning" and only that row, not
            // "Good night".
            string id = Assert.Single(await Rows(site, admin, "tr", "MORNING"));
            // Adding a statement that already exists is refused.
            Assert.Contains("Statement already exists", await save("0", "Good morning", "Merhaba"));
            Assert.Contains("Statement is empty!", await save("0", "", "Merhaba"));
            Assert.Contains("Translation is empty!", await save(id, "Good morning", ""));

            // Editing with an empty statement succeeds, and the next line shows the statement
            // stays "Good morning" while the translation changes and can be found by its new text.
            Assert.Contains("hidden>Success<", await save(id, "", "Günaydın!"));
            Assert.Contains("value=\"Good morning\"", await site.GetString("/Administrator/Manage/Translations?LanguageCode=tr&SearchText=Günaydın!", admin));
            // Renaming an entry to another entry's statement is refused.
            Assert.Contains("Statement already exists", await save(id, "Good night", "Günaydın"));

            // The same form is posted twice, so the second delete must report the entry as not
            // found.
            var delete = TestSite.Form("LanguageCode", "tr", "Id", id);
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/TranslationDelete", delete, admin));
            Assert.Contains("Translation object doesn't found", await site.Post("/Administrator/Manage/TranslationDelete", delete, admin));
            // Only the deleted entry disappears; "Good night" is still listed.
            Assert.Empty(await Rows(site, admin, "tr", "Good morning"));
            Assert.Single(await Rows(site, admin, "tr", "Good night"));
        }

        [Fact]
        public async Task CultureListAnswersTheAdministratorOnly()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            string list = await site.GetString("/Administrator/Manage/CultureList", admin);
            Assert.Contains("<td>es</td>", list);
            Assert.Contains("hidden>Success<", list);
            // CultureList returns an HTML fragment, not a full page with an html element.
            Assert.DoesNotContain("<html", list);

            var response = await site.NewClient().GetAsync("/Administrator/Manage/CultureList");
            // Anonymous clients are redirected instead of getting the list.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        }

        [Fact]
        public async Task ChoosingTheSecondHeaderMakesThePublicPageDrawIt()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var template = Model<Template>.Get(site.Database, t => t.TemplateName == "Default").Single();
            // Single throws unless the Default template has exactly one setting for
            // "_header2.cshtml".
            var header2 = Model<TemplateSetting>.Get(site.Database, s => s.Template.TemplateId == template.TemplateId && s.FileName == "_header2.cshtml").Single();

            string headers = await site.Post("/Administrator/Manage/TemplateSettingsHeaders", TestSite.Form("TemplateId", template.TemplateId.ToString()), admin);
            // Counts the header checkboxes of this template; exactly two are expected, and one of
            // them must be header2.
            Assert.Equal(2, Regex.Matches(headers, "chk-setting\" data-id=\"\\d+\" data-templateid=\"" + template.TemplateId + "\" data-type=\"headers\"").Count);
            Assert.Contains("data-id=\"" + header2.SettingId + "\"", headers);
            Assert.Contains("hidden>Success<", headers);
            // Before header2 is chosen, the public page does not draw it.
            Assert.DoesNotContain("class=\"header2\"", await site.GetString("/en"));

            // An unknown setting id is refused with a message rather than an error page.
            Assert.Contains("Template Setting is not exist", await site.Post("/Administrator/Manage/TemplateSettingSave", TestSite.Form("SettingId", "999999"), admin));
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/TemplateSettingSave", TestSite.Form("SettingId", header2.SettingId.ToString()), admin));
            string home = await site.GetString("/en");
            Assert.Contains("class=\"header2\"", home);
            // The menu link to the news page must still be drawn under the chosen header.
            Assert.Contains("<a href=\"/en/news\">News</a>", home);
        }

        [Fact]
        public async Task TemplateBoughtInTheMarketAppearsInTemplateSettings()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var template = Model<Template>.Get(site.Database, t => t.TemplateName == "Default").Single();
            Assert.Contains("href=\"/Administrator/Market/Templates\"", await site.GetString("/Administrator/Market/Index", admin));
            // Before purchase, the settings page lists no templates.
            Assert.Contains("No records was founded", await site.GetString("/Administrator/Manage/TemplateSettings", admin));
            Assert.Contains("btn-purchase\" data-id=\"" + template.TemplateId + "\"", await site.GetString("/Administrator/Market/Templates", admin));

            var purchase = TestSite.Form("TemplateId", template.TemplateId.ToString());
            // An anonymous purchase gets Error, and the next line confirms that IsPurchased stays
            // false.
            Assert.Contains("hidden>Error<", await site.Post("/Administrator/Market/PuchaseTemplate", purchase, site.NewClient()));
            Assert.False(Model<Template>.GetbyId(site.Database, template.TemplateId).IsPurchased);

            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Market/PuchaseTemplate", purchase, admin));
            string settings = await site.GetString("/Administrator/Manage/TemplateSettings", admin);
            // Each card title on the settings page is captured, and the only title after purchase
            // must be "Default".
            Assert.Equal(new[] { "Default" }, Regex.Matches(settings, "fw-bold fs-30 mb-3\">([^<]+)<").Select(m => m.Groups[1].Value));
            // The purchased template's header and footer files are then offered by the settings
            // actions.
            Assert.Contains("_header.cshtml", await site.Post("/Administrator/Manage/TemplateSettingsHeaders", purchase, admin));
            Assert.Contains("_footer.cshtml", await site.Post("/Administrator/Manage/TemplateSettingsFooters", purchase, admin));
        }
    }
}
