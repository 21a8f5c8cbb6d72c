/*
 * Holds fixed English interface strings as public constants, which ComponentMessages inherits and
 * whose GetMessageList reads back by reflection as one list. Because they are const, each value is
 * copied into the code that uses it at compile time, so a changed value reaches other assemblies
 * only when those are rebuilt.
 */
namespace Drabenia.Messages
{
    /// <summary>
    /// Every member must stay a public constant: GetMessageList calls GetRawConstantValue on each
    /// public field of this class, and that call throws for a field that is not a constant.
    /// </summary>
    public class CommonMessages
    {
        /// <summary>
        /// These two constants are public fields like the rest, so GetMessageList returns their
        /// values among the messages.
        /// </summary>
        public const string UserEmail1 = "contact@sitemaker.example";
        public const string UserPassword1 = "YOUR_PASSWORD";

        public const string Loading = "Loading";
        public const string More = "More";
        
        public const string By = "By";

        public const string ReadMore = "Read More";

        public const string From = "From";

        public const string To = "To";

        public const string PostedOn = "Posted On";

        public const string PostedBy = "Posted By";

        public const string CallUs = "Call Us";

        public const string Tel = "Tel.";

        /// <summary>
        /// ComponentMessages.SubmitForm holds the same text, so GetMessageList returns "Submit"
        /// twice.
        /// </summary>
        public const string Submit = "Submit";

        public const string Save = "Save";

        public const string Cancel = "Cancel";

        public const string Filter = "Filter";

        public const string Tags = "Tags";

        public const string Groups = "Groups";

        public const string GroupName = "Group Name";

        public const string GroupEdit = "Edit Group";

        public const string Manage = "Manage";

        public const string Pages = "Pages";

        public const string Actions = "Actions";

        public const string Addons = "Addons";

        public const string Articles = "Articles";

        public const string TrainingPrograms = "Training Programs";

        public const string Logs = "Logs";

        public const string Logout = "Logout";

        public const string Title = "Title";

        public const string Id = "Id";

        public const string Path = "Path";

        public const string Search = "Search";

        public const string PleaseSelect = "Please Select";

        public const string Domain = "Domain";

        public const string Email = "Email";

        public const string Password = "Password";

        public const string PasswordConfirm = "Confirm Password";

        public const string ServerName = "Server Name";

        public const string Products = "Products";

        public const string DeleteConfirmMessage = "Are you sure you want to delete?";

        public const string FullNameEmpty = "Full Name is Empty";

        public const string EmailEmpty = "Email is Empty";

        public const string MobileEmpty = "Mobile is Empty";

        public const string EmailNotValid = "Please write valid email";

        public const string CaptchaNotCorrect = "Captcha Code is not correct.";
    }
}
