/*
 * Holds the site's user-facing texts as public string constants, grouped by feature: success and
 * error notices, labels for sections, banners, articles, pages, groups, users and training
 * programs, and validation failures. GetMessageList uses reflection to gather every constant of
 * this class and of its direct base class into one list of raw strings. Some texts carry a {0}
 * placeholder and must go through string.Format before display, but the list returns them
 * unformatted. Because they are const, callers in other assemblies compile the text into their own
 * code, so changing a value needs those callers rebuilt.
 */
using Drabenia.Models;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Drabenia.Messages
{
    /// <summary>
    /// Derives from CommonMessages so that GetMessageList can read the base class's public fields
    /// as a second source; every public field on either class has to be a constant for that method
    /// to work.
    /// </summary>
    public class SystemMessages : CommonMessages
    {
        /// <summary>
        /// A short heading followed by the three outcome texts for create, update and delete
        /// operations.
        /// </summary>
        public const string SuccessTitle = "Success";
        public const string SuccessAdded = "Successfully Added";
        public const string SuccessUpdate = "Successfully Updated";
        public const string SuccessDelete = "Successfully Deleted";

        /// <summary>
        /// Error heading and generic failure texts; ErrorUpload asks the user to act rather than
        /// only reporting the failure.
        /// </summary>
        public const string ErrorTitle = "Error";
        public const string ErrorConfiguration = "Website configuration has a problem!";
        public const string ErrorUnexpected = "An unexpected error has occurred!";
        public const string ErrorServer = "A server error has occured!";
        public const string ErrorUpload = "Please, Correct the upload file error!";

        public const string NotFoundRecord = "No records was founded";

        /// <summary>
        /// Labels for section screens, worded as titles rather than sentences.
        /// </summary>
        public const string SectionAdd = "Add Section";
        public const string Sections = "Sections";
        public const string SectionEdit = "Edit Section";
        public const string SectionUpdateLogo = "Update Logo";

        /// <summary>
        /// Banner labels come first, then the Fail-prefixed texts that report a missing title,
        /// image or record, or a title still to be entered.
        /// </summary>
        public const string Banners = "Banners";
        public const string BannerAdd = "Add Banner";
        public const string BannerEdit = "Edit Banner";
        public const string BannerTitle = "Banner Title";
        public const string BannerImage = "Banner Image";
        public const string BannerStart = "Date Start";
        public const string BannerEnd = "Date End";
        public const string FailBannerTitleEmpty = "Banner Title Is Empty!";
        public const string FailBannerPathEmpty = "Banner Image was not uploaded!";
        public const string FailBannerNotExist = "Banner does not exist!";
        public const string FailBannerEnterFirstTitle = "Please, Firstly Enter Banner Title!";

        /// <summary>
        /// General failure texts, mostly about login and user account input; most Fail-prefixed
        /// constants in the class are validation or refusal texts.
        /// </summary>
        public const string FailTitle = "Fail";
        public const string FailDeleted = "Failed! Error Deleted!";
        public const string FailLoginError = "Failed! Please, Refresh Page and Login!";
        public const string FailUserNameEmpty = "User Name Is Empty!";
        public const string FailEmailEmpty = "Email Is Empty!";
        public const string FailPasswordEmpty = "Password Is Empty!";
        public const string FailEmailExists = "Email Is Already exists!";
        public const string FailUserNameExists = "User Name Is Already exists!";
        /// <summary>
        /// These two texts hold a {0} slot for the section name, e.g.
        /// string.Format(FailSectionNameExist, "News") gives "Section News is already exist!".
        /// </summary>
        public const string FailSectionExist = "Section {0} has already had same page.";
        public const string FailSectionNameExist = "Section {0} is already exist!";

        /// <summary>
        /// Article screen labels followed by article validation texts for title, tags, images,
        /// pages, comments, parts and text.
        /// </summary>
        public const string ArticleAdd = "Add Article";
        public const string ArticleEdit = "Edit Article";
        public const string ArticleComments = "Article Comments";
        public const string ArticleTags = "Article Tags";
        public const string ArticleParts = "Article Parts";
        public const string ArticleImages = "Article Images";
        public const string ArticlePartType = "Part Type";
        public const string ArticleText = "Article Text";
        public const string FailArticleTitleEmpty = "Article Title is Empty";
        public const string FailArticleExists = "This article is already exists";
        public const string FailArticleNotExists = "This article does not exist";
        /// <summary>
        /// Has the same text as FailArticleNotExists, so GetMessageList yields that string twice.
        /// </summary>
        public const string FailArticleTextTag = "This article does not exist";
        public const string FailArticleTextTagExists = "This tag is already exist";
        public const string FailArticleTextTagNotExists = "This tag is not exist";
        public const string FailArticleTextTagEmpty = "Tag is empty";
        public const string FailArticleImageEmpty = "Please select an image";
        public const string FailArticleImageNotExists = "This image is not exist";
        public const string FailArticlePageNull = "Please select a Page";
        public const string FailArticlePageExists = "This page is already exist in this article";
        public const string FailArticlePageNotExists = "This page is not exist";
        public const string FailArticleCommentNotExists = "This comment is not exist";
        public const string FailArticleNotAllowedImageExtension = "Image Extension is Not AllowedImage";
        public const string FailArticleTextPartNotExists = "This part is not exist";
        public const string FailArticleText = "Text is empty";

        /// <summary>
        /// Group texts; FailGroupAdd holds a label, "Add New Group", not a failure text, despite
        /// its prefix.
        /// </summary>
        public const string FailGroupAlreadyExists = "Group already exists!";
        public const string FailGroupChoose = "Please, Choose Group!";
        public const string FailGroupUserChoose = "Failed! Please, Choose User!";
        public const string FailGroupAdd = "Add New Group";

        public const string FailListOrder = "Failed! Order of List does not changed!";

        /// <summary>
        /// Password change checks, with one text per empty field plus the mismatch and strength
        /// failures.
        /// </summary>
        public const string FailCurrentPassword = "Please Enter The Current Password";
        public const string FailNewPassword = "Please Enter New Password";
        public const string FailConfirmPassword = "Please Enter Confirm Password";
        public const string FailNewPasswordConfirm = "New Password and Confirm Password are not the same";
        public const string FailNotStrongEnough = "Password is not strong enough";

        public const string FailTranslationStatementExists = "Statement already exists";
        public const string FailTranslationObjectNotFound = "Translation object doesn't found";
        public const string FailTranslationNoTranslation = "Translation can't be added or updated without translation!";

        /// <summary>
        /// Both need string.Format with the taken value; string.Format(FailUserNameUsed, "admin")
        /// gives "User Name: admin has been already used by another user!".
        /// </summary>
        public const string FailUserNameUsed = "User Name: {0} has been already used by another user!";
        public const string FailEmailUsed = "Email: {0} has been already used by another user!";

        /// <summary>
        /// Same text as FailTranslationStatementExists; both appear in GetMessageList.
        /// </summary>
        public const string FailStatementExists = "Statement already exists";

        public const string FailTemplateSettingNotExist = "Template Setting is not exist";
        public const string FailTemplateLayoutNotExist = "This Template doesn't contain the selected Layout";

        /// <summary>
        /// Display labels for two-state values, each pair naming the true case first.
        /// </summary>
        public const string Fixed = "Fixed";
        public const string NONFixed = "Non-Fixed";

        public const string Active = "Active";
        public const string Passive = "Passive";

        public const string Default = "Default";
        public const string NONDefault = "Non-Default";

        public const string Enabled = "Enabled";
        public const string Disabled = "Disabled";

        /// <summary>
        /// Page screen labels and the missing-page failure text.
        /// </summary>
        public const string PageAdd = "Add Page";
        public const string PageEdit = "Edit Page";
        public const string PageShowDetail = "Show Detail Pages";
        public const string PageShowNormal = "Show Normal Pages";
        public const string FailPageNotExists = "The Page is not exist";

        public const string UserAdd = "Add User";

        /// <summary>
        /// Training program texts follow the article pattern, adding dates, day counts, locations,
        /// subscriptions, cities and an annual plan.
        /// </summary>
        public const string TrainingProgramAdd = "Add Training Program";
        public const string TrainingProgramEdit = "Edit Training Program";
        public const string TrainingProgramTags = "Training Program Tags";
        public const string TrainingProgramSubscriptions = "Training Program Subscriptions";
        public const string TrainingProgramPages = "Training Program Pages";
        public const string TrainingProgramImages = "Training Program Images";
        public const string TrainingProgramParts = "Training Program Parts";
        public const string TrainingProgramLocations = "Training Program Locations";
        public const string TrainingProgramPage = "Training Program Page";
        public const string TrainingProgramPartType = "Part Type";
        public const string TrainingProgramText = "Training Program Text";
        public const string TrainingProgramStartDate = "Program Start Date";
        public const string TrainingProgramEndDate = "Program End Date";
        public const string TrainingProgramNumberDays = "Program Number of Days";
        public const string TrainingProgramDate = "Training Program Date";
        public const string TrainingProgramLocation = "Training Program Location";
        public const string TrainingProgramCreatePlan = "Training Program Create Annual Plan";
        public const string FailTrainingProgramTitleEmpty = "Training Program Title is Empty";
        public const string FailTrainingProgramExists = "This Training Program is already exists";
        public const string FailTrainingProgramNotExists = "This Training Program does not exist";
        /// <summary>
        /// From here many texts repeat the article ones word for word, e.g. "Tag is empty", so the
        /// collected list contains each such text once per constant.
        /// </summary>
        public const string FailTrainingProgramTextTag = "This Training Program does not exist";
        public const string FailTrainingProgramTextTagExists = "This tag is already exist";
        public const string FailTrainingProgramTextTagNotExists = "This tag is not exist";
        public const string FailTrainingProgramTextTagEmpty = "Tag is empty";
        public const string FailTrainingProgramImageEmpty = "Please select an image";
        public const string FailTrainingProgramImageNotExists = "This image is not exist";
        public const string FailTrainingProgramPageNull = "Please select a Page";
        public const string FailTrainingProgramPageExists = "This page is already exist in this Training Program";
        public const string FailTrainingProgramPageNotExists = "This page is not exist";
        public const string FailTrainingProgramSubscriptionNotExists = "This subscription is not exist";
        public const string FailTrainingProgramTextPartNotExists = "This part is not exist";
        public const string FailTrainingProgramText = "Text is empty";
        /// <summary>
        /// Selection and date checks; the List variants ask for at least one item.
        /// </summary>
        public const string FailTrainingProgramCityNull = "Please select a City";
        public const string FailTrainingProgramListNull = "Please select at least one Program";
        public const string FailTrainingProgramCityListNull = "Please select at least one City";
        public const string FailTrainingProgramStartDateNull = "Training Program Start Date is Empty!";
        public const string FailTrainingProgramEndDateNull = "Training Program End Date is Empty!";
        public const string FailTrainingProgramNumberDaysNull = "Training Program Number of Days is Empty!";
        public const string FailTrainingProgramDateLocationNotExists = "Date & Location of Training Program is not exist";

        /// <summary>
        /// Generic file upload failures, not tied to articles or training programs.
        /// </summary>
        public const string FailNotAllowedFileExtension = "File extension is not allowed";
        public const string FailUploadFile = "File upload failed!";

        public const string GroupPermissions = "Group Permissions";
        public const string GroupEdit = "Edit Group";
        public const string GroupName = "Group Name";

        public const string WidgetsEdit = "Edit Widget";

        /// <summary>
        /// Heading and text for a denied page view.
        /// </summary>
        public const string PermissionTitle = "Attention";
        public const string PermissionRight = "You have no right to view this page!";

        /// <summary>
        /// Generic fallback text that gives no error details.
        /// </summary>
        public const string ExceptionMSG = "An error has occurred, please contact site administrator.";

        /// <summary>
        /// Collects the raw values of all public fields of SystemMessages and of CommonMessages,
        /// keeping duplicates and leaving placeholders as {0}. Type.GetFields() without binding
        /// flags returns public static and instance fields but no inherited static ones, hence the
        /// second loop over BaseType; classes further up are not read. Each call builds a new list,
        /// so callers may change it freely.
        /// </summary>
        public static List<string> GetMessageList()
        {
            var Messages = new List<string>();

            // These are the declared constants of this class; reflection does not promise
            // declaration order, so the list order is not fixed.
            foreach (FieldInfo info in typeof(SystemMessages).GetFields())
            {
                // GetRawConstantValue works only on literal fields; a public static readonly or
                // instance field here would throw InvalidOperationException.
                Messages.Add(info.GetRawConstantValue().ToString());
            }
            // Reaches the constants of CommonMessages, which the first loop skips because they are
            // inherited statics.
            foreach (FieldInfo info in typeof(SystemMessages).BaseType.GetFields())
            {
                // The same constant-only rule applies to every public field of the base class.
                Messages.Add(info.GetRawConstantValue().ToString());
            }

            return Messages;
        }

    }
}
