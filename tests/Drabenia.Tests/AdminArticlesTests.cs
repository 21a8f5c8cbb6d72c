/*
 * Drives the administrator article endpoints over HTTP on one seeded test site and checks both the
 * HTML answers and the rows they leave in the database. Every test takes the shared site and an
 * admin client from Admin, creates its own article with NewArticle under a title no other test
 * uses, and then calls the save, toggle, sort, image, part, tag, page, comment and delete actions
 * on that article alone. NewArticle and Upload read the new row's id back from the database,
 * because the answers are only checked by substring: a "hidden>Success<" or "hidden>Error<" marker
 * or a message text. List order is read back with regexes over sortable-item ids.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Drabenia.Models;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminArticlesTests
    {
        /// <summary>
        /// The Lazy is static, so its Task is created once on first use and every test in this
        /// class awaits the same site; rows made by one test stay visible to the others, which is
        /// why each test filters its queries by its own article id.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("adminarticles");

        /// <summary>
        /// Awaits the shared site and asks it for an admin client; each test calls this once and
        /// uses the pair throughout.
        /// </summary>
        static async Task<(TestSite, HttpClient)> Admin()
        {
            var site = await seeded.Value;
            return (site, await site.LoginAsAdmin());
        }

        /// <summary>Adds an article through ArticleSave and gives its id.</summary>
        static async Task<int> NewArticle(TestSite site, HttpClient client, string title)
        {
            // ArticleId 0 asks ArticleSave for a new article; the edit in the first test posts a
            // real id instead.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticleSave", TestSite.Form("ArticleId", "0", "ArticleTitle", title, "Summary", "S"), client));
            // The answer carries no id, so the permalink is rebuilt with the same PermalinkCreator
            // call and the row is looked up by it; Single throws if two articles share it, so
            // titles must be unique across the whole class.
            string permalink = Drabenia.Areas.Administrator.Models.Collection.PermalinkCreator(title, "en-US");
            return Model<Article>.Get(site.Database, a => a.Permalink == permalink).Single().ArticleId;
        }

        /// <summary>
        /// Posts a three-byte file as the multipart field postedFile together with the article id,
        /// checks the JSON answer against expected, and returns this article's highest image id,
        /// which is the new image when the upload succeeded.
        /// </summary>
        static async Task<int> Upload(TestSite site, HttpClient client, int articleId, string fileName, string expected)
        {
            // The bytes are arbitrary; the upload test reads them back through the image URL to
            // prove the stored file is served unchanged.
            var content = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "postedFile", fileName }, { new StringContent(articleId.ToString()), "ArticleId" } };
            var response = await client.PostAsync("/Administrator/Articles/ArticleImagesUpload", content);
            // The answer is parsed as JSON and turned back into text, so expected, such as "true"
            // or an error message, is matched against that text.
            Assert.Contains(expected, JsonSerializer.Deserialize<JsonElement>(await response.Content.ReadAsStringAsync()).ToString());
            // DefaultIfEmpty makes Max give 0 instead of throwing when the article has no images,
            // so a refused first upload returns 0; a refused later upload would return the
            // previous image's id.
            return Model<ArticleImage>.Get(site.Database, i => i.Article.ArticleId == articleId).Select(i => i.ImageId).DefaultIfEmpty().Max();
        }

        [Fact]
        public async Task ArticleSaveRefusesAnEmptyOrTakenTitleAndAnEditKeepsThePermalink()
        {
            var (site, admin) = await Admin();
            // An empty title must be refused with its own message before any duplicate check
            // matters.
            Assert.Contains("Article Title is Empty", await site.Post("/Administrator/Articles/ArticleSave", TestSite.Form("ArticleId", "0", "ArticleTitle", ""), admin));
            int id = await NewArticle(site, admin, "Save Me Now");
            // The title differs from "Save Me Now" only by case and a doubled space, and the
            // answer must still be the duplicate refusal.
            Assert.Contains("This article is already exists", await site.Post("/Administrator/Articles/ArticleSave", TestSite.Form("ArticleId", "0", "ArticleTitle", "save me  now"), admin));

            // Posting the existing id edits the article; the tuple below expects the new title,
            // the permalink still save-me-now from the first title, HaveComments from the posted
            // True, and IsHomePage false as it was not posted.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticleSave", TestSite.Form("ArticleId", id.ToString(), "ArticleTitle", "Saved Again", "HaveComments", "True"), admin));
            var article = Model<Article>.GetbyId(site.Database, id);
            Assert.Equal(("Saved Again", "save-me-now", true, false), (article.ArticleTitle, article.Permalink, article.HaveComments, article.IsHomePage));

            // The list page holds the add form and the article's card; a search keeps only the titles that match.
            string list = await site.GetString("/Administrator/Addons/Articles", admin);
            Assert.Contains("article-form-0", list);
            Assert.Contains("article-form-" + id, list);
            // A search text that matches no title must drop this article's card from the list.
            Assert.DoesNotContain("Saved Again", await site.GetString("/Administrator/Addons/Articles?SearchText=nothing-like-it", admin));
            Assert.Contains("Saved Again", await site.GetString("/Administrator/Addons/Articles?SearchText=saved", admin));
        }

        [Fact]
        public async Task ActivateAndPinToggleTheirFlags()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Toggle Me");
            // Each action is called twice on the same article: the first call must set its flag
            // and the second clear it. The flags are bool?, and xUnit's Assert.True and
            // Assert.False also fail on null.
            foreach (var (action, flag) in new (string, Func<Article, bool?>)[] { ("ArticleActivate", a => a.IsActive), ("ArticleFixed", a => a.IsFixed) })
            {
                Assert.Contains("hidden>Success<", await site.GetString($"/Administrator/Articles/{action}?ArticleId={id}", admin));
                Assert.True(flag(Model<Article>.GetbyId(site.Database, id)));
                await site.GetString($"/Administrator/Articles/{action}?ArticleId={id}", admin);
                Assert.False(flag(Model<Article>.GetbyId(site.Database, id)));
                // 999999 is used as an id that no article has in this test database, and must give
                // the not-exist message.
                Assert.Contains("This article does not exist", await site.GetString($"/Administrator/Articles/{action}?ArticleId=999999", admin));
            }
        }

        [Fact]
        public async Task SortStoresTheOrderTheListShows()
        {
            var (site, admin) = await Admin();
            int first = await NewArticle(site, admin, "Sort One"), second = await NewArticle(site, admin, "Sort Two");
            // An empty IdList must be refused with the "does not changed" message.
            Assert.Contains("Order of List does not changed", await site.Post("/Administrator/Articles/ArticleSort", TestSite.Form("IdList", ""), admin));
            // The posted order puts second before first, the reverse of the order they were made
            // in.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticleSort", TestSite.Form("IdList", second + "," + first), admin));
            // CountPerPage=1000 asks for a page large enough that both articles are on the one
            // page fetched, whatever other tests have added.
            string list = await site.GetString("/Administrator/Addons/Articles?CountPerPage=1000", admin);
            // Other tests' articles are in the list too, so only this test's two ids are kept, in
            // the order the page shows them.
            var shown = Regex.Matches(list, "<div class=\"sortable-item\" id=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).Where(i => i == first || i == second);
            Assert.Equal(new[] { second, first }, shown);
        }

        [Fact]
        public async Task DeleteRemovesTheArticleWithItsRows()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Delete Me");
            var article = Model<Article>.GetbyId(site.Database, id);
            // One row of each dependent kind is saved straight through the model layer, so the
            // delete can be checked against all five tables; the page link needs at least one Page
            // in the seed, as First throws on none.
            new ArticlePart { Article = article, PartType = "Text", ArticleText = "t" }.Save(site.Database);
            new ArticleImage { Article = article, ImagesPath = "none.png" }.Save(site.Database);
            new ArticleTag { Article = article, TextTag = "t" }.Save(site.Database);
            new ArticlePage { Article = article, Page = Model<Page>.Get(site.Database).First() }.Save(site.Database);
            new ArticleComment { Article = article, CommentText = "c" }.Save(site.Database);

            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Articles/ArticleDelete?ArticleId=" + id, admin));
            Assert.Null(Model<Article>.GetbyId(site.Database, id));
            Assert.Equal(0, Model<ArticlePart>.GetCount(site.Database, a => a.Article.ArticleId == id) + Model<ArticleImage>.GetCount(site.Database, a => a.Article.ArticleId == id)
                + Model<ArticleTag>.GetCount(site.Database, a => a.Article.ArticleId == id) + Model<ArticlePage>.GetCount(site.Database, a => a.Article.ArticleId == id)
                + Model<ArticleComment>.GetCount(site.Database, a => a.Article.ArticleId == id));
            // Deleting the same id again must answer Error.
            Assert.Contains("hidden>Error<", await site.GetString("/Administrator/Articles/ArticleDelete?ArticleId=" + id, admin));
        }

        [Fact]
        public async Task PartsThatNeedAnImageAreRefusedWithoutOneAndSortedAndDeleted()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Parts Article");
            // The upload must answer "true", so imageId is a real image of this article for the
            // parts below.
            int imageId = await Upload(site, admin, id, "photo.jpg", "true");
            Assert.Contains("PartType-" + id, await site.GetString("/Administrator/Articles/ArticleParts?ArticleId=" + id, admin));
            // save puts this article's id in front of every form; fields is a flat name, value,
            // name, value array, as TestSite.Form takes it.
            Func<string[], Task<string>> save = fields => site.Post("/Administrator/Articles/ArticlePartsSave", TestSite.Form(new[] { "ArticleId", id.ToString() }.Concat(fields).ToArray()), admin);

            Assert.Contains("Text is empty", await save(new[] { "PartType", "Text", "Text", "" }));
            Assert.Contains("hidden>Success<", await save(new[] { "PartType", "Text", "Text", "Plain words" }));
            // For each type the tuple holds the name of its text field ("Right" or "Left") and the
            // name of the field that carries the image id; the Image type posts empty words.
            foreach (var (type, text, image) in new[] { ("TextRight", "Right", "TextRightImage"), ("TextLeft", "Left", "TextLeftImage"), ("Image", "Right", "OnlyImage") })
            {
                string words = type == "Image" ? "" : "Words " + type;
                // Only the types with words are first posted without an image, and each must be
                // refused.
                if (type != "Image")
                    Assert.Contains("Please select an image", await save(new[] { "PartType", type, text, words }));
                Assert.Contains("hidden>Success<", await save(new[] { "PartType", type, text, words, image, imageId.ToString() }));
                // Single holds because each type is saved once for this article.
                var part = Model<ArticlePart>.Get(site.Database, p => p.Article.ArticleId == id && p.PartType == type).Single();
                // After every save the one image must point at the part just saved, so the same
                // image moves from part to part and ends on the Image part.
                Assert.Equal(part.PartId, Model<ArticleImage>.GetbyId(site.Database, imageId).ArticlePart.PartId);
            }

            // This article's part ids, in the order Get returns them, reversed to give a new order
            // to post.
            var parts = Model<ArticlePart>.Get(site.Database, p => p.Article.ArticleId == id).Select(p => p.PartId).Reverse().ToList();
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticlePartsSort", TestSite.Form("IdList", string.Join(",", parts)), admin));
            string archive = await site.GetString("/Administrator/Articles/ArticlePartsArchive?ArticleId=" + id, admin);
            // The archive must list the parts exactly in the posted order.
            Assert.Equal(parts, Regex.Matches(archive, "sortable-item\" id=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)));
            Assert.Contains("Plain words", archive);

            // The image was last linked to the Image part, so the null check below holds only when
            // parts[0] is that last-saved part; the image row must survive the delete with its
            // part link cleared.
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Articles/ArticlePartsDelete?ItemId=" + parts[0], admin));
            Assert.Null(Model<ArticleImage>.GetbyId(site.Database, imageId).ArticlePart);
            Assert.Contains("This part is not exist", await site.GetString("/Administrator/Articles/ArticlePartsDelete?ItemId=" + parts[0], admin));
        }

        [Fact]
        public async Task ThePinnedImageIsTheDetailsPagesCoverAndAPartsPicture()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Pictured Article");
            // Two images are uploaded so the pin has to choose; a.png is never pinned.
            await Upload(site, admin, id, "a.png", "true");
            int second = await Upload(site, admin, id, "b.png", "true");
            Assert.Contains("hidden>Success<", await site.GetString($"/Administrator/Articles/ArticleImagesPin?ArticleId={id}&ImageId={second}", admin));
            // The pinned image is also chosen as the picture of a TextRight part, so the details
            // page shows it twice.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticlePartsSave", TestSite.Form("ArticleId", id.ToString(), "PartType", "TextRight", "Right", "Beside", "TextRightImage", second.ToString()), admin));
            // The seeded article-details page gets an ArticleDetails widget through
            // TestSite.Widget and TestSite.Place before the public URL is fetched.
            var page = Model<Page>.Get(site.Database, p => p.PageName == "article-details").Single();
            TestSite.Place(site.Database, page, TestSite.Widget(site.Database, page, "ArticleDetails"));

            // The public URL is culture, page name and then the article's permalink, built from
            // its title.
            string details = await site.GetString("/en/article-details/pictured-article");
            string url = HostContext.GetArticleImagesUrl(site.Database) + Model<ArticleImage>.GetbyId(site.Database, second).ImagesPath;
            // The cover must carry the article title as alt text, while the part's picture has an
            // empty alt; both point at the pinned image's file.
            Assert.Contains("<img src=\"" + url + "\" alt=\"Pictured Article\" />", details);
            Assert.Contains("<img src=\"" + url + "\" alt=\"\" />", details);
        }

        [Fact]
        public async Task ImageUploadStoresTheFileAndRowAndPinMakesOneTheCover()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Image Article");
            Assert.Contains("upload-form-" + id, await site.GetString("/Administrator/Articles/ArticleImages?ArticleId=" + id, admin));
            // A .txt file must be refused, and since the article has no images yet Upload returns
            // 0.
            Assert.Equal(0, await Upload(site, admin, id, "notes.txt", "Image Extension is Not Allowed"));
            int first = await Upload(site, admin, id, "a.png", "true"), second = await Upload(site, admin, id, "b.webp", "true");

            var image = Model<ArticleImage>.GetbyId(site.Database, first);
            string url = HostContext.GetArticleImagesUrl(site.Database) + image.ImagesPath;
            // The stored name is the article's permalink with a running number and the uploaded
            // file's extension: the first upload to image-article gives image-article1.png.
            Assert.Equal("image-article1.png", image.ImagesPath);
            Assert.True(File.Exists(Path.Combine(HostContext.GetArticleImagesFolderPath(site.Database), image.ImagesPath)));
            Assert.Equal(new byte[] { 1, 2, 3 }, await admin.GetByteArrayAsync(url));
            Assert.Contains("src=\"" + url + "\"", await site.GetString("/Administrator/Articles/ArticleImagesArchive?ArticleId=" + id, admin));

            // Pinning each image in turn must leave exactly one IsDefault image on the article,
            // the one pinned last.
            foreach (int cover in new[] { first, second })
            {
                Assert.Contains("hidden>Success<", await site.GetString($"/Administrator/Articles/ArticleImagesPin?ArticleId={id}&ImageId={cover}", admin));
                Assert.Equal(new[] { cover }, Model<ArticleImage>.Get(site.Database, i => i.Article.ArticleId == id && i.IsDefault == true).Select(i => i.ImageId));
            }

            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Articles/ArticleImagesSort", TestSite.Form("IdList", $"{second},{first}"), admin));
            // After posting second before first, second's OrderBy must be 1, so positions count
            // from 1.
            Assert.Equal(1, Model<ArticleImage>.GetbyId(site.Database, second).OrderBy);
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Articles/ArticleImagesDelete?ItemId=" + first, admin));
            // Deleting the image row must also remove its file from the images folder.
            Assert.False(File.Exists(Path.Combine(HostContext.GetArticleImagesFolderPath(site.Database), image.ImagesPath)));
            Assert.Contains("This image is not exist", await site.GetString("/Administrator/Articles/ArticleImagesDelete?ItemId=" + first, admin));
            int third = await Upload(site, admin, id, "c.webp", "true");
            // Two images were uploaded and one deleted, yet the third is named image-article3, not
            // 2, which one past the count of images left would give.
            Assert.Equal("image-article3.webp", Model<ArticleImage>.GetbyId(site.Database, third).ImagesPath);
        }

        [Fact]
        public async Task TagSavedTwiceIsRefusedTheSecondTime()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Tag Article");
            Func<string, Task<string>> save = tag => site.Post("/Administrator/Articles/ArticleTagsSave", TestSite.Form("ArticleId", id.ToString(), "TextTag", tag), admin);
            Assert.Contains("Tag is empty", await save(""));
            Assert.Contains("hidden>Success<", await save("news"));
            // The same tag text posted again for the same article must be refused.
            Assert.Contains("This tag is already exist", await save("news"));
            Assert.Contains(">news<", await site.GetString("/Administrator/Articles/ArticleTags?ArticleId=" + id, admin));

            int tagId = Model<ArticleTag>.Get(site.Database, t => t.Article.ArticleId == id).Single().TagId;
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Articles/ArticleTagsDelete?ItemId=" + tagId, admin));
            Assert.DoesNotContain(">news<", await site.GetString("/Administrator/Articles/ArticleTagsArchive?ArticleId=" + id, admin));
            Assert.Contains("This tag is not exist", await site.GetString("/Administrator/Articles/ArticleTagsDelete?ItemId=" + tagId, admin));
        }

        [Fact]
        public async Task PublishingOnAPageLinksTheArticleOnceUntilTheLinkIsDeleted()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Page Article");
            var page = Model<Page>.Get(site.Database).First();
            // Counts links from this article to that one page only, so rows made by other tests do
            // not change it.
            Func<int> links = () => Model<ArticlePage>.GetCount(site.Database, p => p.Article.ArticleId == id && p.Page.Id == page.Id);
            Assert.Contains("value=\"" + page.Id + "\"", await site.GetString("/Administrator/Articles/ArticlePages?ArticleId=" + id, admin));
            Func<string, Task<string>> save = pageId => site.Post("/Administrator/Articles/ArticlePagesSave", TestSite.Form("ArticleId", id.ToString(), "PageId", pageId), admin);

            // PageId 0 means no page was chosen; the refusal must leave no link.
            Assert.Contains("Please select a Page", await save("0"));
            Assert.Equal(0, links());
            Assert.Contains("hidden>Success<", await save(page.Id.ToString()));
            Assert.Equal(1, links());
            // Publishing on the same page twice must be refused, leaving the single link.
            Assert.Contains("This page is already exist in this article", await save(page.Id.ToString()));
            Assert.Contains(page.PageTitle, await site.GetString("/Administrator/Articles/ArticlePagesArchive?ArticleId=" + id, admin));

            int linkId = Model<ArticlePage>.Get(site.Database, p => p.Article.ArticleId == id).Single().ArticlePageId;
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Articles/ArticlePagesDelete?ItemId=" + linkId, admin));
            Assert.Equal(0, links());
            Assert.Contains("This page is not exist", await site.GetString("/Administrator/Articles/ArticlePagesDelete?ItemId=" + linkId, admin));
        }

        [Fact]
        public async Task CommentIsRemovedAndTheLogListsTheArticleActions()
        {
            var (site, admin) = await Admin();
            int id = await NewArticle(site, admin, "Comment Article");
            // The comment is saved straight through the model layer, and Save's result is used as
            // its id.
            int commentId = new ArticleComment { Article = Model<Article>.GetbyId(site.Database, id), CommentText = "Nice words", IsActive = true }.Save(site.Database);
            Assert.Contains("ArticleCommentsArchive-" + id, await site.GetString("/Administrator/Articles/ArticleComments?ArticleId=" + id, admin));
            Assert.Contains("Nice words", await site.GetString("/Administrator/Articles/ArticleCommentsArchive?ArticleId=" + id, admin));

            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Articles/ArticleCommentsDelete?ItemId=" + commentId, admin));
            Assert.Null(Model<ArticleComment>.GetbyId(site.Database, commentId));
            Assert.Contains("This comment is not exist", await site.GetString("/Administrator/Articles/ArticleCommentsDelete?ItemId=" + commentId, admin));

            // The log page must list both the ArticleSave made by NewArticle and the comment
            // deletion, each by its action name.
            string logs = await site.GetString("/Administrator/Articles/ArticleLogs", admin);
            Assert.Contains("<td>ArticleSave</td>", logs);
            Assert.Contains("<td>ArticleCommentsDelete</td>", logs);
        }
    }
}
