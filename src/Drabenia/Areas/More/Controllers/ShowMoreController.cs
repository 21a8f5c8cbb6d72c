/*
 * Serves the paged "show more" fragments for article and training-program lists, and handles small
 * form posts: comments, contact and missing-people messages, training-program subscriptions,
 * captcha images, logout and domain registration. Almost every action first maps the request host
 * to a database name with HostContext.getDatabaseFromHost and passes that name to every Model<T>
 * query and Save call, so each site's data stays in its own store. Form actions collect all
 * validation failures into one string joined by "<br />", wrap it or a success text in a
 * MessageCard, and return it as content. The captcha flow needs an order: CaptchaImage stores the
 * code in session under "CaptchaCode", and ContactUs, SubscriptionSave and MissingPeople compare
 * the posted "captcha" field against it. CommentSave, SignUp and Logout act only when a
 * "CurrentCookies" session value or a "ckCurrentCookies" cookie is present.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaGlobalization;
using Drabenia.Areas.Administrator.Models;
using DrabeniaORM.Postgresql;
using Drabenia.Messages;
using Drabenia.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Drabenia.HtmlModels;
using DrabeniaClassLibrary.Models.Addons.TrainingPrograms;

namespace Drabenia.Areas.More.Controllers
{
    /// <summary>
    /// Actions return either a Razor view chosen by the page's template or a raw string. The class
    /// declares no fields, so anything shared between requests goes through the session, cookies or
    /// the database.
    /// </summary>
    public class ShowMoreController : Controller
    {
        /// <summary>
        /// Renders the default view for this controller with no model.
        /// </summary>
        public IActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// Returns one slice of the articles attached to page PageId, rendered through a
        /// template-specific partial view. CurrentPageNo is 1-based and ArticleCount is the slice
        /// size. ArticleTotalCount comes from the caller and is used only to decide whether more
        /// slices remain.
        /// </summary>
        public IActionResult Articles(int CurrentPageNo, int PageId, int ArticleType, int ArticleCount, int ArticleTotalCount, string SectionUrl)
        {

            // The host name picks the database. An empty result means the host is not mapped, and
            // the action stops before querying anything.
            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(DomainName))
            {
                // The text is returned as ordinary content with status 200, not as an error
                // status.
                return this.Content("Website configuration has a problem!");
            }

            // Rows to skip: page 1 gives 0, and page 3 with ArticleCount 10 gives 20, so the query
            // fetches rows 20 to 29.
            int index = (CurrentPageNo - 1) * ArticleCount;
            // Articles are joined to ArticlePage to filter by page and to UserProfile on the
            // author's UserId. They are ordered by OrderBy before OffsetFetch, because without a
            // fixed order successive offsets would not select consistent slices.
            List<Article> articles = Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId)
                                                  .Join<UserProfile>(a => a.UserProfile.UserId, u => u.UserId)
                                                  .Where<ArticlePage>(ap => ap.Page.Id == PageId)
                                                  .OrderBy(a => a.OrderBy)
                                                  .OffsetFetch(index, ArticleCount)
                                                  .ToModelList(DomainName);

            // Uses the same joins plus ArticleImage, keeps only default images of articles on this
            // page, and projects to ArticleImage rows. This query is not paged, so it returns
            // default images for every article on the page, not only those in the current slice.
            List<ArticleImage> articleCoverImages = Model<Article>.Join<ArticlePage>(a => a.ArticleId, ap => ap.Article.ArticleId).Join<UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Join<ArticleImage>(a => a.ArticleId, ai => ai.Article.ArticleId).Where<ArticleImage, ArticlePage>(ai => ai.IsDefault == true, ExpressionType.And, ap => ap.Page.Id == PageId).OrderBy(a => a.OrderBy).ToModelList<ArticleImage>(DomainName);

            // The page is loaded after the queries above. A missing page yields 404, and the query
            // results are then discarded.
            Page pageDetail = Model<Page>.Get(DomainName, p => p.Id == PageId).FirstOrDefault();
            if (pageDetail == null)
            {
                return this.NotFound();
            }
            // The section is matched by name against the page's PageSection text, and the template
            // by the page's template id. FirstOrDefault leaves either one null when nothing
            // matches.
            Section pageSection = Model<Section>.Get(DomainName, s => s.SectionName == pageDetail.PageSection).FirstOrDefault();
            Template templateInfo = Model<Template>.Get(DomainName, t => t.TemplateId == pageDetail.Template.TemplateId).FirstOrDefault();

            // The view model carries the slice, the cover images, the page language and the
            // SectionUrl, passed through unchanged from the request.
            ArticleViewModel ViewModel = new ArticleViewModel();
            ViewModel.articles = articles;
            ViewModel.articleCoverImages = articleCoverImages;
            ViewModel.domainName = DomainName;
            ViewModel.language = pageDetail.PageLanguage;
            ViewModel.page = pageDetail;
            ViewModel.Section = pageSection;
            ViewModel.moreMessage = "Continue";
            ViewModel.SectionUrl = SectionUrl;

            // Marks the last slice. With index 20, ArticleCount 10 and ArticleTotalCount 25, 20 +
            // 10 = 30 is at least 25, so the view gets "Finished"; with a total of 35 it stays
            // "Continue".
            if ((index + ArticleCount) >= ArticleTotalCount)
            {
                ViewModel.moreMessage = "Finished";
            }
            // ArticleType selects a numbered partial: 3 becomes "_articles03.cshtml", 12 becomes
            // "_articles12.cshtml", and 0 or a negative value keeps "_articles.cshtml".
            string partialViewName = "_articles.cshtml";
            if (ArticleType > 0)
            {
                partialViewName = string.Format(ArticleType < 10 ? "_articles0{0}.cshtml" : "_articles{0}.cshtml", ArticleType);
            }
            // The view path is built from the template name, so a template named T and type 3
            // resolve to "Views/ShowMore/T/Articles/_articles03.cshtml".
            return View("Views/ShowMore/" + templateInfo.TemplateName + "/Articles/" + partialViewName, ViewModel);
        }
        /// <summary>
        /// Follows the same flow as Articles for training programs attached to PageId. It pages by
        /// ProgramCount, uses ProgramTotalCount to set the Continue or Finished marker, and adds
        /// one extra list of date and location entries.
        /// </summary>
        public IActionResult Programs(int CurrentPageNo, int PageId, int ProgramType, int ProgramCount, int ProgramTotalCount, string SectionUrl)
        {

            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            if (string.IsNullOrEmpty(DomainName))
            {
                return this.Content("Website configuration has a problem!");
            }

            // Same 1-based offset rule as Articles: page 2 with ProgramCount 6 skips 6 rows.
            int index = (CurrentPageNo - 1) * ProgramCount;
            List<TrainingProgram> trainingPrograms = Model<TrainingProgram>.Join<TrainingProgramPage>(a => a.ProgramId, ap => ap.TrainingProgram.ProgramId)
                                                  .Join<UserProfile>(a => a.UserProfile.UserId, u => u.UserId)
                                                  .Where<TrainingProgramPage>(ap => ap.Page.Id == PageId)
                                                  .OrderBy(a => a.OrderBy)
                                                  .OffsetFetch(index, ProgramCount)
                                                  .ToModelList(DomainName);

            // Default cover images for all programs on the page, unpaged, matched through
            // TrainingProgramImage to each ProgramId.
            List<TrainingProgramImage> trainingProgramCoverImages = Model<TrainingProgram>.Join<TrainingProgramPage>(a => a.ProgramId, ap => ap.TrainingProgram.ProgramId).Join<UserProfile>(a => a.UserProfile.UserId, u => u.UserId).Join<TrainingProgramImage>(a => a.ProgramId, ai => ai.TrainingProgram.ProgramId).Where<TrainingProgramImage, TrainingProgramPage>(ai => ai.IsDefault == true, ExpressionType.And, ap => ap.Page.Id == PageId).OrderBy(a => a.OrderBy).ToModelList<TrainingProgramImage>(DomainName);

            // Loads every date and location row joined to City, then filters in memory to rows
            // whose DateStart falls in the current year of the server clock, sorted earliest
            // first. The filter is not tied to PageId, so dates for every program are included.
            List<TrainingProgramDateLocation> upcomingProgramDates = Model<TrainingProgramDateLocation>.Join<City>(dl => dl.City.CityId, c => c.CityId).ToModelList(DomainName).Where(a => a.DateStart.Year == DateTime.Now.Year).OrderBy(a => a.DateStart).ToList();

            // As in Articles, a missing page returns 404 only after the program queries have
            // already run.
            Page pageDetail = Model<Page>.Get(DomainName, p => p.Id == PageId).FirstOrDefault();
            if (pageDetail == null)
            {
                return this.NotFound();
            }
            Section pageSection = Model<Section>.Get(DomainName, s => s.SectionName == pageDetail.PageSection).FirstOrDefault();
            Template templateInfo = Model<Template>.Get(DomainName, t => t.TemplateId == pageDetail.Template.TemplateId).FirstOrDefault();

            // TrainingProgramViewModel adds upcomingProgramDates to the same fields that Articles
            // sets.
            TrainingProgramViewModel ViewModel = new TrainingProgramViewModel();
            ViewModel.trainingPrograms = trainingPrograms;
            ViewModel.trainingProgramCoverImages = trainingProgramCoverImages;
            ViewModel.upcomingProgramDates = upcomingProgramDates;
            ViewModel.domainName = DomainName;
            ViewModel.language = pageDetail.PageLanguage;
            ViewModel.page = pageDetail;
            ViewModel.Section = pageSection;
            ViewModel.moreMessage = "Continue";
            ViewModel.SectionUrl = SectionUrl;

            // Same end-of-list test as Articles, using ProgramCount and ProgramTotalCount.
            if ((index + ProgramCount) >= ProgramTotalCount)
            {
                ViewModel.moreMessage = "Finished";
            }
            // Program partials follow the same two-digit naming, such as "_programs05.cshtml" for
            // type 5, and are looked up under the template's TrainingProgram folder.
            string partialViewName = "_programs.cshtml";
            if (ProgramType > 0)
            {
                partialViewName = string.Format(ProgramType < 10 ? "_programs0{0}.cshtml" : "_programs{0}.cshtml", ProgramType);
            }
            return View("Views/ShowMore/" + templateInfo.TemplateName + "/TrainingProgram/" + partialViewName, ViewModel);
        }
        /// <summary>
        /// Saves a comment on the article whose Permalink equals the posted "ArticleLink" field.
        /// Messages are translated with the English dictionary whatever the page language is.
        /// </summary>
        public IActionResult CommentSave(IFormCollection form)
        {
            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            // Loads this site's English translation document, reduced to the keys that
            // ComponentMessages lists. Translation.Translate looks up the English phrases used
            // below in this dictionary.
            Dictionary<string, string> dictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, "en")).GetTranslationDictionary(ComponentMessages.GetMessageList());

            string MsgSystem = "";
            // tokenReady is the login gate. With no "CurrentCookies" session entry, it is enough
            // that the request carries a "ckCurrentCookies" cookie; otherwise the session value
            // must be non-empty.
            bool tokenReady = false;
            if (this.HttpContext.Session.GetString("CurrentCookies") == null)
            {
                if (this.HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies"))
                {
                    tokenReady = true;
                }
            }
            else
            {
                string CurrentCookies = this.HttpContext.Session.GetString("CurrentCookies");
                if (!string.IsNullOrEmpty(CurrentCookies))
                {
                    tokenReady = true;
                }
            }
            // Without a token nothing runs, and the response body is the empty MsgSystem.
            if (tokenReady)
            {
                if (string.IsNullOrEmpty(DomainName))
                {
                    return this.Content("Website configuration has a problem!");
                }
                try
                {
                    string Permalink = form["ArticleLink"];
                    string strComment = form["comment"];
                    // Both checks run before the result is decided, so an empty comment and an
                    // empty link produce two lines joined by "<br />" in one error card.
                    bool fieldError = false;

                    if (string.IsNullOrEmpty(strComment))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Comment is Empty") + "<br />";
                        fieldError = true;
                    }
                    if (string.IsNullOrEmpty(Permalink))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Article is Empty") + "<br />";
                        fieldError = true;
                    }
                    if (fieldError == false)
                    {
                        string sessionId = "";
                        // sessionId is passed by ref so GetUserProfile can set it; it is not read
                        // afterwards here. The returned profile becomes the comment's author.
                        UserProfile userProfile = Authentication.GetUserProfile(ref sessionId, this.HttpContext);
                        // FirstOrDefault gives the first matching article, or null when no article
                        // has that permalink, and that value is stored on the comment as it is.
                        Article article = Model<Article>.Get(DomainName, a => a.Permalink == Permalink).FirstOrDefault();

                        ArticleComment com = new ArticleComment
                        {
                            Article = article,
                            CommentText = strComment,
                            UserProfile = userProfile,
                        };
                        // Saves into DomainName's database. Any exception from the lookups or the
                        // save is turned into a Fail card that carries the exception message.
                        com.Save(DomainName);
                        MsgSystem = MessageCard.SuccessfullyMessage("Success", Translation.Translate(dictionary, "Message Has been sent"));

                    }
                    else
                    {
                        MsgSystem = MessageCard.ErrorMessage("Fail", MsgSystem);
                    }
                }
                catch (Exception ex)
                {
                    MsgSystem = MessageCard.ErrorMessage("Fail", ex.Message);
                }
            }
            return this.Content(MsgSystem);
        }
        /// <summary>
        /// Stores a contact message after validating the name, the email, the message body and the
        /// captcha. Phone and Subject are optional.
        /// </summary>
        public IActionResult ContactUs(IFormCollection form)
        {
            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            // Unlike CommentSave, the dictionary language comes from the posted "Language" field,
            // so error texts follow the language of the form.
            Dictionary<string, string> dictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, form["Language"])).GetTranslationDictionary(ComponentMessages.GetMessageList());

            string MsgSystem = "";
            if (string.IsNullOrEmpty(DomainName))
            {
                return this.Content("Website configuration has a problem!");
            }
            try
            {
                string strFullName = form["FullName"];
                string strEmail = form["Email"];
                string strPhone = form["Phone"];
                string strSubject = form["Subject"];
                string strMessage = form["Message"];
                string strCaptcha = form["captcha"];
                // captchaCode starts empty, so a session with no stored code always fails the
                // captcha check below.
                string captchaCode = "";
                bool fieldError = false;

                if (string.IsNullOrEmpty(strFullName))
                {
                    MsgSystem += Translation.Translate(dictionary, "Full Name is Empty") + "<br />";
                    fieldError = true;
                }
                // Email is checked for presence first and only then for format, so one email
                // problem adds exactly one line.
                if (string.IsNullOrEmpty(strEmail))
                {
                    MsgSystem += Translation.Translate(dictionary, "Email is Empty") + "<br />";
                    fieldError = true;
                }
                else
                {
                    if (!Collection.IsValidEmail(strEmail))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Please write valid email") + "<br />";
                        fieldError = true;
                    }
                }
                if (string.IsNullOrEmpty(strMessage))
                {
                    MsgSystem += Translation.Translate(dictionary, "Message is Empty") + "<br />";
                    fieldError = true;
                }
                if (this.HttpContext.Session.GetString("CaptchaCode") != null)
                {
                    captchaCode = this.HttpContext.Session.GetString("CaptchaCode");
                }
                // The posted value must equal the session code exactly, using ordinal,
                // case-sensitive string comparison. A visitor who never loaded CaptchaImage in
                // this session cannot pass.
                if (string.IsNullOrEmpty(captchaCode) || strCaptcha != captchaCode)
                {
                    MsgSystem += Translation.Translate(dictionary, "Captcha Code is not correct.") + "<br />";
                    fieldError = true;
                }
                if (fieldError == false)
                {
                    Contactus contactus = new Contactus
                    {
                        FullName = strFullName,
                        Email = strEmail,
                        Phone = strPhone,
                        Subject = strSubject,
                        Message = strMessage
                    };
                    // The record is saved only when every check passed. The success card uses the
                    // translated "Message Has been sent" text.
                    contactus.Save(DomainName);
                    MsgSystem = MessageCard.SuccessfullyMessage("Success", Translation.Translate(dictionary, "Message Has been sent"));
                }
                else
                {
                    MsgSystem = MessageCard.ErrorMessage("Fail", MsgSystem);
                }
            }
            catch (Exception ex)
            {
                MsgSystem = MessageCard.ErrorMessage("Fail", ex.Message);
            }
            return this.Content(MsgSystem);
        }

        /// <summary>
        /// Generates a new captcha code, stores it in session under "CaptchaCode", and returns the
        /// picture as a 200 by 50 PNG. Each call replaces the code, so only the most recently
        /// loaded image matches a later form post.
        /// </summary>
        public IActionResult CaptchaImage()
        {
            int captchaWidth = 200;
            int captchaHeight = 50;
            var captchaCode = Captcha.GenerateCaptchaCode();
            var result = Captcha.GenerateCaptchaImage(captchaWidth, captchaHeight, captchaCode);
            // The session must be written before the response is returned, because the form
            // actions read this key on a later request.
            this.HttpContext.Session.SetString("CaptchaCode", captchaCode);
            // FileStreamResult writes this stream to the response and disposes of it afterwards.
            var stream = new MemoryStream(result.CaptchaByteData);
            return new FileStreamResult(stream, "image/png");
        }
        /// <summary>
        /// Ends the current login through Authentication.Terminate when the same token gate as
        /// CommentSave passes. Success and failure cards are built with empty titles; without a
        /// token the body is empty.
        /// </summary>
        public IActionResult Logout()
        {
            string MsgSystem = "";
            bool tokenReady = false;
            if (this.HttpContext.Session.GetString("CurrentCookies") == null)
            {
                if (this.HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies"))
                {
                    tokenReady = true;
                }
            }
            else
            {
                string CurrentCookies = this.HttpContext.Session.GetString("CurrentCookies");
                if (!string.IsNullOrEmpty(CurrentCookies))
                {
                    tokenReady = true;
                }
            }
            if (tokenReady)
            {
                try
                {
                    Authentication.Terminate(this.HttpContext);
                    MsgSystem = MessageCard.SuccessfullyMessage("", "");

                }
                catch (Exception ex)
                {

                    MsgSystem = MessageCard.ErrorMessage("", ex.Message);
                }
            }
            return this.Content(MsgSystem);
        }
        /// <summary>
        /// Does the same work as CommentSave: it reads "ArticleLink" and "comment", applies the
        /// same token gate and validation, and saves an ArticleComment.
        /// </summary>
        public IActionResult SignUp(IFormCollection form)
        {
            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            Dictionary<string, string> dictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, "en")).GetTranslationDictionary(ComponentMessages.GetMessageList());

            string MsgSystem = "";
            bool tokenReady = false;
            if (this.HttpContext.Session.GetString("CurrentCookies") == null)
            {
                if (this.HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies"))
                {
                    tokenReady = true;
                }
            }
            else
            {
                string CurrentCookies = this.HttpContext.Session.GetString("CurrentCookies");
                if (!string.IsNullOrEmpty(CurrentCookies))
                {
                    tokenReady = true;
                }
            }
            if (tokenReady)
            {
                if (string.IsNullOrEmpty(DomainName))
                {
                    return this.Content("Website configuration has a problem!");
                }
                try
                {
                    string Permalink = form["ArticleLink"];
                    string strComment = form["comment"];
                    bool fieldError = false;

                    if (string.IsNullOrEmpty(strComment))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Comment is Empty") + "<br />";
                        fieldError = true;
                    }
                    if (string.IsNullOrEmpty(Permalink))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Article is Empty") + "<br />";
                        fieldError = true;
                    }
                    if (fieldError == false)
                    {
                        string sessionId = "";
                        UserProfile userProfile = Authentication.GetUserProfile(ref sessionId, this.HttpContext);
                        Article article = Model<Article>.Get(DomainName, a => a.Permalink == Permalink).FirstOrDefault();

                        ArticleComment com = new ArticleComment
                        {
                            Article = article,
                            CommentText = strComment,
                            UserProfile = userProfile,
                        };
                        // Saves the comment to the host's database and reports it with the same
                        // translated success text as CommentSave.
                        com.Save(DomainName);
                        MsgSystem = MessageCard.SuccessfullyMessage("Success", Translation.Translate(dictionary, "Message Has been sent"));

                    }
                    else
                    {
                        MsgSystem = MessageCard.ErrorMessage("Fail", MsgSystem);
                    }
                }
                catch (Exception ex)
                {
                    MsgSystem = MessageCard.ErrorMessage("Fail", ex.Message);
                }
            }
            return this.Content(MsgSystem);
        }
        /// <summary>
        /// Registers a visitor for one training-program date and location after checking the name,
        /// the email, the mobile number and the captcha. Company, JobTitle and Country are stored
        /// as posted, even when empty.
        /// </summary>
        public IActionResult SubscriptionSave(IFormCollection form)
        {
            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            Dictionary<string, string> dictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, "en")).GetTranslationDictionary(ComponentMessages.GetMessageList());

            string MsgSystem = "";
            if (string.IsNullOrEmpty(DomainName))
            {
                return this.Content("Website configuration has a problem!");
            }
            try
            {
                string strFullName = form["FullName"];
                string strEmail = form["Email"];
                string strCompany = form["Company"];
                string strMobile = form["Mobile"];
                string strJobTitle = form["JobTitle"];
                string strCountry = form["Country"];
                string PageLanguage = form["PageLanguage"];
                // Parsed before any validation. A missing field becomes 0, while a non-numeric
                // value throws FormatException; the catch turns that into a Fail card holding only
                // the exception message and none of the field messages.
                int ProgramDateLocationId = Convert.ToInt32((string)form["ProgramDateLocationId"]);
                string strCaptcha = form["captcha"];

                string captchaCode = "";
                bool fieldError = false;

                if (string.IsNullOrEmpty(strFullName))
                {
                    MsgSystem += Translation.Translate(dictionary, "Full Name is Empty") + "<br />";
                    fieldError = true;
                }
                if (string.IsNullOrEmpty(strEmail))
                {
                    MsgSystem += Translation.Translate(dictionary, "Email is Empty") + "<br />";
                    fieldError = true;
                }
                else
                {
                    if (!Collection.IsValidEmail(strEmail))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Please write valid email") + "<br />";
                        fieldError = true;
                    }
                }
                if (string.IsNullOrEmpty(strMobile))
                {
                    MsgSystem += Translation.Translate(dictionary, "Mobile is Empty") + "<br />";
                    fieldError = true;
                }

                // Reads the code that CaptchaImage stored. A missing session entry leaves
                // captchaCode empty and fails the test below.
                if (this.HttpContext.Session.GetString("CaptchaCode") != null)
                {
                    captchaCode = this.HttpContext.Session.GetString("CaptchaCode");
                }
                if (string.IsNullOrEmpty(captchaCode) || strCaptcha != captchaCode)
                {
                    MsgSystem += Translation.Translate(dictionary, "Captcha Code is not correct.") + "<br />";
                    fieldError = true;
                }
                if (fieldError == false)
                {
                    // The date and location is looked up only after all fields pass. When GetbyId
                    // returns null, the visitor gets the "Choose a date & place that suits you"
                    // error instead of a save.
                    var dateLocation = Model<TrainingProgramDateLocation>.GetbyId(DomainName, ProgramDateLocationId);
                    if (dateLocation != null)
                    {
                        // The subscription links to the loaded TrainingProgramDateLocation object.
                        // The mobile number is stored in Phone and the company in CompanyName.
                        var subscription = new TrainingProgramSubscription
                        {
                            FullName = strFullName,
                            Email = strEmail,
                            CompanyName = strCompany,
                            Phone = strMobile,
                            JobTitle = strJobTitle,
                            Country = strCountry,
                            DateLocation = dateLocation,
                        };
                        subscription.Save(DomainName);
                        MsgSystem = MessageCard.SuccessfullyMessage("Success", Translation.Translate(dictionary, "Message Has been sent"));
                    }
                    else
                    {
                        MsgSystem = MessageCard.ErrorMessage("Fail", Translation.Translate(dictionary, "Choose a date & place that suits you"));
                    }
                }
                else
                {
                    MsgSystem = MessageCard.ErrorMessage("Fail", MsgSystem);
                }
            }
            catch (Exception ex)
            {
                MsgSystem = MessageCard.ErrorMessage("Fail", ex.Message);
            }
            return this.Content(MsgSystem);
        }
        /// <summary>
        /// Takes the domain to register from the posted "Domain" field rather than the request
        /// host, and hands it to DomainCreator.CreateNginxFile. It does so only for a signed-in
        /// user whose profile has IsSuperAdmin set.
        /// </summary>
        public IActionResult RegisterDomain(IFormCollection form)
        {
            string DomainName = form["Domain"];
            string result = "";
            string sessionId = "";
            UserProfile userProfile = Authentication.GetUserProfile(ref sessionId, this.HttpContext);
            // The permission check comes before any input check, so a caller without rights gets
            // the same FailLoginError whatever domain was posted.
            if (userProfile == null || !userProfile.IsSuperAdmin)
            {
                result = SystemMessages.FailLoginError;
                return this.Content(result, "text/html");
            }
            if (string.IsNullOrEmpty(DomainName))
            {
                result = "Domain can not be empty!";
                return this.Content(result, "text/html");
            }
            if (Uri.CheckHostName(DomainName) != UriHostNameType.Dns)
            {
                result = "Domain is not valid!";
                return this.Content(result, "text/html");
            }
            // Whatever text CreateNginxFile returns, with or without an "Error:" prefix, is sent
            // back unchanged as HTML.
            string nginxResult = DomainCreator.CreateNginxFile(DomainName);

            if (nginxResult.StartsWith("Error:"))
            {
                result = nginxResult;
            }
            else
            {
                result = nginxResult;
            }
            return this.Content(result, "text/html");
        }

        /// <summary>
        /// Follows the same steps as ContactUs, including the optional Phone and Subject and the
        /// form-chosen language, and saves the submission as a Contactus record.
        /// </summary>
        public IActionResult MissingPeople(IFormCollection form)
        {
            string DomainName = HostContext.getDatabaseFromHost(this.HttpContext.Request.Host.Host);
            Dictionary<string, string> dictionary = Translation.GetDocument(HostContext.GetTranslationFilePath(DomainName, form["Language"])).GetTranslationDictionary(ComponentMessages.GetMessageList());

            string MsgSystem = "";
            if (string.IsNullOrEmpty(DomainName))
            {
                return this.Content("Website configuration has a problem!");
            }
            try
            {
                string strFullName = form["FullName"];
                string strEmail = form["Email"];
                string strPhone = form["Phone"];
                string strSubject = form["Subject"];
                string strMessage = form["Message"];
                string strCaptcha = form["captcha"];
                string captchaCode = "";
                bool fieldError = false;

                if (string.IsNullOrEmpty(strFullName))
                {
                    MsgSystem += Translation.Translate(dictionary, "Full Name is Empty") + "<br />";
                    fieldError = true;
                }
                if (string.IsNullOrEmpty(strEmail))
                {
                    MsgSystem += Translation.Translate(dictionary, "Email is Empty") + "<br />";
                    fieldError = true;
                }
                else
                {
                    if (!Collection.IsValidEmail(strEmail))
                    {
                        MsgSystem += Translation.Translate(dictionary, "Please write valid email") + "<br />";
                        fieldError = true;
                    }
                }
                if (string.IsNullOrEmpty(strMessage))
                {
                    MsgSystem += Translation.Translate(dictionary, "Message is Empty") + "<br />";
                    fieldError = true;
                }
                if (this.HttpContext.Session.GetString("CaptchaCode") != null)
                {
                    captchaCode = this.HttpContext.Session.GetString("CaptchaCode");
                }
                // Same exact-match captcha test as ContactUs, against the code stored by
                // CaptchaImage.
                if (string.IsNullOrEmpty(captchaCode) || strCaptcha != captchaCode)
                {
                    MsgSystem += Translation.Translate(dictionary, "Captcha Code is not correct.") + "<br />";
                    fieldError = true;
                }
                if (fieldError == false)
                {
                    Contactus contactus = new Contactus
                    {
                        FullName = strFullName,
                        Email = strEmail,
                        Phone = strPhone,
                        Subject = strSubject,
                        Message = strMessage
                    };
                    contactus.Save(DomainName);
                    MsgSystem = MessageCard.SuccessfullyMessage("Success", Translation.Translate(dictionary, "Message Has been sent"));
                }
                else
                {
                    MsgSystem = MessageCard.ErrorMessage("Fail", MsgSystem);
                }
            }
            catch (Exception ex)
            {
                // Any exception during validation or saving, including from Contactus.Save,
                // becomes a Fail card with the exception's message.
                MsgSystem = MessageCard.ErrorMessage("Fail", ex.Message);
            }
            return this.Content(MsgSystem);
        }
    }
}
