/*
 * Exercises the training-program admin actions end to end over HTTP. These cover saving,
 * activating, pinning, sorting and deleting programs, managing their parts, images, tags, page
 * links, dates and places, subscriptions and logs, and enforcing the permission checks. All tests
 * share one seeded site and one logged-in admin client from a lazy task, so each test creates its
 * own program with a distinct title to keep clear of other tests' rows. The helpers post to the
 * action base path and check the hidden Success marker. Rows are then read back through the ORM so
 * the stored state can be compared with what the pages render.
 */
using System.Net;
using System.Text.RegularExpressions;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminTrainingProgramsTests
    {
        /// <summary>
        /// Base path of the per-item actions; the program list page itself is served at
        /// /Administrator/Addons/TrainingPrograms.
        /// </summary>
        const string Actions = "/Administrator/TrainingPrograms/";

        /// <summary>
        /// Seeds the site and logs in once; every test awaits this same tuple, so they share the
        /// database and the admin session.
        /// </summary>
        static readonly Lazy<Task<(TestSite site, HttpClient admin)>> seeded = new Lazy<Task<(TestSite, HttpClient)>>(async () =>
        {
            var site = new TestSite("programs");
            await site.Seed();
            return (site, await site.LoginAsAdmin());
        });

        /// <summary>Creates a program through the save action and gives back its row.</summary>
        static async Task<TrainingProgram> NewProgram(TestSite site, HttpClient admin, string title)
        {
            // ProgramId 0 asks for a new row. The row is then found by title with Single, so each
            // test's title must be unique in the shared database.
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramSave", TestSite.Form("ProgramId", "0", "ProgramTitle", title, "Summary", "About " + title, "IsFixed", "false"), admin));
            return Model<TrainingProgram>.Get(site.Database, p => p.ProgramTitle == title).Single();
        }

        /// <summary>
        /// GETs a sub-panel action for one program and asserts the Success marker before returning
        /// the HTML for further checks.
        /// </summary>
        static async Task<string> Fragment(TestSite site, HttpClient admin, string action, int programId)
        {
            string html = await site.GetString(Actions + action + "?ProgramId=" + programId, admin);
            Assert.Contains("hidden>Success<", html);
            return html;
        }

        /// <summary>
        /// Sends ProgramId and a four-byte file under the field postedFile; only the file name
        /// changes between calls. The raw answer is returned unchecked, so callers can look for
        /// true, extension_error or permission_error.
        /// </summary>
        static async Task<string> Upload(TestSite site, HttpClient client, int programId, string fileName)
        {
            var content = new MultipartFormDataContent
            {
                { new StringContent(programId.ToString()), "ProgramId" },
                { new ByteArrayContent(new byte[] { 0x89, 0x50, 0x4E, 0x47 }), "postedFile", fileName }
            };
            var response = await client.PostAsync(Actions + "TrainingProgramImagesUpload", content);
            return await response.Content.ReadAsStringAsync();
        }

        static async Task<TrainingProgramDateLocation> NewDateLocation(TestSite site, HttpClient admin, int programId, string cityName)
        {
            // Single requires the city name to be seeded exactly once.
            var city = Model<City>.Get(site.Database, c => c.CityName == cityName).Single();
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramDateLocationsSave",
                TestSite.Form("ProgramId", programId.ToString(), "DateLocationId", "0", "CityId", city.CityId.ToString(), "ProgramStartDate", "2031-03-02", "ProgramEndDate", "2031-03-05"), admin));
            // A new row is saved (DateLocationId 0) with fixed dates, and the last row the query
            // returns for the program is taken as the one just made.
            return Model<TrainingProgramDateLocation>.Get(site.Database, d => d.TrainingProgram.ProgramId == programId).Last();
        }

        [Fact]
        public async Task SaveCreatesListsAndEditsAProgramAndRefusesAnEmptyTitleOrATakenPermalink()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Leadership Basics");
            // The permalink is the title lowercased with a hyphen for the space ("Leadership
            // Basics" gives leadership-basics), and OrderBy starts equal to the new id.
            Assert.Equal(("leadership-basics", program.ProgramId), (program.Permalink, program.OrderBy));

            string list = await site.GetString("/Administrator/Addons/TrainingPrograms", admin);
            Assert.Contains("Leadership Basics", list);
            Assert.Contains("id=\"TrainingProgram-form-" + program.ProgramId + "\"", list);
            Assert.Contains("href=\"/Administrator/Addons/TrainingPrograms\"", list);
            // The SearchText filter must drop the program when nothing matches.
            Assert.DoesNotContain("Leadership Basics", await site.GetString("/Administrator/Addons/TrainingPrograms?SearchText=nomatch", admin));

            Assert.Contains("Training Program Title is Empty", await site.Post(Actions + "TrainingProgramSave", TestSite.Form("ProgramId", "0", "ProgramTitle", ""), admin));
            // "LEADERSHIP: basics" is refused as an existing program, so the duplicate check
            // matches it against Leadership Basics despite the case and the colon.
            Assert.Contains("This Training Program is already exists", await site.Post(Actions + "TrainingProgramSave", TestSite.Form("ProgramId", "0", "ProgramTitle", "LEADERSHIP: basics"), admin));

            // Saving with the existing ProgramId edits the row in place.
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramSave",
                TestSite.Form("ProgramId", program.ProgramId.ToString(), "ProgramTitle", "Leadership Advanced", "Keywords", "lead", "IsFixed", "true", "IsHomePage", "true"), admin));
            var edited = Model<TrainingProgram>.GetbyId(site.Database, program.ProgramId);
            // Title, keywords and both flags change, but the permalink stays leadership-basics, so
            // a rename keeps the program's address.
            Assert.Equal(("Leadership Advanced", "lead", true, true, "leadership-basics"), (edited.ProgramTitle, edited.Keywords, edited.IsFixed, edited.IsHomePage, edited.Permalink));
        }

        [Fact]
        public async Task ActivateAndPinFlipTheirFlagsAndRefuseAMissingProgram()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Time Management");

            // Each action flips its flag. A program saved with IsFixed false is active and pinned
            // after one call of each, and both states show as markers in the list.
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramActivate?ProgramId=" + program.ProgramId, admin));
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramFixed?ProgramId=" + program.ProgramId, admin));
            var flipped = Model<TrainingProgram>.GetbyId(site.Database, program.ProgramId);
            Assert.Equal((true, true), (flipped.IsActive, flipped.IsFixed));
            Assert.Contains("Time Management [Active] [Pinned]", await site.GetString("/Administrator/Addons/TrainingPrograms?SearchText=Time", admin));

            // A second Activate turns IsActive back off, which also shows the new program started
            // inactive.
            await site.GetString(Actions + "TrainingProgramActivate?ProgramId=" + program.ProgramId, admin);
            Assert.False(Model<TrainingProgram>.GetbyId(site.Database, program.ProgramId).IsActive);

            // Both a zero id and an id with no row are refused with the same message.
            Assert.Contains("This Training Program does not exist", await site.GetString(Actions + "TrainingProgramActivate?ProgramId=0", admin));
            Assert.Contains("This Training Program does not exist", await site.GetString(Actions + "TrainingProgramFixed?ProgramId=999999", admin));
        }

        [Fact]
        public async Task SortStoresTheOrderTheListShowsAndRefusesAnEmptyList()
        {
            var (site, admin) = await seeded.Value;
            var first = await NewProgram(site, admin, "Sort First");
            var second = await NewProgram(site, admin, "Sort Second");

            // IdList is a comma-joined id string, and the list filtered by Sort must show the ids,
            // read from the sortable-page-item attributes, in exactly the posted order.
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramSort", TestSite.Form("IdList", first.ProgramId + "," + second.ProgramId), admin));
            string list = await site.GetString("/Administrator/Addons/TrainingPrograms?SearchText=Sort", admin);
            var ids = Regex.Matches(list, "sortable-page-item\" id=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToList();
            Assert.Equal(new[] { first.ProgramId, second.ProgramId }, ids);

            // An empty IdList is refused rather than treated as an empty order.
            Assert.Contains("Order of List does not changed", await site.Post(Actions + "TrainingProgramSort", TestSite.Form("IdList", ""), admin));
        }

        [Fact]
        public async Task DeleteRemovesTheProgramWithEverythingThatHangsOnIt()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Doomed Program");
            string id = program.ProgramId.ToString();
            // Any existing page serves as the link target.
            var page = Model<Page>.Get(site.Database).First();
            // Hangs one of each dependent row on the program: a text part, a tag, a page link, an
            // uploaded image and a date/place. A subscription is then saved straight through the
            // ORM against that date/place.
            await site.Post(Actions + "TrainingProgramPartsSave", TestSite.Form("ProgramId", id, "PartType", "Text", "Text", "Body"), admin);
            await site.Post(Actions + "TrainingProgramTagsSave", TestSite.Form("ProgramId", id, "TextTag", "gone"), admin);
            await site.Post(Actions + "TrainingProgramPagesSave", TestSite.Form("ProgramId", id, "PageId", page.Id.ToString()), admin);
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "cover.png"));
            var dateLocation = await NewDateLocation(site, admin, program.ProgramId, "Madrid");
            new TrainingProgramSubscription { FullName = "Visitor", Email = "visitor@example.com", DateLocation = dateLocation }.Save(site.Database);

            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramDelete?ProgramId=" + id, admin));
            Assert.Null(Model<TrainingProgram>.GetbyId(site.Database, program.ProgramId));
            // All six counts must sum to zero, so the delete also removed the subscription, which
            // reaches the program only through its date/place.
            Assert.Equal(0, Model<TrainingProgramPart>.GetCount(site.Database, a => a.TrainingProgram.ProgramId == program.ProgramId)
                + Model<TrainingProgramTag>.GetCount(site.Database, a => a.TrainingProgram.ProgramId == program.ProgramId)
                + Model<TrainingProgramPage>.GetCount(site.Database, a => a.TrainingProgram.ProgramId == program.ProgramId)
                + Model<TrainingProgramImage>.GetCount(site.Database, a => a.TrainingProgram.ProgramId == program.ProgramId)
                + Model<TrainingProgramDateLocation>.GetCount(site.Database, a => a.TrainingProgram.ProgramId == program.ProgramId)
                + Model<TrainingProgramSubscription>.GetCount(site.Database, a => a.DateLocation.DateLocationId == dateLocation.DateLocationId));

            // Deleting the same id again is refused with this message.
            Assert.Contains("This part is not exist", await site.GetString(Actions + "TrainingProgramDelete?ProgramId=" + id, admin));
        }

        [Fact]
        public async Task PartsAreAddedWithTheirImageListedSortedAndDeleted()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Public Speaking");
            string id = program.ProgramId.ToString();
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "stage.jpg"));
            var image = Model<TrainingProgramImage>.Get(site.Database, i => i.TrainingProgram.ProgramId == program.ProgramId).Single();
            // Once uploaded, the image is offered in the parts panel as an OnlyImage choice whose
            // value is its ImageId.
            Assert.Contains("name=\"OnlyImage\" value=\"" + image.ImageId + "\"", await Fragment(site, admin, "TrainingProgramParts", program.ProgramId));

            // A Text part needs text, and a TextRight part needs a chosen image; image 0 counts as
            // none.
            Assert.Contains("Text is empty", await site.Post(Actions + "TrainingProgramPartsSave", TestSite.Form("ProgramId", id, "PartType", "Text", "Text", ""), admin));
            Assert.Contains("Please select an image", await site.Post(Actions + "TrainingProgramPartsSave", TestSite.Form("ProgramId", id, "PartType", "TextRight", "Right", "Beside", "TextRightImage", "0"), admin));
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramPartsSave", TestSite.Form("ProgramId", id, "PartType", "Text", "Text", "<p>Opening</p>"), admin));
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramPartsSave", TestSite.Form("ProgramId", id, "PartType", "Image", "OnlyImage", image.ImageId.ToString()), admin));
            // The test takes parts[0] as the text part and parts[1] as the image part. Saving the
            // image part links the image row back to that part.
            var parts = Model<TrainingProgramPart>.Get(site.Database, p => p.TrainingProgram.ProgramId == program.ProgramId);
            Assert.Equal(parts[1].PartId, Model<TrainingProgramImage>.GetbyId(site.Database, image.ImageId).TrainingProgramPart.PartId);

            // Posting the image part before the text part makes the archive render it first, with
            // its picture at the images URL plus ImagesPath.
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramPartsSort", TestSite.Form("IdList", parts[1].PartId + "," + parts[0].PartId), admin));
            string archive = await site.GetString(Actions + "TrainingProgramPartsArchive?ProgramId=" + id, admin);
            Assert.True(archive.IndexOf("id=\"" + parts[1].PartId + "\"") < archive.IndexOf("<p>Opening</p>"));
            Assert.Contains(HostContext.GetProgramImagesUrl(site.Database) + image.ImagesPath, archive);

            // Deleting the text part removes it from the archive, and a second delete of the same
            // id is refused.
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramPartsDelete?ItemId=" + parts[0].PartId, admin));
            Assert.DoesNotContain("<p>Opening</p>", await site.GetString(Actions + "TrainingProgramPartsArchive?ProgramId=" + id, admin));
            Assert.Contains("This part is not exist", await site.GetString(Actions + "TrainingProgramPartsDelete?ItemId=" + parts[0].PartId, admin));
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramPartsDelete?ItemId=" + parts[1].PartId, admin));
            // Deleting the image part keeps the image row, since GetbyId still returns it, but
            // clears its link to the part.
            Assert.Null(Model<TrainingProgramImage>.GetbyId(site.Database, image.ImageId).TrainingProgramPart);
        }

        [Fact]
        public async Task ThePinnedImageIsTheDetailsPagesCoverAndAPartsPictureAndTheOthersAreItsGallery()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Gallery Program");
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "one.png"));
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "two.png"));
            // Upload file names come from the permalink plus a running number, so the second
            // upload is gallery-program2.png.
            int second = Model<TrainingProgramImage>.Get(site.Database, i => i.ImagesPath == "gallery-program2.png").Single().ImageId;
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramImagesPin?ProgramId=" + program.ProgramId + "&ImageId=" + second, admin));
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramPartsSave", TestSite.Form("ProgramId", program.ProgramId.ToString(), "PartType", "Image", "OnlyImage", second.ToString()), admin));
            var page = Model<Page>.Get(site.Database, p => p.PageName == "program-details").Single();
            // Places a ProgramDetails widget on the program-details page so the public page
            // renders the program.
            TestSite.Place(site.Database, page, TestSite.Widget(site.Database, page, "ProgramDetails"));

            string details = await site.GetString("/en/program-details/" + program.Permalink);
            string url = HostContext.GetProgramImagesUrl(site.Database);
            // The pinned image is the cover with the title as alt text, and the same file appears
            // again as the image part with an empty alt. The unpinned image is shown with the
            // title as alt text.
            Assert.Contains("<img src=\"" + url + "gallery-program2.png\" alt=\"Gallery Program\" />", details);
            Assert.Contains("<img src=\"" + url + "gallery-program2.png\" alt=\"\" />", details);
            Assert.Contains("<img src=\"" + url + "gallery-program1.png\" alt=\"Gallery Program\" />", details);
        }

        [Fact]
        public async Task ImagesAreUploadedPinnedSortedAndDeletedAndAWrongExtensionIsRefused()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Data Literacy");
            await Fragment(site, admin, "TrainingProgramImages", program.ProgramId);

            // A .txt name is refused by extension before anything is stored.
            Assert.Contains("extension_error", await Upload(site, admin, program.ProgramId, "notes.txt"));
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "one.png"));
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "two.WEBP"));
            var images = Model<TrainingProgramImage>.Get(site.Database, i => i.TrainingProgram.ProgramId == program.ProgramId);
            // "two.WEBP" is stored as data-literacy2.webp, so the saved extension is lowercased.
            Assert.Equal(new[] { "data-literacy1.png", "data-literacy2.webp" }, images.Select(i => i.ImagesPath));
            // The file must exist in the program images folder and be served at the matching URL.
            string file = Path.Combine(HostContext.GetProgramImagesFolderPath(site.Database), "data-literacy1.png");
            Assert.True(File.Exists(file));
            Assert.True((await admin.GetAsync(HostContext.GetProgramImagesUrl(site.Database) + "data-literacy1.png")).IsSuccessStatusCode);

            // Pinning the second image marks it IsDefault, and sorting puts it first in the
            // archive.
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramImagesPin?ProgramId=" + program.ProgramId + "&ImageId=" + images[1].ImageId, admin));
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramImagesSort", TestSite.Form("IdList", images[1].ImageId + "," + images[0].ImageId), admin));
            string archive = await site.GetString(Actions + "TrainingProgramImagesArchive?ProgramId=" + program.ProgramId, admin);
            Assert.True(archive.IndexOf("data-literacy2.webp") < archive.IndexOf("data-literacy1.png"));
            Assert.True(Model<TrainingProgramImage>.GetbyId(site.Database, images[1].ImageId).IsDefault);

            // Deleting an image row also removes its file from disk, and a repeated delete is
            // refused.
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramImagesDelete?ItemId=" + images[0].ImageId, admin));
            Assert.False(File.Exists(file));
            Assert.Contains("This image is not exist", await site.GetString(Actions + "TrainingProgramImagesDelete?ItemId=" + images[0].ImageId, admin));
            // Only one image remains, yet the next upload is numbered 3, so the number is not the
            // current image count plus one.
            Assert.Contains("true", await Upload(site, admin, program.ProgramId, "three.webp"));
            Assert.Equal("data-literacy3.webp", Model<TrainingProgramImage>.Get(site.Database, i => i.TrainingProgram.ProgramId == program.ProgramId).Last().ImagesPath);
        }

        [Fact]
        public async Task TagsAreAddedOnceListedAndDeleted()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Negotiation");
            string id = program.ProgramId.ToString();
            await Fragment(site, admin, "TrainingProgramTags", program.ProgramId);

            // An empty tag is refused, and a second "sales" on the same program is refused as a
            // duplicate, so exactly one row is stored.
            Assert.Contains("Tag is empty", await site.Post(Actions + "TrainingProgramTagsSave", TestSite.Form("ProgramId", id, "TextTag", ""), admin));
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramTagsSave", TestSite.Form("ProgramId", id, "TextTag", "sales"), admin));
            Assert.Contains("This tag is already exist", await site.Post(Actions + "TrainingProgramTagsSave", TestSite.Form("ProgramId", id, "TextTag", "sales"), admin));
            var tag = Model<TrainingProgramTag>.Get(site.Database, t => t.TrainingProgram.ProgramId == program.ProgramId).Single();
            Assert.Contains("<td>sales</td>", await site.GetString(Actions + "TrainingProgramTagsArchive?ProgramId=" + id, admin));

            // After a delete, the same tag id reports as missing.
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramTagsDelete?ItemId=" + tag.TagId, admin));
            Assert.Contains("This tag is not exist", await site.GetString(Actions + "TrainingProgramTagsDelete?ItemId=" + tag.TagId, admin));
        }

        [Fact]
        public async Task APageLinkIsSavedOnceListedAndDeleted()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Team Building");
            string id = program.ProgramId.ToString();
            // The last page in the en section must be offered as an option in the program's pages
            // panel.
            var page = Model<Page>.Get(site.Database, p => p.PageSection == "en").Last();
            Assert.Contains("<option value=\"" + page.Id + "\">", await Fragment(site, admin, "TrainingProgramPages", program.ProgramId));

            // PageId 0 means nothing was chosen, and the same page cannot be linked to one program
            // twice.
            Assert.Contains("Please select a Page", await site.Post(Actions + "TrainingProgramPagesSave", TestSite.Form("ProgramId", id, "PageId", "0"), admin));
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramPagesSave", TestSite.Form("ProgramId", id, "PageId", page.Id.ToString()), admin));
            Assert.Contains("This page is already exist in this Training Program", await site.Post(Actions + "TrainingProgramPagesSave", TestSite.Form("ProgramId", id, "PageId", page.Id.ToString()), admin));
            Assert.Contains(page.PageTitle, await site.GetString(Actions + "TrainingProgramPagesArchive?ProgramId=" + id, admin));

            var link = Model<TrainingProgramPage>.Get(site.Database, p => p.TrainingProgram.ProgramId == program.ProgramId).Single();
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramPagesDelete?ItemId=" + link.ProgramPageId, admin));
            // After a delete, the same link id reports as missing.
            Assert.Contains("This page is not exist", await site.GetString(Actions + "TrainingProgramPagesDelete?ItemId=" + link.ProgramPageId, admin));
        }

        [Fact]
        public async Task ADateAndPlaceIsSavedEditedListedAndDeletedAndNeedsACity()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Project Planning");
            string id = program.ProgramId.ToString();
            // The panel lists cities as "City, Country", so seeded cities are offered there.
            Assert.Contains("Istanbul, Turkey", await Fragment(site, admin, "TrainingProgramDateLocations", program.ProgramId));

            // CityId 0 is refused as no city chosen.
            Assert.Contains("Please select a City", await site.Post(Actions + "TrainingProgramDateLocationsSave",
                TestSite.Form("ProgramId", id, "DateLocationId", "0", "CityId", "0", "ProgramStartDate", "2031-03-02", "ProgramEndDate", "2031-03-05"), admin));
            var dateLocation = await NewDateLocation(site, admin, program.ProgramId, "Ankara");
            // The end date is stored as posted: 2031-03-05.
            Assert.Equal(new DateTime(2031, 3, 5), dateLocation.DateEnd.Date);
            Assert.Contains("Ankara, Turkey", await site.GetString(Actions + "TrainingProgramDateLocationsArchive?ProgramId=" + id, admin));

            var barcelona = Model<City>.Get(site.Database, c => c.CityName == "Barcelona").Single();
            // Posting the existing DateLocationId edits that row, moving it to another city and
            // new dates.
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramDateLocationsSave",
                TestSite.Form("ProgramId", id, "DateLocationId", dateLocation.DateLocationId.ToString(), "CityId", barcelona.CityId.ToString(), "ProgramStartDate", "2031-04-01", "ProgramEndDate", "2031-04-02"), admin));
            string archive = await site.GetString(Actions + "TrainingProgramDateLocationsArchive?ProgramId=" + id, admin);
            Assert.Contains("Barcelona, Spain", archive);
            // The archive writes the start date as yyyy-MM-dd in a data-start attribute.
            Assert.Contains("data-start=\"2031-04-01\"", archive);

            // After a delete, the same id reports as missing.
            Assert.Contains("hidden>Success<", await site.GetString(Actions + "TrainingProgramDateLocationsDelete?ItemId=" + dateLocation.DateLocationId, admin));
            Assert.Contains("Date & Location of Training Program is not exist", await site.GetString(Actions + "TrainingProgramDateLocationsDelete?ItemId=" + dateLocation.DateLocationId, admin));
        }

        [Fact]
        public async Task ThePlanMakesOneDateAndPlacePerProgramAndCity()
        {
            var (site, admin) = await seeded.Value;
            var first = await NewProgram(site, admin, "Plan First");
            var second = await NewProgram(site, admin, "Plan Second");
            // The city ids are kept in the order Get returns them, and the check below compares
            // them with an ascending sort, so this order must already be ascending.
            var cities = Model<City>.Get(site.Database).Where(c => c.CityName == "Istanbul" || c.CityName == "Madrid").Select(c => c.CityId).ToList();
            string plan = await site.GetString(Actions + "TrainingProgramDateLocationsPlan", admin);
            // The plan page offers every program and city as ProgramList and CityList values.
            Assert.Contains("name=\"ProgramList\" value=\"" + second.ProgramId + "\"", plan);
            Assert.Contains("name=\"CityList\" value=\"" + cities[1] + "\"", plan);

            // An empty CityList is refused even when a program is chosen.
            Assert.Contains("Please select at least one City", await site.Post(Actions + "TrainingProgramDateLocationsCreatePlan",
                TestSite.Form("ProgramList", first.ProgramId.ToString(), "CityList", "", "ProgramStartDate", "2031-06-01", "ProgramNumberDays", "3"), admin));
            // Built from pairs so that ProgramList and CityList can each carry two values.
            var content = new FormUrlEncodedContent(new[] {
                new KeyValuePair<string, string>("ProgramList", first.ProgramId.ToString()), new KeyValuePair<string, string>("ProgramList", second.ProgramId.ToString()),
                new KeyValuePair<string, string>("CityList", cities[0].ToString()), new KeyValuePair<string, string>("CityList", cities[1].ToString()),
                new KeyValuePair<string, string>("ProgramStartDate", "2031-06-01"), new KeyValuePair<string, string>("ProgramNumberDays", "3") });
            Assert.Contains("hidden>Success<", await (await admin.PostAsync(Actions + "TrainingProgramDateLocationsCreatePlan", content)).Content.ReadAsStringAsync());

            foreach (var program in new[] { first, second })
            {
                // Each program gets exactly one row per chosen city. A start of 2031-06-01 plus 3
                // days gives an end of 2031-06-04 on every row.
                var made = Model<TrainingProgramDateLocation>.Get(site.Database, d => d.TrainingProgram.ProgramId == program.ProgramId);
                Assert.Equal(cities, made.Select(d => d.City.CityId).OrderBy(c => c));
                Assert.All(made, d => Assert.Equal((new DateTime(2031, 6, 1), new DateTime(2031, 6, 4)), (d.DateStart.Date, d.DateEnd.Date)));
            }
        }

        [Fact]
        public async Task AVisitorsSubscriptionIsListedAndDeleted()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Customer Care");
            var dateLocation = await NewDateLocation(site, admin, program.ProgramId, "Istanbul");
            // The row ShowMoreController.SubscriptionSave makes for a visitor.
            int subscriptionId = new TrainingProgramSubscription { FullName = "Grace Hopper", Email = "grace@example.com", CompanyName = "Navy", Phone = "555", JobTitle = "Admiral", Country = "USA", DateLocation = dateLocation }.Save(site.Database);

            // Both the per-program panel and the all-subscriptions panel (ProgramId 0) must render
            // with the Success marker.
            await Fragment(site, admin, "TrainingProgramSubscriptions", program.ProgramId);
            await Fragment(site, admin, "TrainingProgramAllSubscriptions", 0);
            Assert.Contains("Grace Hopper", await site.GetString(Actions + "TrainingProgramSubscriptionsArchive?ProgramId=" + program.ProgramId, admin));
            Assert.Contains("Grace Hopper", await site.GetString(Actions + "TrainingProgramAllSubscriptionsArchive", admin));

            // The all-subscriptions delete answers with a redirect whose target shows the Success
            // marker. The subscription then disappears from the list.
            var response = await admin.GetAsync(Actions + "TrainingProgramAllSubscriptionsDelete?ItemId=" + subscriptionId);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Contains("hidden>Success<", await site.GetString(response.Headers.Location.ToString(), admin));
            Assert.DoesNotContain("Grace Hopper", await site.GetString(Actions + "TrainingProgramAllSubscriptionsArchive", admin));
            // The per-program delete of the same id is refused with this message, which confirms
            // the row is gone.
            Assert.Contains("This comment is not exist", await site.GetString(Actions + "TrainingProgramSubscriptionsDelete?ItemId=" + subscriptionId, admin));
        }

        [Fact]
        public async Task TheLogsPageListsWhatWasDoneToPrograms()
        {
            var (site, admin) = await seeded.Value;
            var program = await NewProgram(site, admin, "Logged Program");
            // Each save is logged with the action name and the program id, and both appear as
            // table cells.
            string logs = await site.GetString(Actions + "TrainingProgramLogs", admin);
            Assert.Contains("<td>TrainingProgramSave</td>", logs);
            Assert.Contains("<td>" + program.ProgramId + "</td>", logs);
        }

        [Fact]
        public async Task AUserWithoutTheTrainingProgramsPermissionIsRefused()
        {
            var (site, admin) = await seeded.Value;
            string db = site.Database;
            // This user's only right is insert on Groups, so every training-program action must
            // refuse them.
            var (client, group) = await site.LoginWithRight("editor", "Groups", "insert");

            // The list page redirects, and save and the parts archive answer with the no-right
            // message. The upload answers with permission_error instead.
            var response = await client.GetAsync("/Administrator/Addons/TrainingPrograms");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Contains("You have no right", await site.Post(Actions + "TrainingProgramSave", TestSite.Form("ProgramId", "0", "ProgramTitle", "Not Allowed"), client));
            Assert.Contains("You have no right", await site.GetString(Actions + "TrainingProgramPartsArchive?ProgramId=1", client));
            Assert.Contains("permission_error", await Upload(site, client, 1, "x.png"));

            // Grants insert on the TrainingPrograms admin page straight through the ORM, with no
            // new login.
            new GroupPermission { Group = group, AdminPage = Model<AdminPage>.Get(db, a => a.PageName == "TrainingPrograms").Single(), PermissonCode = "insert" }.Save(db);
            // The same session now opens the list and can save, but delete is still refused, so an
            // insert right alone does not allow delete.
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/Administrator/Addons/TrainingPrograms")).StatusCode);
            Assert.Contains("hidden>Success<", await site.Post(Actions + "TrainingProgramSave", TestSite.Form("ProgramId", "0", "ProgramTitle", "Allowed Now"), client));
            Assert.Contains("You have no right", await site.GetString(Actions + "TrainingProgramDelete?ProgramId=1", client));
        }
    }
}
