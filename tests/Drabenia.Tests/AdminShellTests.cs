/*
 * Drives the admin shell end to end over HTTP against a seeded test site: login and logout, the
 * remembered-login cookie, the order of the side menu, profile edits and password changes. Most
 * tests share one lazily seeded site, so they see the same database, and a change one test makes
 * (menu order, profile name) is visible to the others. The password test builds its own site,
 * which keeps the changed password away from the shared site where the login test still posts
 * UserPassword1. Answers are judged by the hidden Success or Error marker the actions return.
 */
using System.Net;
using System.Text.RegularExpressions;
using Drabenia.Messages;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminShellTests
    {
        /// <summary>
        /// Seeded once on first access to Value; every test in the class that awaits it gets the
        /// same site and database.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("adminshell");

        /// <summary>
        /// Builds the LoginCheck form for the first seeded user; only the password varies between
        /// calls, and Location is always sent as "1".
        /// </summary>
        static Dictionary<string, string> Login(string password)
        {
            return new Dictionary<string, string> { ["Email"] = CommonMessages.UserEmail1, ["Password"] = password, ["Location"] = "1" };
        }

        /// <summary>
        /// Asserts that the GET is answered with a redirect and that following its Location with
        /// the same client reaches the login form; a response without a Location header makes the
        /// ToString call throw.
        /// </summary>
        static async Task SendsToLogin(TestSite site, HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.Contains("Login-form", await site.GetString(response.Headers.Location.ToString(), client));
        }

        [Fact]
        public async Task LoginOpensTheDashboardWithTheMenuAndLogoutEndsIt()
        {
            var site = await seeded.Value;
            var client = site.NewClient();
            Assert.Contains("Login-form", await site.GetString("/Administrator/Home/Login", client));
            // A wrong password yields the Error marker and sets up no session, so the dashboard
            // still redirects.
            Assert.Contains("hidden>Error<", await site.Post("/Administrator/Home/LoginCheck", Login("wrong"), client));
            await SendsToLogin(site, client, "/Administrator/Home/Default");

            // After a successful check, this client holds the session for the following requests.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Home/LoginCheck", Login(CommonMessages.UserPassword1), client));
            string dashboard = await site.GetString("/Administrator/Home/Default", client);
            // Each of these four admin links must appear in the dashboard as an exact href.
            foreach (string link in new[] { "/Administrator/Home/Default", "/Administrator/Authorization/Groups", "/Administrator/Manage/Sections", "/Administrator/Manage/TemplateSettings" })
                Assert.Contains("href=\"" + link + "\"", dashboard);

            // Logout itself redirects to login, and the dashboard redirects again afterwards, so
            // the session has ended.
            await SendsToLogin(site, client, "/Administrator/Home/Logout");
            await SendsToLogin(site, client, "/Administrator/Home/Default");

            var remembered = Login(CommonMessages.UserPassword1);
            remembered["RememberMe"] = "true";
            var login = await client.PostAsync("/Administrator/Home/LoginCheck", new FormUrlEncodedContent(remembered));
            // Keeps only the name=value part of the last ckCurrentCookies Set-Cookie header by
            // cutting at the first semicolon; Last throws if the login sends no such header.
            string cookie = login.Headers.GetValues("Set-Cookie").Last(c => c.StartsWith("ckCurrentCookies=")).Split(';')[0];
            await SendsToLogin(site, client, "/Administrator/Home/Logout");
            // A fresh client carrying only the captured cookie must still be redirected from the
            // dashboard after logout, so the remembered cookie no longer logs in.
            var replay = site.NewClient();
            replay.DefaultRequestHeaders.Add("Cookie", cookie);
            Assert.Equal(HttpStatusCode.Redirect, (await replay.GetAsync("/Administrator/Home/Default")).StatusCode);
        }

        [Fact]
        public async Task AdminPageSortStoresTheNewOrder()
        {
            var site = await seeded.Value;
            var client = await site.LoginAsAdmin();
            // Top-level admin pages (PageFatherId 0) are read in their stored order and reversed,
            // so the posted list asks for a real change; with fewer than two pages the reversal
            // would equal the current order.
            var ids = Model<AdminPage>.Get(site.Database, a => a.PageFatherId == 0).OrderBy(a => a.OrderBy).Select(a => a.AdminPageId.ToString()).Reverse().ToList();
            Assert.True(ids.Count > 1);

            string answer = await site.Post("/Administrator/Home/AdminPageSort", new Dictionary<string, string> { ["IdList"] = string.Join(",", ids) }, client);
            Assert.Contains("hidden>Success<", answer);
            string dashboard = await site.GetString("/Administrator/Home/Default", client);
            // The menu items, read in document order from their id attribute, must match the
            // posted order exactly.
            Assert.Equal(ids, Regex.Matches(dashboard, "side-menu-item me-5\" id=\"(\\d+)\"").Select(m => m.Groups[1].Value));

            // A login granted Edit on Articles is refused the sort, while one granted Edit on
            // Default succeeds with the same list.
            var (sorterClient, _) = await site.LoginWithRight("sorter", "Articles", "Edit");
            Assert.DoesNotContain("Success", await site.Post("/Administrator/Home/AdminPageSort", new Dictionary<string, string> { ["IdList"] = string.Join(",", ids) }, sorterClient));
            (sorterClient, _) = await site.LoginWithRight("menu", "Default", "Edit");
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Home/AdminPageSort", new Dictionary<string, string> { ["IdList"] = string.Join(",", ids) }, sorterClient));
        }

        [Fact]
        public async Task UserProfileSaveChangesTheName()
        {
            var site = await seeded.Value;
            var client = await site.LoginAsAdmin();
            Assert.Contains("UserProfile-form", await site.GetString("/Administrator/Profile/UserProfile", client));

            string answer = await site.Post("/Administrator/Profile/UserProfileSave", new Dictionary<string, string> { ["FirstName"] = "Ada", ["LastName"] = "Lovelace", ["Gender"] = "Female" }, client);
            Assert.Contains("hidden>Success<", answer);
            // Single also asserts that exactly one profile has the first user's email.
            var admin = Model<UserProfile>.Get(site.Database, u => u.Email == CommonMessages.UserEmail1).Single();
            Assert.Equal(("Ada", "Lovelace", "Female"), (admin.FirstName, admin.LastName, admin.Gender));
        }

        [Fact]
        public async Task ChangePasswordSaveStoresOnlyAStrongConfirmedPassword()
        {
            var site = new TestSite("password");
            await site.Seed();
            var client = await site.LoginAsAdmin();
            Assert.Contains("ChangePassword-form", await site.GetString("/Administrator/Profile/ChangePassword", client));

            // Each call sends the unchanged current password with a new/confirm pair. The success
            // call still uses UserPassword1 as the current password, so the two refused attempts
            // must leave the stored password untouched.
            Func<string, string, Task<string>> change = (password, confirm) => site.Post("/Administrator/Profile/ChangePasswordSave",
                new Dictionary<string, string> { ["CurrentPassword"] = CommonMessages.UserPassword1, ["NewPassword"] = password, ["ConfirmPassword"] = confirm }, client);
            Assert.Contains("Password is not strong enough", await change("weakpassword", "weakpassword"));
            Assert.Contains("New Password and Confirm Password are not the same", await change("Str0ng!Pass", "Str0ng!Pas"));
            Assert.Contains("hidden>Success<", await change("Str0ng!Pass", "Str0ng!Pass"));

            // Fresh clients carry no session, so these two checks test only the stored password:
            // the new one logs in and the old one fails.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Home/LoginCheck", Login("Str0ng!Pass"), site.NewClient()));
            Assert.Contains("hidden>Error<", await site.Post("/Administrator/Home/LoginCheck", Login(CommonMessages.UserPassword1), site.NewClient()));
        }
    }
}
