/*
 * Seeds demo content for one article in the database named by databaseName. Each of the three
 * static methods looks up the Article whose Permalink is "article-1" and saves a fixed list of
 * child records that point to it. CreateArticlePart adds seven ArticlePart rows of Text,
 * BlockQuote and Image types. CreateArticleComments adds six active ArticleComment rows, and
 * CreateArticleTags adds two active ArticleTag rows. The methods share no state apart from the
 * database and do not call each other, but each one only queries the "article-1" Article and never
 * creates it, so it must already exist.
 */
using DrabeniaClassLibrary.Models;
using DrabeniaClassLibrary.Models.Addons.Articles;
using System.Linq;

namespace Drabenia.Models
{
    public partial class CreateDefaultData
    {
        /// <summary>
        /// Builds and saves seven parts one after another in a single reused variable; each object
        /// is saved before the variable is pointed at a new instance, so every Save call receives a
        /// distinct part.
        /// </summary>
        public static void CreateArticlePart(string databaseName)
        {
            // FirstOrDefault yields the first match, or null when no Article has this permalink;
            // that same reference is then set on all seven parts below.
            Article article = DrabeniaORM.Postgresql.Model<Article>.Get(databaseName, a => a.Permalink == "article-1").FirstOrDefault();
            // PartType is a free string rather than a checked value; this method uses only "Text",
            // "BlockQuote" and "Image".
            ArticlePart articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "Text",
                ArticleText = "Quuntur magni dolores eos qui ratione voluptatem sequi nesciunt. Neque porro quia non numquam eius modi tempora incidunt ut labore et dolore magnam dolor sit, consectetur qui ratione voluptatem sequi."
            };
            articlePart.Save(databaseName);
            articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "Text",
                ArticleText = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat labore et dolore magna aliqua."
            };
            articlePart.Save(databaseName);
            articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "BlockQuote",
                ArticleText = "Lorem, ipsum dolor sit amet consectetur adipisicing elit. Repellendus aliquid praesentium eveniet illum asperiores, quidem, ipsum voluptatum numquam ducimus nisi exercitationem dolorum facilis Repellendus aliquid praesentium eveniet illum asperiores."
            };
            articlePart.Save(databaseName);
            articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "Text",
                ArticleText = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat. Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat consectetur adipisicing Lorem ipsum dolor sit amet numquam."
            };
            articlePart.Save(databaseName);
            // The verbatim string holds an HTML h3 heading, yet it is stored as an ordinary Text
            // part just like the plain paragraphs around it.
            articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "Text",
                ArticleText = @"<h3>DHS Issues Emergency Directive To Prevent Hacking Attack</h3>"
            };
            articlePart.Save(databaseName);
            // For this Image part, ArticleText carries an image file name instead of prose.
            articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "Image",
                ArticleText = "021.jpg"
            };
            articlePart.Save(databaseName);
            articlePart = new ArticlePart()
            {
                Article = article,
                PartType = "Text",
                ArticleText = @"Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in  sed quia non numquam eius modi tempora incidunt ut labore et dolore magnam aliquam quaerat ullamco laboris nisi ut aliquip ex ea."
            };
            articlePart.Save(databaseName);
        }
        /// <summary>
        /// Saves six comments, all with IsActive set to true, whose texts are prefixed with their
        /// sequence numbers 1 to 6.
        /// </summary>
        public static void CreateArticleComments(string databaseName)
        {
            // Repeats the lookup from CreateArticlePart, so this method can run without the other
            // two having been called first.
            Article article = DrabeniaORM.Postgresql.Model<Article>.Get(databaseName, a => a.Permalink == "article-1").FirstOrDefault();
            ArticleComment articleComment = new ArticleComment()
            {
                Article = article,
                IsActive = true,
                CommentText = "1 Lorem Ipsum has been the industry’s standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type."
            };
            articleComment.Save(databaseName);
            articleComment = new ArticleComment()
            {
                Article = article,
                IsActive = true,
                CommentText = "2 Lorem Ipsum has been the industry’s standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type."
            };
            articleComment.Save(databaseName);
            articleComment = new ArticleComment()
            {
                Article = article,
                IsActive = true,
                CommentText = @" 3 Lorem Ipsum has been the industry’s standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type."
            };
            articleComment.Save(databaseName);
            articleComment = new ArticleComment()
            {
                Article = article,
                IsActive = true,
                CommentText = @"4 Lorem Ipsum has been the industry’s standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type."
            };
            articleComment.Save(databaseName);
            articleComment = new ArticleComment()
            {
                Article = article,
                IsActive = true,
                CommentText = @"5 Lorem Ipsum has been the industry’s standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type."
            };
            articleComment.Save(databaseName);
            articleComment = new ArticleComment()
            {
                Article = article,
                IsActive = true,
                CommentText = @"6 Lorem Ipsum has been the industry’s standard dummy text ever since the 1500s, when an unknown printer took a galley of type and scrambled it to make a type."
            };
            articleComment.Save(databaseName);
        }
        /// <summary>
        /// Saves two active tags, "News" and "Urgency", against the same article.
        /// </summary>
        public static void CreateArticleTags(string databaseName)
        {
            // Repeats the permalink lookup; with no match, both tags are built with a null
            // Article.
            Article article = DrabeniaORM.Postgresql.Model<Article>.Get(databaseName, a => a.Permalink == "article-1").FirstOrDefault();
            ArticleTag articleTag = new ArticleTag()
            {
                Article = article,
                IsActive = true,
                TextTag = "News"
            };
            articleTag.Save(databaseName);
            articleTag = new ArticleTag()
            {
                Article = article,
                IsActive = true,
                TextTag = "Urgency"
            };
            articleTag.Save(databaseName);
        }
    }
}
