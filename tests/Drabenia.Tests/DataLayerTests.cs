/*
 * Tests the ORM's save, load, query, join, paging and delete calls against PostgreSQL. The
 * database is named once per test process, and the static constructor migrates it before any test
 * runs. Each test saves its own rows under fixed or unique names and reads them back through
 * Model<T>. The tests share the database but never assert on each other's rows.
 */
using System.Linq.Expressions;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    /// <summary>
    /// The data layer against the real PostgreSQL server, on a database of its own.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// The process id in the name keeps separate test runs on separate databases. Within one
        /// process the name is fixed, so every test in this class writes to the same database.
        /// </summary>
        static readonly string db = "drabenia_test_datalayer_" + Environment.ProcessId;

        /// <summary>
        /// Runs once per process before the first test touches the class, so every test finds the
        /// migrated schema already in place.
        /// </summary>
        static DataLayerTests()
        {
            DrabeniaClassLibrary.Manage.MakeMigration(db);
        }

        [Fact]
        public void SaveInsertsUpdatesAndDeleteRemoves()
        {
            // The apostrophe checks that quoted text survives both the insert and the filter in
            // Get unchanged.
            var template = new Template { TemplateName = "it's Default" };
            int id = template.Save(db);
            Assert.True(id > 0);

            var loaded = Model<Template>.GetbyId(db, id);
            Assert.Equal("it's Default", loaded.TemplateName);
            Assert.Single(Model<Template>.Get(db, t => t.TemplateName == "it's Default"));

            loaded.TemplateName = "Renamed";
            // Saving an object that already has its id updates that row and returns the same id
            // instead of inserting a new one.
            Assert.Equal(id, loaded.Save(db));
            Assert.Equal("Renamed", Model<Template>.GetbyId(db, id).TemplateName);

            loaded.Delete(db);
            // After Delete, GetbyId gives null rather than throwing.
            Assert.Null(Model<Template>.GetbyId(db, id));
        }

        [Fact]
        public void JoinedQueryFiltersOrdersPagesAndFillsTheJoinedObject()
        {
            var author = new UserProfile { UserName = "author-" + Guid.NewGuid().ToString("N") };
            author.UserId = author.Save(db);
            var page = new Page { PageName = "news-" + Guid.NewGuid().ToString("N") };
            page.Id = page.Save(db);
            // The fourth article is put on this page, so the page filter must leave it out.
            var otherPage = new Page { PageName = "other" };
            otherPage.Id = otherPage.Save(db);
            for (int i = 1; i <= 4; i++)
            {
                // Article A2 is inactive and A4 sits on otherPage, so only A1 and A3 pass both
                // filters. Descending OrderBy then gives A3 before A1.
                var article = new Article { ArticleTitle = "A" + i, OrderBy = i, UserProfile = author, IsActive = i != 2 };
                article.ArticleId = article.Save(db);
                new ArticlePage { Article = article, Page = i == 4 ? otherPage : page }.Save(db);
            }

            var articles = Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId)
                .Join<Article, UserProfile>(a => a.UserProfile.UserId, u => u.UserId)
                .Where<ArticlePage, Article>(ap => ap.Page.Id == page.Id, ExpressionType.And, a => a.IsActive == true)
                .OrderByDesc<Article>(a => a.OrderBy)
                .OffsetFetch(0, 10)
                .ToModelList<Article>(db);

            Assert.Equal(new[] { "A3", "A1" }, articles.Select(a => a.ArticleTitle));
            Assert.Equal(author.UserName, articles[0].UserProfile.UserName);
            // Without the active filter the news page holds A1, A2 and A3 in ascending OrderBy.
            // Offset 1 with fetch 1 therefore returns only A2.
            Assert.Equal("A2", Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId)
                .Where<ArticlePage>(ap => ap.Page.Id == page.Id).OrderBy(a => a.OrderBy).OffsetFetch(1, 1).ToModelList(db).Single().ArticleTitle);

            // A plain load fills only the navigation's key: UserId matches the author, but
            // UserName stays null because no join brought it.
            var plain = Model<Article>.GetbyId(db, articles[0].ArticleId);
            Assert.Equal(author.UserId, plain.UserProfile.UserId);
            Assert.Null(plain.UserProfile.UserName);
        }

        [Fact]
        public void NullNavigationIsStoredAsNullAndMatchesNoKey()
        {
            var page = new Page { PageName = "no-template-" + Guid.NewGuid().ToString("N"), Template = null };
            page.Id = page.Save(db);

            Assert.Null(Model<Page>.GetbyId(db, page.Id).Template);
            // A null Template matches no key, not even 0, while the == null comparison does find
            // the row.
            Assert.Equal(0, Model<Page>.GetCount(db, p => p.Template.TemplateId == 0 && p.PageName == page.PageName));
            Assert.Equal(1, Model<Page>.GetCount(db, p => p.Template == null && p.PageName == page.PageName));
        }
    }
}
