/*
 * Renders the public pages of one seeded site through the test host and checks their HTML. Covered
 * are templates, menu, footer and body layouts, the article and program lists and details, author
 * pages, site widgets with their forms, and a widget placed through the administrator. Each test
 * places the widgets it needs on seeded pages, found by name, before requesting them. A page
 * therefore shows what this test adds plus anything earlier tests of the class placed there.
 * Content is checked by literal markup fragments, so changes to a view's markup show up here.
 */
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Addons.MediaPress;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class PublicSiteTests
    {
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("public");

        /// <summary>
        /// Single throws if no seeded page, or more than one, has this name.
        /// </summary>
        static Page PageNamed(string db, string name) => Model<Page>.Get(db, p => p.PageName == name).Single();

        /// <summary>Places a widget on a page as HomeController reads it.</summary>
        static void Place(string db, string pageName, string component)
        {
            // Uses the template's widget for the component with its stored settings, so the count
            // per page is left as seeded.
            var page = PageNamed(db, pageName);
            TestSite.Place(db, page, TestSite.Widget(db, page, component));
        }

        [Fact]
        public async Task PagesAreDrawnInTheirTemplateWithMenuFooterAndBodyLayout()
        {
            var site = await seeded.Value;
            string db = site.Database;

            // The root URL gives the English home page, left to right, with the menu link to News.
            string home = await site.GetString("/");
            Assert.Contains("<html lang=\"en\" dir=\"ltr\">", home);
            Assert.Contains("<title>Home</title>", home);
            Assert.Contains("<a href=\"/en/news\">News</a>", home);
            Assert.Contains("<footer>", home);
            Assert.Contains("<title>News</title>", await site.GetString("/en/news"));

            // An unknown page and a known page with an extra path segment both give the not-found
            // text, still wrapped in the site's menu and footer.
            foreach (string url in new[] { "/en/no-such-page", "/en/news/extra" })
            {
                string notFound = await site.GetString(url);
                Assert.Contains("This Page is not found", notFound);
                Assert.Contains("<a href=\"/en/news\">News</a>", notFound);
                Assert.Contains("<footer>", notFound);
            }
            Assert.Contains("Request ID", await site.GetString("/Home/Error"));

            // The Arabic home page gets a PageTitle widget so that it has a title heading to find.
            Place(db, "الصفحة-الرئيسية", "PageTitle");
            string arabic = await site.GetString("/ar");
            Assert.Contains("<html lang=\"ar\" dir=\"rtl\">", arabic);
            Assert.Contains("<h1 class=\"page-title\">", arabic);

            // Each body layout is saved on the page in turn, and the page title must still be
            // drawn inside it. Spanish tries layouts 7 and 10, Arabic tries 7 and 9.
            foreach (var (pageName, url, layouts) in new[] { ("noticias", "/es/noticias", new[] { 7, 10 }), ("الأخبار", "/ar/الأخبار", new[] { 7, 9 }) })
            {
                Place(db, pageName, "PageTitle");
                foreach (int layout in layouts)
                {
                    // The page is reloaded each round, so every save writes the row as it
                    // currently stands.
                    var page = PageNamed(db, pageName);
                    page.BodyLayout = layout;
                    page.Save(db);
                    Assert.Contains("<h1 class=\"page-title\">", await site.GetString(url));
                }
            }
        }

        [Fact]
        public async Task ArticlesListDetailsAndAuthor()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var news = PageNamed(db, "news");
            var article = Model<Article>.Get(db, a => a.Permalink == "article-1").Single();
            // An OrderBy one above article 1 gives the two articles a known relative order.
            var second = new Article { ArticleTitle = "Article 2", Permalink = "article-2", UserProfile = article.UserProfile, IsActive = true, OrderBy = article.OrderBy + 1 };
            second.ArticleId = second.Save(db);
            new ArticlePage { Article = article, Page = news }.Save(db);
            new ArticlePage { Article = second, Page = news }.Save(db);
            Place(db, "news", "Articles");
            Place(db, "article-details", "ArticleDetails");
            Place(db, "article-details", "Gallery");
            Place(db, "user-details", "AuthorDetails");

            string list = await site.GetString("/en/news");
            Assert.Contains("<a href=\"/en/article-details/article-1\">Article 1</a>", list);
            Assert.Contains("<a href=\"/en/user-details/admin\">By Site Administrator</a>", list);
            // With the template's count per page both articles fit, so no "more" control is drawn.
            Assert.DoesNotContain("showMore(this)", list);

            var widget = TestSite.Widget(db, news, "Articles");
            // One item a page leaves Article 2 for the more control. Its data-url carries the page
            // id, a count of 1 and a total of 2.
            widget.CountPerPage = 1;
            widget.Save(db);
            list = await site.GetString("/en/news");
            Assert.DoesNotContain("Article 2", list);
            Assert.Contains("data-url=\"/More/ShowMore/Articles?PageId=" + news.Id + "&ArticleType=0&ArticleCount=1&ArticleTotalCount=2&SectionUrl=/en\"", list);

            string details = await site.GetString("/en/article-details/article-1");
            Assert.Contains("<h1>Article 1</h1>", details);
            Assert.Contains("<h3>DHS Issues Emergency Directive To Prevent Hacking Attack</h3>", details);
            Assert.Contains("<blockquote>Lorem, ipsum", details);
            // Image paths are prefixed with the site's database name.
            Assert.Contains("/" + db + "/articleimages/021.jpg", details);
            Assert.Contains("<li>6 Lorem Ipsum", details);
            Assert.Contains("Please register or sign in to leave a comment", details);
            // Only a signed-in visitor gets the comment form, which carries the article's
            // permalink in a hidden field.
            Assert.Contains("<input type=\"hidden\" name=\"ArticleLink\" value=\"article-1\" />", await site.GetString("/en/article-details/article-1", await site.LoginAsAdmin()));
            Assert.Contains("<div class=\"gallery\">\n    <h3>Article 1</h3>", details);
            Assert.Contains("Article Not Found", await site.GetString("/en/article-details/nothing"));

            string author = await site.GetString("/en/user-details/admin");
            Assert.Contains("<h1>Site Administrator</h1>", author);
            // The author page lists the author's articles, including Article 2, which was only
            // placed on the news page.
            Assert.Contains("<a href=\"/en/article-details/article-2\">Article 2</a>", author);
            Assert.Contains("Author Not Found!", await site.GetString("/en/user-details/nobody"));
        }

        [Fact]
        public async Task ProgramsListLatestAndDetails()
        {
            var site = await seeded.Value;
            string db = site.Database;
            var program = Model<TrainingProgram>.Get(db, p => p.Permalink == "program-1").Single();
            new TrainingProgramPage { TrainingProgram = program, Page = PageNamed(db, "addons") }.Save(db);
            new TrainingProgramImage { TrainingProgram = program, ImagesPath = "cover.jpg", IsDefault = true, IsActive = true }.Save(db);
            var city = Model<City>.Get(db, c => c.CityName == "Istanbul").Single();
            // A December date in Istanbul must show in the list and as a dated option of the
            // subscription form.
            int dateLocationId = new TrainingProgramDateLocation { TrainingProgram = program, City = city, DateStart = new DateTime(DateTime.Now.Year, 12, 1), DateEnd = new DateTime(DateTime.Now.Year, 12, 3) }.Save(db);
            Place(db, "addons", "Programs");
            Place(db, "features", "LatestPrograms");
            Place(db, "program-details", "ProgramDetails");

            string list = await site.GetString("/en/addons");
            Assert.Contains("<a href=\"/en/program-details/program-1\">Program 1</a>", list);
            Assert.Contains("Istanbul", list);
            string latest = await site.GetString("/en/features");
            Assert.Contains("<a href=\"/en/program-details/program-1\">Program 1</a>", latest);
            // The latest-programs widget shows the default image under the site's programimages
            // folder.
            Assert.Contains("/" + db + "/programimages/cover.jpg", latest);

            string details = await site.GetString("/en/program-details/program-1");
            Assert.Contains("<h1>Program 1</h1>", details);
            Assert.Contains("<blockquote>Lorem, ipsum", details);
            Assert.Contains("<form method=\"post\" action=\"/More/ShowMore/SubscriptionSave\">", details);
            Assert.Contains("<option value=\"" + dateLocationId + "\">01 December", details);
            Assert.Contains("<div class=\"not-found\">Training Program Not Found</div>", await site.GetString("/en/program-details/nothing"));
        }

        [Fact]
        public async Task SiteWidgetsShowTheirDataAndForms()
        {
            var site = await seeded.Value;
            string db = site.Database;
            Place(db, "about", "About");
            Place(db, "about", "MissingPeople");
            Place(db, "contact-us", "PageTitle");
            Place(db, "contact-us", "Contact");
            new Banner { BannerTitle = "Spring", BannerPath = "spring.jpg", Page = PageNamed(db, "gallery") }.Save(db);
            Place(db, "gallery", "Banner");
            var article = Model<Article>.Get(db, a => a.Permalink == "article-1").Single();
            new ArticlePage { Article = article, Page = PageNamed(db, "video") }.Save(db);
            // This article is linked only to the home page, so the video widget must leave it out.
            var homeOnly = new Article { ArticleTitle = "Home Only", Permalink = "home-only", UserProfile = article.UserProfile };
            homeOnly.ArticleId = homeOnly.Save(db);
            new ArticlePage { Article = homeOnly, Page = PageNamed(db, "home") }.Save(db);
            Place(db, "video", "Video");
            Place(db, "login", "Login");
            Place(db, "login", "Registration");
            Place(db, "sign-up", "SignUp");

            string about = await site.GetString("/en/about");
            Assert.Contains("<h2>About Title</h2>", about);
            Assert.Contains("<form method=\"post\" action=\"/More/ShowMore/MissingPeople\">", about);
            string contact = await site.GetString("/en/contact-us");
            Assert.Contains("<h1 class=\"page-title\">Contact us</h1>", contact);
            Assert.Contains("contact@company.example", contact);
            Assert.Contains("<form method=\"post\" action=\"/More/ShowMore/ContactUs\">", contact);
            Assert.Contains("<img src=\"/More/ShowMore/CaptchaImage\"", contact);
            Assert.Contains("<img src=\"/" + db + "/banner/spring.jpg\" alt=\"Spring\" />", await site.GetString("/en/gallery"));
            string video = await site.GetString("/en/video");
            Assert.Contains("<a href=\"/article-details/article-1\">Article 1</a>", video);
            Assert.DoesNotContain("Home Only", video);

            string login = await site.GetString("/en/login");
            Assert.Contains("<form method=\"post\" action=\"/Administrator/Home/LoginCheck\">", login);
            Assert.Contains("<input type=\"checkbox\" name=\"RememberMe\" value=\"true\" />", login);
            Assert.Contains("<form method=\"post\" action=\"/More/ShowMore/RegisterDomain\">", login);
            Assert.Contains("<li>Articles</li>", login);
            // Signed out, the sign-up page draws no sign-up form.
            Assert.DoesNotContain("action=\"/More/ShowMore/SignUp\"", await site.GetString("/en/sign-up"));

            var member = await site.LoginAsAdmin();
            // Once signed in, the login widget offers a logout form instead.
            Assert.Contains("<form method=\"post\" action=\"/More/ShowMore/Logout\">", await site.GetString("/en/login", member));
            string signUp = await site.GetString("/en/sign-up", member);
            Assert.Contains("<form method=\"post\" action=\"/More/ShowMore/SignUp\">", signUp);
            Assert.Contains("name=\"ArticleLink\"", signUp);
        }

        [Fact]
        public async Task AWidgetPlacedThroughTheAdminIsDrawn()
        {
            var site = await seeded.Value;
            var page = PageNamed(site.Database, "características");
            var admin = await site.LoginAsAdmin();

            // ContentWidgetID lists widget ids separated by ';', with 0 in the empty slots around
            // the About widget. The other regions are sent empty.
            string answer = await site.Post("/Administrator/Manage/PageComponentSave", new Dictionary<string, string>
            {
                ["PageId"] = page.Id.ToString(), ["HeaderWidgetID"] = "", ["LeftWidgetID"] = "", ["RightWidgetID"] = "", ["FooterWidgetID"] = "",
                ["ContentWidgetID"] = "0;" + TestSite.Widget(site.Database, page, "About").WidgetId + ";0"
            }, admin);

            Assert.Contains("Success", answer);
            // The Spanish page shows the About widget's content, so the placement saved through
            // the admin is read by the public page.
            Assert.Contains("<h2>About Title</h2>", await site.GetString("/es/características"));
        }
    }
}
