/*
 * Tests the admin actions for pages, placed widgets, sections and section logos, and checks that a
 * user lacking a right is refused, all on one shared seeded site. PageForm builds the full field
 * set that PageSave reads, PageNamed looks a page up by name in section en, and Widget builds the
 * "AddonPageId;WidgetId;SubWidgetId" value that the component editor posts. Each test checks the
 * hidden result marker in the reply, then reads the rows back through Model to confirm what was
 * stored or left untouched.
 */
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminPagesTests
    {
        /// <summary>
        /// All tests share this site, so each one uses its own page and section names to avoid
        /// clashing with rows left by the others.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("adminpages");

        /// <summary>
        /// Single throws unless exactly one template has that name.
        /// </summary>
        static int TemplateId(string db, string name) => Model<Template>.Get(db, t => t.TemplateName == name).Single().TemplateId;

        /// <summary>The fields PageSave reads, for a page of the Default template in the section en.</summary>
        static Dictionary<string, string> PageForm(string db, string name, int id = 0, string title = "A Page", string layout = "_Layout-ltr.cshtml")
        {
            // Id 0 adds a page and a nonzero id edits that page. The default "_Layout-ltr.cshtml"
            // belongs to the Default template, while the tests pass "_Layout-rtl.cshtml" to get a
            // refusal. BodyLayout "7" is checked after saving.
            return new Dictionary<string, string>
            {
                ["Id"] = id.ToString(), ["PageTitle"] = title, ["PageLanguage"] = "en", ["PageSection"] = "en", ["PageName"] = name, ["PageText"] = "",
                ["OrderBy"] = "0", ["PageEnable"] = "true", ["PageFatherId"] = "0", ["IsMenu"] = "true", ["PageRedirect"] = "",
                ["Template"] = TemplateId(db, "Default").ToString(), ["Layout"] = layout, ["BodyLayout"] = "7"
            };
        }

        /// <summary>
        /// Returns null when no page has that name in section en, which tests use to prove a
        /// refused save stored nothing. It throws if two such pages exist.
        /// </summary>
        static Page PageNamed(string db, string name) => Model<Page>.Get(db, p => p.PageName == name && p.PageSection == "en").SingleOrDefault();

        /// <summary>"AddonPageId;WidgetId;SubWidgetId" of a component of the Default template.</summary>
        static string Widget(string db, string component, int addonPageId = 0)
        {
            // Keeps only the addons of the Default template, so the Single below ignores any
            // component of the same name in other templates.
            var addons = Model<Addon>.Get(db, a => a.Template.TemplateId == TemplateId(db, "Default")).Select(a => a.AddonId).ToList();
            var widget = Model<AddonFile>.Get(db, f => f.ComponentName == component).Single(f => addons.Contains(f.Addon.AddonId));
            // For example, if the Contact widget has WidgetId 5, Widget(db, "Contact") returns
            // "0;5;0". Here 0 is the AddonPageId of a widget not yet placed.
            return addonPageId + ";" + widget.WidgetId + ";0";
        }

        [Fact]
        public async Task PagesAreAddedEditedSortedEnabledMadeDefaultAndDeleted()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var admin = await site.LoginAsAdmin();

            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/PageSave", PageForm(db, "first"), admin));
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/PageSave", PageForm(db, "second"), admin));
            // A second page with the same name in section en is refused.
            Assert.Contains("Section en has already had same page.", await site.Post("/Administrator/Manage/PageSave", PageForm(db, "first"), admin));
            // A layout the template lacks is refused, and the next line shows that no page "third"
            // was stored.
            Assert.Contains("This Template doesn't contain the selected Layout", await site.Post("/Administrator/Manage/PageSave", PageForm(db, "third", layout: "_Layout-rtl.cshtml"), admin));
            Assert.Null(PageNamed(db, "third"));
            var first = PageNamed(db, "first");
            var second = PageNamed(db, "second");
            // A new page gets its own Id as OrderBy and keeps the posted BodyLayout 7 and enabled
            // flag.
            Assert.Equal((first.Id, 7, true), (first.OrderBy, first.BodyLayout, first.PageEnable));

            string list = await site.GetString("/Administrator/Manage/Pages?SectionName=en", admin);
            Assert.Contains("A Page (first)", list);
            // The breadcrumb trail is passed in the query. The child listing must repeat it and
            // then append the active item.
            string trail = "<li class='breadcrumb-item '><a href='/Administrator/Manage/Pages?PageId=" + second.Id + "'>A Page</a></li>";
            Func<string, Task<string>> children = breadcrumb => site.GetString("/Administrator/Manage/Pages?SectionName=en&PageId=" + first.Id + "&Breadcrumb=" + Uri.EscapeDataString(breadcrumb), admin);
            Assert.Contains(trail + "<li class='breadcrumb-item active'>", await children(trail));
            // Extra markup such as "<em>Home</em>" appended to the trail does not appear in the
            // page.
            Assert.DoesNotContain("<em>Home</em>", await children(trail + "<em>Home</em>"));

            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/PageSave", PageForm(db, "first-renamed", first.Id, "Renamed"), admin));
            // Renaming an existing page to another page's name is refused, and the next line shows
            // that the stored name and title keep the earlier rename.
            Assert.Contains("Section en has already had same page.", await site.Post("/Administrator/Manage/PageSave", PageForm(db, "second", first.Id), admin));
            Assert.Equal(("first-renamed", "Renamed"), (Model<Page>.GetbyId(db, first.Id).PageName, Model<Page>.GetbyId(db, first.Id).PageTitle));

            // The page listed first in IdList ends up with the higher OrderBy, so here first ranks
            // above second.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/PageSort", new Dictionary<string, string> { ["IdList"] = first.Id + "," + second.Id, ["SectionName"] = "en", ["PageId"] = "0" }, admin));
            Assert.True(Model<Page>.GetbyId(db, first.Id).OrderBy > Model<Page>.GetbyId(db, second.Id).OrderBy);

            // PageEnable flips the flag on each call. This call disables the page, the list then
            // marks it "- Disabled", and the next call enables it again.
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Manage/PageEnable?PageId=" + first.Id, admin));
            Assert.False(Model<Page>.GetbyId(db, first.Id).PageEnable);
            Assert.Contains("Renamed (first-renamed) - Disabled", await site.GetString("/Administrator/Manage/Pages?SectionName=en&SearchText=Renamed", admin));
            await site.GetString("/Administrator/Manage/PageEnable?PageId=" + first.Id, admin);
            Assert.True(Model<Page>.GetbyId(db, first.Id).PageEnable);
            Assert.Contains("The Page is not exist", await site.GetString("/Administrator/Manage/PageEnable?PageId=999999", admin));

            var home = Model<Page>.Get(db, p => p.IsDefault).Single();
            // The reply carries the id of the previous default page in default-page-id, and
            // afterwards the new page is the only default.
            Assert.Contains("id='default-page-id' data-id='" + home.Id + "'", await site.GetString("/Administrator/Manage/PageDefault?PageId=" + first.Id, admin));
            Assert.Equal(first.Id, Model<Page>.Get(db, p => p.IsDefault).Single().Id);
            // Puts the seeded home page back as default for the other tests sharing this site.
            await site.GetString("/Administrator/Manage/PageDefault?PageId=" + home.Id, admin);

            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Manage/PageDelete?PageId=" + second.Id, admin));
            Assert.Null(Model<Page>.GetbyId(db, second.Id));
            // A second delete of the same page reports it as missing.
            Assert.Contains("The Page is not exist", await site.GetString("/Administrator/Manage/PageDelete?PageId=" + second.Id, admin));
        }

        [Fact]
        public async Task PlacedWidgetsAreDrawnInTheirRegionsAndOrderAndRemovedOnesAreGone()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var admin = await site.LoginAsAdmin();
            await site.Post("/Administrator/Manage/PageSave", PageForm(db, "widgets"), admin);
            var page = PageNamed(db, "widgets");

            string editor = await site.Post("/Administrator/Manage/PageComponents", new Dictionary<string, string> { ["PageId"] = page.Id.ToString() }, admin);
            // Unplaced widgets appear in the editor's options with AddonPageId 0.
            Assert.Contains("<option value=\"" + Widget(db, "Contact") + "\">Contact</option>", editor);
            // Each region takes a comma-separated list of widget values, drawn in list order.
            // Right and footer stay empty.
            Func<string, string, string, Task<string>> save = (left, content, header) => site.Post("/Administrator/Manage/PageComponentSave", new Dictionary<string, string>
            {
                ["PageId"] = page.Id.ToString(), ["HeaderWidgetID"] = header, ["LeftWidgetID"] = left, ["ContentWidgetID"] = content, ["RightWidgetID"] = "", ["FooterWidgetID"] = ""
            }, admin);
            Assert.Contains("hidden>Success<", await save(Widget(db, "Login"), Widget(db, "Video") + "," + Widget(db, "Contact"), Widget(db, "PageTitle")));

            string html = await site.GetString("/en/widgets");
            // The page title comes first, then the left column with Login, then the content column
            // with Video before Contact.
            var marks = new[] { "<h1 class=\"page-title\">", "<div class=\"col-6 col-md-3\">", "<div class=\"login\">", "<div class=\"col-12 col-md-6\">", "<div class=\"video\">", "<div class=\"contact\">" };
            var positions = marks.Select(m => html.IndexOf(m)).ToList();
            Assert.DoesNotContain(-1, positions);
            // Each mark must be present and must appear in the order listed.
            Assert.Equal(positions.OrderBy(p => p), positions);

            editor = await site.Post("/Administrator/Manage/PageComponents", new Dictionary<string, string> { ["PageId"] = page.Id.ToString() }, admin);
            // The placed items are PageTitle, Login, Video and Contact. Their values now start
            // with a real AddonPageId.
            var placed = Regex.Matches(editor, "<li class=\"list-group-item\" data-value=\"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(4, placed.Count);
            // Substring(1) drops the single leading "0" so the rest matches any AddonPageId in
            // front. For example, "0;5;0" becomes ";5;0", which matches "17;5;0".
            var login = placed.Single(p => p.EndsWith(Widget(db, "Login").Substring(1)));
            var contact = placed.Single(p => p.EndsWith(Widget(db, "Contact").Substring(1)));
            // A placed widget is deleted by its AddonPageId, the first field of its value.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Manage/PageComponentDelete", new Dictionary<string, string> { ["Id"] = login.Split(';')[0] }, admin));
            // Saving Contact alone, with its placed value, removes Video and PageTitle. The last
            // assert shows that only one placement row is left.
            Assert.Contains("hidden>Success<", await save("", contact, ""));
            html = await site.GetString("/en/widgets");
            Assert.Contains("<div class=\"contact\">", html);
            foreach (string gone in new[] { "<div class=\"login\">", "<div class=\"video\">", "<h1 class=\"page-title\">" })
                Assert.DoesNotContain(gone, html);
            Assert.Single(Model<AddonPage>.Get(db, a => a.Page.Id == page.Id));
        }

        [Fact]
        public async Task SectionsAreAddedUnderAFatherRenamedRefusedAndDeleted()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var admin = await site.LoginAsAdmin();
            var en = Model<Section>.Get(db, s => s.SectionName == "en").Single();
            // SectionFatherId is the father's SectionId, and id 0 adds a new section.
            Func<int, string, int, Task<string>> save = (id, name, father) => site.Post("/Administrator/Manage/SectionSave", new Dictionary<string, string>
            {
                ["SectionId"] = id.ToString(), ["SectionName"] = name, ["SectionTitle"] = "Title " + name, ["Description"] = "", ["Slogan"] = "", ["SectionFatherId"] = father.ToString(), ["DefaultPage"] = ""
            }, admin);

            Assert.Contains("hidden>Success<", await save(0, "child", en.SectionId));
            // A second section with the same name under the same father is refused.
            Assert.Contains("Section child has already had same page.", await save(0, "child", en.SectionId));
            var child = Model<Section>.Get(db, s => s.SectionName == "child").Single();
            // The child stores its father and starts as a leaf, and the father stops being one.
            Assert.Equal((en.SectionId, true), (child.SectionFatherId, child.IsLeaf));
            Assert.False(Model<Section>.GetbyId(db, en.SectionId).IsLeaf);

            Assert.Contains("hidden>Success<", await save(child.SectionId, "child-renamed", en.SectionId));
            // Renaming a section to the existing "es" is refused, and the next line shows the
            // earlier name is kept.
            Assert.Contains("Section es is already exist!", await save(child.SectionId, "es", en.SectionId));
            Assert.Equal("child-renamed", Model<Section>.GetbyId(db, child.SectionId).SectionName);
            // The Sections list shows "Title (name)" and a logo card for each section.
            Assert.Contains("Title child-renamed (child-renamed)", await site.GetString("/Administrator/Manage/Sections", admin));
            Assert.Contains("<div id=\"formcard-section-logo-" + child.SectionId + "\"", await site.GetString("/Administrator/Manage/Sections", admin));

            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Manage/SectionDelete?SectionId=" + child.SectionId, admin));
            Assert.Null(Model<Section>.GetbyId(db, child.SectionId));
            // Deleting the child makes en a leaf again, as asserted.
            Assert.True(Model<Section>.GetbyId(db, en.SectionId).IsLeaf);
        }

        [Fact]
        public async Task SectionLogoUploadStoresTheFileAndRefusesAWrongExtension()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var admin = await site.LoginAsAdmin();
            var es = Model<Section>.Get(db, s => s.SectionName == "es").Single();

            string form = await site.GetString("/Administrator/Manage/SectionLogo?SectionId=" + es.SectionId, admin);
            Assert.Contains("name=\"postedFile\"", form);
            // The logo form itself carries the Success marker along with the file input.
            Assert.Contains("<div id=\"Result\" hidden>Success</div>", form);

            byte[] image = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            Func<string, Task<JObject>> upload = async fileName =>
            {
                var content = new MultipartFormDataContent { { new StringContent(es.SectionId.ToString()), "SectionId" } };
                var file = new ByteArrayContent(image);
                // The content type is a generic one, so the refusal of "logo.txt" below rests on
                // the file name's extension.
                file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                content.Add(file, "postedFile", fileName);
                var response = await admin.PostAsync("/Administrator/Manage/SectionLogoUpload", content);
                return JObject.Parse(await response.Content.ReadAsStringAsync());
            };

            var refused = await upload("logo.txt");
            // Logo replies use the keys "success" and "error_code", not the banner action's "flag"
            // and "errorcode". The next line shows a refusal stores no logo.
            Assert.Equal((false, "extension_error"), ((bool)refused["success"], (string)refused["error_code"]));
            Assert.Null(Model<Section>.GetbyId(db, es.SectionId).Logo);

            var answer = await upload("logo.png");
            Assert.True((bool)answer["success"]);
            // The stored name is the section name plus "-logo" and the extension, e.g. "es" with
            // "logo.png" gives "es-logo.png".
            Assert.Equal("es-logo.png", (string)answer["filename"]);
            Assert.Equal("es-logo.png", Model<Section>.GetbyId(db, es.SectionId).Logo);
            // The file is served back from /<database>/logos/ with the uploaded bytes.
            Assert.Equal(image, await admin.GetByteArrayAsync("/" + db + "/logos/es-logo.png"));
            Assert.Contains("src=\"/" + db + "/logos/es-logo.png\"", await site.GetString("/Administrator/Manage/SectionLogo?SectionId=" + es.SectionId, admin));

            // upload reads es when it runs: now a section whose name holds a separator.
            es = Model<Section>.GetbyId(db, new Section { SectionName = "en/gb", SectionTitle = "GB", IsLeaf = true }.Save(db));
            // Only the part of the name after the separator is used, so "en/gb" gives
            // "gb-logo.png".
            Assert.Equal("gb-logo.png", (string)(await upload("logo.png"))["filename"]);
            Assert.Equal(image, await admin.GetByteArrayAsync("/" + db + "/logos/gb-logo.png"));
        }

        [Fact]
        public async Task AUserWithoutTheRightOfAnActionIsRefusedAndNothingChanges()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var admin = await site.LoginAsAdmin();
            await site.Post("/Administrator/Manage/PageSave", PageForm(db, "guarded"), admin);
            var page = PageNamed(db, "guarded");
            // The Contact widget is placed directly through the helpers, so the test starts with
            // exactly one placement to protect.
            TestSite.Place(db, page, TestSite.Widget(db, page, "Contact"));
            int placed = Model<AddonPage>.Get(db, a => a.Page.Id == page.Id).Single().AddonPageId;
            int section = new Section { SectionName = "guarded", SectionTitle = "Guarded", IsLeaf = true }.Save(db);
            // The en translation file is read before and after the refused requests to prove they
            // did not change it.
            string translations = "/var/uploads/" + db + "/Locale/en.xml";

            // A user who may only enable and disable pages.
            var (client, _) = await site.LoginWithRight("enabler", "Pages", "enable");
            // The one action this user may take succeeds, which shows the login works and that the
            // refusals below come from missing rights.
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Manage/PageEnable?PageId=" + page.Id, client));
            // The snapshot is taken after the allowed action, so only the refused requests are
            // compared.
            string before = File.ReadAllText(translations);

            // Each request needs a right other than enabling pages, and each must answer with the
            // no-right message.
            foreach (var request in new Func<Task<string>>[]
            {
                () => site.GetString("/Administrator/Manage/PageDelete?PageId=" + page.Id, client),
                () => site.Post("/Administrator/Manage/PageComponentSave", TestSite.Form("PageId", page.Id.ToString(), "HeaderWidgetID", "", "LeftWidgetID", "", "ContentWidgetID", "", "RightWidgetID", "", "FooterWidgetID", ""), client),
                () => site.Post("/Administrator/Manage/PageComponentDelete", TestSite.Form("Id", placed.ToString()), client),
                () => site.Post("/Administrator/Manage/SectionSave", TestSite.Form("SectionId", "0", "SectionName", "refused", "SectionTitle", "Refused", "SectionFatherId", "0", "DefaultPage", ""), client),
                () => site.GetString("/Administrator/Manage/SectionDelete?SectionId=" + section, client),
                () => site.Post("/Administrator/Manage/TranslationSave", TestSite.Form("LanguageCode", "en", "Id", "0", "StatementValue", "Refused", "TranslationValue", "Refused"), client),
                () => site.GetString("/Administrator/Manage/TranslationDelete?LanguageCode=en&Id=1", client)
            })
                Assert.Contains("You have no right to view this page!", await request());

            // Nothing changed: the page and its single placement remain, no "refused" section was
            // added, the guarded section still exists, and the translation file has the same text.
            Assert.NotNull(Model<Page>.GetbyId(db, page.Id));
            Assert.Equal(placed, Model<AddonPage>.Get(db, a => a.Page.Id == page.Id).Single().AddonPageId);
            Assert.Equal((0, true), (Model<Section>.GetCount(db, s => s.SectionName == "refused"), Model<Section>.GetbyId(db, section) != null));
            Assert.Equal(before, File.ReadAllText(translations));
        }
    }
}
