/*
 * Drives the administrator banner pages and a few other admin routes of a running test site over
 * HTTP, and checks both the responses and the database rows they leave. Every test awaits one
 * lazily seeded site, so each one logs in again and finds its own rows by distinct titles, while
 * banners and users made by one test stay visible to the others. Upload posts the multipart form
 * that the banner upload action reads and hands back the parsed JSON reply. HomePage finds the
 * default page, and SendsToLogin checks the redirect that anonymous or unauthorised clients get.
 */
using System.Net;
using System.Text.Json;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.MediaPress;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminBannersTests
    {
        /// <summary>
        /// Lazy runs the seeding at most once for this class, and all tests await the same task.
        /// Rows and logins made by one test persist for the rest, so titles and user names must not
        /// collide between tests.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("adminbanners");

        /// <summary>
        /// Fixed bytes sent as the uploaded file. The first test reads the stored file back from
        /// the banner URL and compares it with this same array, so the upload must keep the bytes
        /// unchanged.
        /// </summary>
        static readonly byte[] image = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };

        /// <summary>
        /// BannerId 0 makes a new banner, with an empty end date. The HTTP status is not checked;
        /// callers read "flag", "message" or "errorcode" from the JSON the action returns.
        /// </summary>
        static async Task<JsonElement> Upload(HttpClient client, string fileName, string title, int pageId)
        {
            var form = new MultipartFormDataContent
            {
                { new ByteArrayContent(image), "postedFile", fileName },
                { new StringContent("0"), "BannerId" },
                { new StringContent(title), "BannerTitle" },
                { new StringContent("2024-01-01"), "DateStart" },
                { new StringContent(""), "DateEnd" },
                { new StringContent(pageId.ToString()), "PageId" }
            };
            var response = await client.PostAsync("/Administrator/Banners/BannerImagesUpload", form);
            // A reply that is not JSON makes Parse throw, which fails the calling test.
            return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        }

        static Page HomePage(TestSite site)
        {
            // Single throws unless seeding left exactly one page with IsDefault set.
            return Model<Page>.Get(site.Database, p => p.IsDefault == true).Single();
        }

        // Home/Login is the area's default route: "/Administrator".
        static async Task SendsToLogin(HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            // Both a 302 and the exact location "/Administrator" are required, with no return path
            // appended.
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Equal("/Administrator", response.Headers.Location.ToString());
        }

        [Fact]
        public async Task UploadMakesABannerOfThePageThatItsWidgetShows()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var home = HomePage(site);
            Assert.Contains("btn-add-new", await site.GetString("/Administrator/Addons/Banners", admin));
            Assert.Contains("<option value=\"" + home.Id + "\">", await site.GetString("/Administrator/Banners/BannerImage?BannerId=0", admin));

            // A non-image extension is refused with errorcode "extension_error", and the next
            // assert shows that no banner row was written for it.
            var refused = await Upload(admin, "notes.txt", "Refused", home.Id);
            Assert.Equal("extension_error", refused.GetProperty("errorcode").GetString());
            Assert.Equal(0, Model<Banner>.GetCount(site.Database, b => b.BannerTitle == "Refused"));

            // An upper-case extension is accepted, and the assert on the stored path below shows
            // it is saved in lower case, e.g. "summer.PNG" gives a path ending in ".png".
            var answer = await Upload(admin, "summer.PNG", "Summer Sale", home.Id);
            Assert.True(answer.GetProperty("flag").GetBoolean());
            var banner = Model<Banner>.Get(site.Database, b => b.BannerTitle == "Summer Sale").Single();
            // On success the JSON "message" carries the stored file path, which equals the row's
            // BannerPath.
            Assert.Equal(answer.GetProperty("message").GetString(), banner.BannerPath);
            Assert.EndsWith(".png", banner.BannerPath);
            Assert.Equal(home.Id, banner.Page.Id);
            Assert.Contains("Summer Sale", await site.GetString("/Administrator/Addons/Banners", admin));

            // Its file is served at the banner URL.
            Assert.Equal(image, await site.Client.GetByteArrayAsync(HostContext.GetBannerUrl(site.Database) + banner.BannerPath));
            // The edit form of a saved banner marks its page option as selected.
            Assert.Contains("selected=\"selected\"", await site.GetString("/Administrator/Banners/BannerImage?BannerId=" + banner.BannerId, admin));
        }

        [Fact]
        public async Task BannerSaveRenamesOnlyWithATitleAndDeleteRemovesIt()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var home = HomePage(site);
            Assert.True((await Upload(admin, "winter.jpg", "Winter", home.Id)).GetProperty("flag").GetBoolean());
            int id = Model<Banner>.Get(site.Database, b => b.BannerTitle == "Winter").Single().BannerId;

            // Only the title varies; the id, the home page and the empty dates stay fixed, so each
            // call edits the same "Winter" row.
            Func<string, Task<string>> save = title => site.Post("/Administrator/Banners/BannerSave",
                new Dictionary<string, string> { ["BannerId"] = id.ToString(), ["BannerTitle"] = title, ["DateStart"] = "", ["DateEnd"] = "", ["PageId"] = home.Id.ToString() }, admin);
            // An empty title is refused, and the next line shows the stored title is left as it
            // was.
            Assert.Contains("Banner Title Is Empty!", await save(""));
            Assert.Equal("Winter", Model<Banner>.GetbyId(site.Database, id).BannerTitle);
            Assert.Contains("hidden>Success<", await save("Winter Sale"));
            var renamed = Model<Banner>.GetbyId(site.Database, id);
            Assert.Equal(("Winter Sale", home.Id), (renamed.BannerTitle, renamed.Page.Id));

            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Banners/BannerDelete?BannerId=" + id, admin));
            Assert.Null(Model<Banner>.GetbyId(site.Database, id));
            // A second delete of the same id reports the banner as missing instead of failing.
            Assert.Contains("Banner does not exist!", await site.GetString("/Administrator/Banners/BannerDelete?BannerId=" + id, admin));
            // This form carries only the file and the id of the deleted banner, with no title, and
            // the reply still names the missing banner.
            var late = new MultipartFormDataContent { { new ByteArrayContent(image), "postedFile", "late.png" }, { new StringContent(id.ToString()), "BannerId" } };
            var answer = JsonDocument.Parse(await (await admin.PostAsync("/Administrator/Banners/BannerImagesUpload", late)).Content.ReadAsStringAsync()).RootElement;
            Assert.Equal((false, "Banner does not exist!"), (answer.GetProperty("flag").GetBoolean(), answer.GetProperty("message").GetString()));
        }

        [Fact]
        public async Task BackupAndMissingPeopleAnswerAnAdministratorAndSendOthersToLogin()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            // The Backup page is expected to show the site's database name.
            Assert.Contains(site.Database, await site.GetString("/Administrator/Recovery/Backup", admin));
            string missing = await site.GetString("/Administrator/Addons/MissingPeopleList", admin);
            Assert.Contains("side-menu", missing);
            // The MissingPeopleList page must show the title of the article with the highest
            // OrderBy.
            Assert.Contains(Model<DrabeniaClassLibrary.Models.Addons.Articles.Article>.Get(site.Database).OrderByDescending(a => a.OrderBy).First().ArticleTitle, missing);

            // This user holds only the Banners Edit right, which does not open Backup or
            // MissingPeopleList; the second tuple item is ignored.
            var (visitor, _) = await site.LoginWithRight("visitor", "Banners", "Edit");
            foreach (var client in new[] { site.NewClient(), visitor })
            {
                await SendsToLogin(client, "/Administrator/Recovery/Backup");
                await SendsToLogin(client, "/Administrator/Addons/MissingPeopleList");
            }

            (visitor, _) = await site.LoginWithRight("backup", "Backup", "Edit");
            // The same variable is reused for a user holding the Backup Edit right, who does reach
            // the Backup page.
            Assert.Contains(site.Database, await site.GetString("/Administrator/Recovery/Backup", visitor));
        }

        [Fact]
        public async Task AnUnknownAdminUrlIsRedirectedToLogin()
        {
            var site = await seeded.Value;
            var client = site.NewClient();
            // The bare area URL answers with the login form itself rather than a redirect.
            Assert.Contains("Login-form", await site.GetString("/Administrator", client));
            await SendsToLogin(client, "/Administrator/Nothing/Here");
            // An unknown controller and a controller named without an action both send an
            // anonymous client back to login.
            await SendsToLogin(client, "/Administrator/Banners");
            var response = await client.GetAsync("/Administrator/FindSuri");
            // FindSuri is the one path here that redirects to its own Index instead of to login.
            Assert.Equal("/Administrator/FindSuri/Index", response.Headers.Location.ToString());
        }
    }
}
