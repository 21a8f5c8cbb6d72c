/*
 * Seeds fresh test sites and checks what seeding writes to the database and to the JSON dump
 * folder, then checks dumping and reloading that data. One test drops temporary view files into an
 * add-on folder before seeding to see where numbered sub-views attach. The other seeds one site,
 * dumps it, and loads the dump into a second, installed-only site. Both tests read rows back
 * through Model<T> using the site's database name.
 */
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    /// <summary>The seed tests add views below the add-on folders, which every seeding reads, so they run apart.</summary>
    [CollectionDefinition("Seed", DisableParallelization = true)]
    public class SeedCollection
    {
    }

    [Collection("Seed")]
    public class SeedTests
    {
        [Fact]
        public async Task NumberedSubViewsGoUnderTheirOwnAddonsViewAndOnesWithoutAParentAreSkipped()
        {
            // The views go into the content root that every site shares, so deleting them sits in
            // finally and runs even when seeding throws.
            string folder = Path.Combine(WebApp.ContentRoot, "Views", "Shared", "Addons", "inct", "Articles");
            // Only the first name shares its stem with the Articles add-on view; the second has no
            // such parent, so seeding must skip it.
            string[] views = { Path.Combine(folder, "_articles02.cshtml"), Path.Combine(folder, "_nothing02.cshtml") };
            var site = new TestSite("subviews");
            try
            {
                foreach (string view in views)
                    File.WriteAllText(view, "@* Two Columns *@\n");
                await site.Seed();
            }
            finally
            {
                foreach (string view in views)
                    File.Delete(view);
            }
            string db = site.Database;
            var inct = Model<Template>.Get(db, t => t.TemplateName == "inct").Single();
            // The add-on is narrowed to the inct template, so a sub-view attached to another
            // template's Articles add-on fails the assertion below.
            var addon = Model<DrabeniaClassLibrary.Models.Addons.Addon>.Get(db, a => a.AddonName == "Articles" && a.Template.TemplateId == inct.TemplateId).Single();
            var subView = Model<DrabeniaClassLibrary.Models.Addons.AddonSubFile>.Get(db, f => f.WidgetFile == "_articles02.cshtml").Single();
            Assert.Equal(addon.AddonId, Model<DrabeniaClassLibrary.Models.Addons.AddonFile>.GetbyId(db, subView.Widget.WidgetId).Addon.AddonId);
            // GetCount is used here because Single would throw on the expected empty result.
            Assert.Equal(0, Model<DrabeniaClassLibrary.Models.Addons.AddonSubFile>.GetCount(db, f => f.WidgetFile == "_nothing02.cshtml"));
        }

        [Fact]
        public async Task SeedFromCodeThenDumpThenLoadIntoAnotherSite()
        {
            var site = new TestSite("seed");
            await site.Seed();
            string db = site.Database;

            // Single also proves that seeding creates exactly one user profile.
            var admin = Model<UserProfile>.Get(db).Single();
            Assert.True(admin.IsSuperAdmin);
            // The stored password is in encrypted form, so the expected value is encrypted with
            // the same helper before comparing.
            Assert.Equal(Drabenia.Areas.Administrator.Models.Collection.EncryptPassword(Drabenia.Messages.CommonMessages.UserPassword1), admin.Password);
            foreach (var section in Model<Section>.Get(db))
                Assert.Equal(section.SectionName, Model<Page>.GetbyId(db, section.DefaultPage.Id).PageSection);
            Assert.Equal(new[] { "ar", "en", "es", "tr" }, Model<Section>.Get(db).Select(s => s.SectionName).OrderBy(n => n));
            foreach (string name in new[] { "Default", "inct" })
            {
                var template = Model<Template>.Get(db, t => t.TemplateName == name).Single();
                // The Default template is expected to get 4 settings and inct 2.
                Assert.Equal(name == "Default" ? 4 : 2, Model<TemplateSetting>.GetCount(db, s => s.Template.TemplateId == template.TemplateId));
            }
            Assert.True(Model<Page>.GetCount(db) > 40);
            Assert.True(Model<AdminPage>.GetCount(db, a => a.PageName == "Sections") == 1);
            var article = Model<Article>.Get(db, a => a.Permalink == "article-1").Single();
            Assert.True(Model<ArticlePart>.GetCount(db, p => p.Article.ArticleId == article.ArticleId) > 0);
            var program = Model<TrainingProgram>.Get(db, p => p.Permalink == "program-1").Single();
            Assert.True(Model<TrainingProgramPart>.GetCount(db, p => p.TrainingProgram.ProgramId == program.ProgramId) > 0);
            string folder = "/var/uploads/" + db + "/JSONData";
            // Seeding also writes exactly 38 JSON files under /var/uploads/<database>/JSONData.
            Assert.Equal(38, Directory.GetFiles(folder, "*.json").Length);

            new Template { TemplateName = "Added later" }.Save(db);
            // An anonymous request must leave the dump untouched; only the admin request below
            // rewrites Template.json with the later template.
            await site.Client.GetAsync("/Administrator/Home/CreateDataFromDatabase");
            Assert.DoesNotContain("Added later", File.ReadAllText(folder + "/Template.json"));
            await (await site.LoginAsAdmin()).GetAsync("/Administrator/Home/CreateDataFromDatabase");
            Assert.Contains("Added later", File.ReadAllText(folder + "/Template.json"));

            var other = new TestSite("seedjson");
            // The second site is installed but not seeded, so its data can only come from the
            // copied dump.
            await other.Install();
            foreach (string file in Directory.GetFiles(folder))
                File.Copy(file, Path.Combine("/var/uploads/" + other.Database + "/JSONData", Path.GetFileName(file)));
            await other.Client.GetAsync("/Administrator/Home/CreateData");
            Model<Template>.Get(other.Database).First().Delete(other.Database);
            await other.Client.GetAsync("/Administrator/Home/CreateData");
            // The count must stay one below the source's, so the repeated anonymous request must
            // not restore the deleted template.
            Assert.Equal(Model<Template>.GetCount(db) - 1, Model<Template>.GetCount(other.Database));
            await (await other.LoginAsAdmin()).GetAsync("/Administrator/Home/CreateData");

            Assert.Equal(Model<Page>.GetCount(db), Model<Page>.GetCount(other.Database));
            Assert.Equal(Model<Template>.GetCount(db), Model<Template>.GetCount(other.Database));
            // The load must leave exactly one user profile rather than adding a second admin.
            Assert.Equal(1, Model<UserProfile>.GetCount(other.Database));
            var copied = Model<Section>.Get(other.Database, s => s.SectionName == "es").Single();
            // This checks that a section's default-page link still points at a page of that
            // section after the copy.
            Assert.Equal("es", Model<Page>.GetbyId(other.Database, copied.DefaultPage.Id).PageSection);
        }
    }
}
