/*
 * Drives the installer through the test host. A host with no site gets a fixed error text. The
 * first installation request creates the site's database, its English locale file and its file
 * list. A repeated request is redirected to the administrator area.
 */
using System.Net;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class InstallationTests
    {
        [Fact]
        public async Task AHostWithNoSiteIsRefused()
        {
            var site = new TestSite("nosite");
            Assert.Equal("Website configuration has a problem!", await site.GetString("/"));
        }

        [Fact]
        public async Task InstallationCreatesTheSiteOnceThenSendsToLogin()
        {
            var site = new TestSite("install");

            string answer = await site.GetString("/Administrator/Home/Installation");

            Assert.Contains("database " + site.Database + " was created!", answer);
            Assert.Contains("/Administrator/Home/CreateDataFromCode", answer);
            // The new database holds no pages yet; the answer links to CreateDataFromCode to fill
            // it.
            Assert.Equal(0, Model<Page>.GetCount(site.Database));
            Assert.True(File.Exists("/var/uploads/" + site.Database + "/Locale/en.xml"));
            Assert.True(File.Exists("/var/uploads/files/" + site.Database + ".txt"));

            var again = await site.Client.GetAsync("/Administrator/Home/Installation");
            Assert.Equal(HttpStatusCode.Redirect, again.StatusCode);
            Assert.Equal("/Administrator", again.Headers.Location.OriginalString);
        }
    }
}
