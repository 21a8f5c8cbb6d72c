/*
 * Checks the More area's endpoints: the paged "more" lists of articles and training programs, the
 * captcha-guarded contact, missing-person and subscription forms, member comments and sign-up
 * until logout, and domain registration. All tests share one seeded site, built lazily on first
 * use, and each asserts only on rows it adds itself. Forms with a wrong or absent captcha go
 * through the HTTP client. A correct captcha is sent straight to a ShowMoreController whose
 * session first received a code from CaptchaImage, because the test reads the code back from that
 * same session.
 */
using System.Net;
using System.Text.RegularExpressions;
using Drabenia.Areas.More.Controllers;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Session;
using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Xunit;

namespace Drabenia.Tests
{
    public class MoreAreaTests
    {
        /// <summary>
        /// Lazy makes the seeding run once for the whole class, on the first test that reads Value.
        /// Every later test awaits the same finished task and so works on the same site.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("more");

        /// <summary>
        /// Single throws if the seeded site has no page, or more than one page, with this name.
        /// </summary>
        static Page PageNamed(string db, string name) => Model<Page>.Get(db, p => p.PageName == name).Single();

        /// <summary>Places a component's widget of the page's template on the page, showing two items a page.</summary>
        static void Place(string db, Page page, string component)
        {
            var widget = TestSite.Widget(db, page, component);
            // Two items a page split five items into three answers of 2, 2 and 1, so the more
            // control has to be followed twice.
            widget.CountPerPage = 2;
            widget.Save(db);
            TestSite.Place(db, page, widget);
        }

        /// <summary>
        /// The permalink and cover file ("" for none) of each item of the list on a page: its first page, then each page
        /// that its "more" control asks for, as the page's script does, until the answer says Finished.
        /// </summary>
        static async Task<List<(string Link, string Cover)>> WholeList(TestSite site, string pageUrl)
        {
            string list = await site.GetString(pageUrl);
            // The more control's data-url is HTML-encoded in the markup, so entities such as &amp;
            // are decoded before page numbers are appended.
            string url = WebUtility.HtmlDecode(Regex.Match(list, "data-url=\"([^\"]+)\"").Groups[1].Value);
            // Page numbering starts at 2 because page 1 came with the page itself. The loop stops
            // once any answer gathered so far contains the Finished marker.
            for (int page = 2; !list.Contains(">Finished</div>"); page++)
                list += await site.GetString(url + "&CurrentPageNo=" + page);
            // Each item is an h3 link to a "-details" page, optionally preceded by its cover
            // image. Group 2 is the permalink after "details/", and group 1 is the image's file
            // name, which stays empty when no image precedes the link.
            return Regex.Matches(list, "(?:<img src=\"[^\"]*/([^\"/]+)\" alt=\"[^\"]*\" />\\s*)?<h3><a href=\"[^\"]*-details/([^\"]+)\"").Select(m => (m.Groups[2].Value, m.Groups[1].Value)).ToList();
        }

        /// <summary>The controller of a request to the site that carries the given session, as CaptchaImage fills it.</summary>
        static ShowMoreController Controller(TestSite site, ISession session)
        {
            // Only the host and the session are set. The host tells which site the request is for,
            // and the session carries the captcha code between the two controller calls.
            var context = new DefaultHttpContext { Session = session };
            context.Request.Host = new HostString(site.Host);
            return new ShowMoreController { ControllerContext = new ControllerContext { HttpContext = context } };
        }

        /// <summary>
        /// Keeps the session in an in-memory cache held by the test, so the same session object can
        /// be given to two controllers in turn. The callback returning true lets the session be
        /// written.
        /// </summary>
        static ISession NewSession() => new DistributedSession(new MemoryDistributedCache(Options.Create(new MemoryDistributedCacheOptions())), "test", TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(1), () => true, NullLoggerFactory.Instance, true);

        static FormCollection Form(IDictionary<string, string> fields) => new FormCollection(fields.ToDictionary(f => f.Key, f => new StringValues(f.Value)));

        /// <summary>Asks CaptchaImage for a code in a session, then sends the form with that code in the same session.</summary>
        static string SendWithCaptcha(TestSite site, Dictionary<string, string> form, Func<ShowMoreController, IFormCollection, IActionResult> action)
        {
            var session = NewSession();
            // CaptchaImage stores its code under CaptchaCode in the session. The form is then
            // posted to a second controller sharing that session, as a browser does after loading
            // the image, so the code matches.
            Assert.IsType<FileStreamResult>(Controller(site, session).CaptchaImage());
            form["captcha"] = session.GetString("CaptchaCode");
            return ((ContentResult)action(Controller(site, session), Form(form))).Content;
        }

        [Fact]
        public async Task MoreBringsEachArticleAndProgramOnceWithItsCoverInTheSortedOrder()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var article = Model<Article>.Get(db, a => a.Permalink == "article-1").Single();
            var program = Model<TrainingProgram>.Get(db, p => p.Permalink == "program-1").Single();
            var articles = new List<Article> { article };
            var programs = new List<TrainingProgram> { program };
            // Article 1 and program 1 come from seeding with no cover, so their expected cover is
            // empty.
            var articleItems = new List<(string Link, string Cover)> { (article.Permalink, "") };
            var programItems = new List<(string Link, string Cover)> { (program.Permalink, "") };
            for (int i = 2; i <= 5; i++)
            {
                var more = new Article { ArticleTitle = "Article " + i, Permalink = "article-" + i, UserProfile = article.UserProfile, IsActive = true };
                more.ArticleId = more.Save(db);
                articles.Add(more);
                var next = new TrainingProgram { ProgramTitle = "Program " + i, Permalink = "program-" + i, UserProfile = program.UserProfile, IsActive = true };
                next.ProgramId = next.Save(db);
                programs.Add(next);
                // Every other item has a cover.
                bool covered = i % 2 == 1;
                // Covers go to i = 3 and 5 and are named after the permalink, matching the file
                // name that WholeList extracts from the image path.
                articleItems.Add((more.Permalink, covered ? more.Permalink + ".jpg" : ""));
                programItems.Add((next.Permalink, covered ? next.Permalink + ".jpg" : ""));
                if (covered)
                {
                    new ArticleImage { Article = more, ImagesPath = more.Permalink + ".jpg", IsDefault = true, IsActive = true }.Save(db);
                    new TrainingProgramImage { TrainingProgram = next, ImagesPath = next.Permalink + ".jpg", IsDefault = true, IsActive = true }.Save(db);
                }
            }
            // The list is placed on both the English and the Arabic page, and each page gets its
            // own placement of the widget.
            foreach (string name in new[] { "news", "الأخبار" })
            {
                var page = PageNamed(db, name);
                articles.ForEach(a => new ArticlePage { Article = a, Page = page }.Save(db));
                Place(db, page, "Articles");
            }
            foreach (string name in new[] { "addons", "الإضافات" })
            {
                var page = PageNamed(db, name);
                programs.ForEach(p => new TrainingProgramPage { TrainingProgram = p, Page = page }.Save(db));
                Place(db, page, "Programs");
            }
            foreach (string url in new[] { "/en/news", "/ar/الأخبار" })
                Assert.Equal(articleItems.OrderBy(l => l), (await WholeList(site, url)).OrderBy(l => l));
            foreach (string url in new[] { "/en/addons", "/ar/الإضافات" })
                Assert.Equal(programItems.OrderBy(l => l), (await WholeList(site, url)).OrderBy(l => l));

            // The sort gives the first of the list the highest rank; the public list runs from the lowest.
            var admin = await site.LoginAsAdmin();
            // The values are indexes into articles and programs. The admin sort ranks articles[2]
            // highest, so the public list should run reversed as 1, 3, 0, 4, 2: article-2,
            // article-4, article-1, article-5, article-3.
            var order = new[] { 2, 4, 0, 3, 1 };
            // IdList is the ids joined with commas in the chosen order. If the ids were 1 to 5, it
            // would be "3,5,1,4,2".
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticleSort", TestSite.Form("IdList", string.Join(",", order.Select(i => articles[i].ArticleId))), admin));
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/TrainingPrograms/TrainingProgramSort", TestSite.Form("IdList", string.Join(",", order.Select(i => programs[i].ProgramId))), admin));
            foreach (string url in new[] { "/en/news", "/ar/الأخبار" })
                Assert.Equal(order.Reverse().Select(i => articleItems[i]), await WholeList(site, url));
            foreach (string url in new[] { "/en/addons", "/ar/الإضافات" })
                Assert.Equal(order.Reverse().Select(i => programItems[i]), await WholeList(site, url));
        }

        [Fact]
        public async Task ContactAndMissingPersonFormsNeedTheCaptchaCode()
        {
            var site = await seeded.Value;
            // Fetched over HTTP only to check the image itself: its PNG content type and the first
            // four bytes of the PNG signature.
            var image = await site.Client.GetAsync("/More/ShowMore/CaptchaImage");
            Assert.Equal("image/png", image.Content.Headers.ContentType.MediaType);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, (await image.Content.ReadAsByteArrayAsync()).Take(4));

            // The same checks run for both forms. Each pair holds the action name used for HTTP
            // posts and a delegate used for the post with a correct captcha.
            foreach (var (action, send) in new (string, Func<ShowMoreController, IFormCollection, IActionResult>)[] { ("ContactUs", (c, f) => c.ContactUs(f)), ("MissingPeople", (c, f) => c.MissingPeople(f)) })
            {
                var form = new Dictionary<string, string> { ["Language"] = "en", ["FullName"] = "Sender " + action, ["Email"] = "sender@example.org", ["Phone"] = "555", ["Subject"] = "Hello", ["Message"] = "A message", ["captcha"] = "wrong" };
                string refused = await site.Post("/More/ShowMore/" + action, form);
                Assert.Contains("Captcha Code is not correct.", refused);
                Assert.Contains("hidden>Error<", refused);
                // A form sent without ever loading the captcha image has no code in its session to match.
                Assert.Contains("Captcha Code is not correct.", await site.Post("/More/ShowMore/" + action, new Dictionary<string, string>(form) { ["captcha"] = "" }, site.NewClient()));
                // Neither refused post stored a row. Both actions store into Contactus, and the
                // sender's name includes the action so each form finds only its own row.
                Assert.Empty(Model<Contactus>.Get(site.Database, c => c.FullName == "Sender " + action));
                string empty = await site.Post("/More/ShowMore/" + action, new Dictionary<string, string> { ["Language"] = "en", ["Email"] = "not an email" });
                // Every failing field is reported together, in this order and each ended by <br
                // />. Validation therefore does not stop at the first error.
                Assert.Contains("Full Name is Empty<br />Please write valid email<br />Message is Empty<br />Captcha Code is not correct.", empty);

                Assert.Contains("hidden>Success<", SendWithCaptcha(site, form, send));
                var saved = Model<Contactus>.Get(site.Database, c => c.FullName == "Sender " + action).Single();
                Assert.Equal(("sender@example.org", "555", "Hello", "A message"), (saved.Email, saved.Phone, saved.Subject, saved.Message));
            }
        }

        [Fact]
        public async Task SubscriptionIsSavedForTheChosenDateAndPlace()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var program = Model<TrainingProgram>.Get(db, p => p.Permalink == "program-1").Single();
            // A date and place in Ankara, this November, gives the form a real id to subscribe to.
            int dateLocationId = new TrainingProgramDateLocation { TrainingProgram = program, City = Model<City>.Get(db, c => c.CityName == "Ankara").Single(), DateStart = new DateTime(DateTime.Now.Year, 11, 1), DateEnd = new DateTime(DateTime.Now.Year, 11, 2) }.Save(db);
            // The captcha starts wrong on purpose. SendWithCaptcha later overwrites it in this
            // same dictionary with the session's code.
            var form = new Dictionary<string, string> { ["FullName"] = "Subscriber", ["Email"] = "subscriber@example.org", ["Company"] = "Acme", ["Mobile"] = "555", ["JobTitle"] = "Engineer", ["Country"] = "Turkey", ["PageLanguage"] = "en", ["ProgramDateLocationId"] = dateLocationId.ToString(), ["captcha"] = "wrong" };

            Assert.Contains("Captcha Code is not correct.", await site.Post("/More/ShowMore/SubscriptionSave", form));
            Assert.Contains("Captcha Code is not correct.", await site.Post("/More/ShowMore/SubscriptionSave", new Dictionary<string, string>(form) { ["captcha"] = "" }, site.NewClient()));
            Assert.Contains("Mobile is Empty", await site.Post("/More/ShowMore/SubscriptionSave", new Dictionary<string, string> { ["FullName"] = "Subscriber", ["Email"] = "subscriber@example.org", ["ProgramDateLocationId"] = dateLocationId.ToString() }));
            // No subscription exists yet after the refused posts, so the later Single finds
            // exactly the one sent here. This holds only while no other test in the class saves a
            // subscription.
            Assert.Empty(Model<TrainingProgramSubscription>.Get(db));
            // A date that is not a number is refused with its message alone.
            string refused = await site.Post("/More/ShowMore/SubscriptionSave", new Dictionary<string, string>(form) { ["ProgramDateLocationId"] = "abc" });
            Assert.Contains("<p class='card-text'>The input string 'abc' was not in a correct format.</p>", refused);

            Assert.Contains("hidden>Success<", SendWithCaptcha(site, form, (c, f) => c.SubscriptionSave(f)));
            var saved = Model<TrainingProgramSubscription>.Get(db).Single();
            // The form's Mobile is stored as Phone, and Company is stored as CompanyName.
            Assert.Equal((dateLocationId, "Subscriber", "Acme", "555", "Engineer", "Turkey"), (saved.DateLocation.DateLocationId, saved.FullName, saved.CompanyName, saved.Phone, saved.JobTitle, saved.Country));
        }

        [Fact]
        public async Task MemberCommentsAndSignsUpUntilLogout()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var article = Model<Article>.Get(db, a => a.Permalink == "article-1").Single();
            // LoginAsAdmin signs in as the user with this email, so the comments below are
            // credited to this profile.
            var admin = Model<UserProfile>.Get(db, u => u.Email == Messages.CommonMessages.UserEmail1).Single();
            var member = await site.LoginAsAdmin();
            var comment = new Dictionary<string, string> { ["ArticleLink"] = "article-1", ["comment"] = "A member's comment" };

            // A client that never logged in gets an empty answer, and nothing is saved.
            Assert.Equal("", await site.Post("/More/ShowMore/CommentSave", comment, site.NewClient()));
            Assert.Empty(Model<ArticleComment>.Get(db, c => c.CommentText == "A member's comment"));
            Assert.Contains("Comment is Empty", await site.Post("/More/ShowMore/CommentSave", new Dictionary<string, string> { ["ArticleLink"] = "article-1" }, member));

            Assert.Contains("hidden>Success<", await site.Post("/More/ShowMore/CommentSave", comment, member));
            var saved = Model<ArticleComment>.Get(db, c => c.CommentText == "A member's comment").Single();
            Assert.Equal((article.ArticleId, admin.UserId), (saved.Article.ArticleId, saved.UserProfile.UserId));
            // SignUp also saves its text as a comment on the linked article.
            Assert.Contains("hidden>Success<", await site.Post("/More/ShowMore/SignUp", new Dictionary<string, string> { ["ArticleLink"] = "article-1", ["comment"] = "Signed up" }, member));
            Assert.Single(Model<ArticleComment>.Get(db, c => c.CommentText == "Signed up"));

            Assert.Contains("hidden>Success<", await site.Post("/More/ShowMore/Logout", new Dictionary<string, string>(), member));
            // Last takes the last session row of that user, which the logout must have stamped
            // with a date.
            Assert.NotNull(Model<Session>.Get(db, s => s.UserProfile.UserId == admin.UserId).Last().LogoutDate);
            // After logout, the same client's cookie no longer counts as signed in, so the comment
            // is refused with an empty answer.
            Assert.Equal("", await site.Post("/More/ShowMore/CommentSave", comment, member));
            Assert.Equal(HttpStatusCode.OK, (await member.GetAsync("/Administrator/Home/Login")).StatusCode);
        }

        [Fact]
        public async Task DomainIsCheckedThenItsServerBlockIsWritten()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            Assert.Equal("Domain can not be empty!", await site.Post("/More/ShowMore/RegisterDomain", new Dictionary<string, string> { ["Domain"] = "" }, admin));
            Assert.Equal("Domain is not valid!", await site.Post("/More/ShowMore/RegisterDomain", new Dictionary<string, string> { ["Domain"] = "bad_domain!" }, admin));

            // A random eight-character label keeps the conf file name unique to this run.
            string domain = "shop-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".example";
            string file = "/var/uploads/domain/sites/" + domain + ".conf";
            // Only the signed-in super administrator registers a domain.
            Assert.Equal(Messages.SystemMessages.FailLoginError, await site.Post("/More/ShowMore/RegisterDomain", new Dictionary<string, string> { ["Domain"] = domain }));
            Assert.False(File.Exists(file));
            string answer = await site.Post("/More/ShowMore/RegisterDomain", new Dictionary<string, string> { ["Domain"] = "www." + domain.ToUpperInvariant() }, admin);
            // The file is deleted even when an assertion fails, so no stray server block stays in
            // the shared uploads folder.
            try
            {
                Assert.StartsWith("Created " + file, answer);
                Assert.Contains("server_name " + domain + " www." + domain + ";", File.ReadAllText(file));
                Assert.Contains("proxy_pass http://127.0.0.1:5000;", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
