/*
 * Extends the shared interface strings with labels, messages and detail-page paths for site
 * components, and gathers every constant of both classes into one list of strings. GetMessageList
 * reads this class's public fields and then those of its direct base, CommonMessages, through
 * reflection, taking each raw constant value and converting it to a string. The list keeps
 * duplicates and whatever order reflection reports.
 */
using System.Collections.Generic;

namespace Drabenia.Messages
{
    /// <summary>
    /// Inheriting lets callers reach both sets of constants through this class name, for example
    /// ComponentMessages.Cancel.
    /// </summary>
    public class ComponentMessages : CommonMessages
    {
        /// <summary>
        /// These are relative paths starting with a slash rather than display text, yet
        /// GetMessageList still returns them with the other strings.
        /// </summary>
        public const string ArticleDetailUrl = "/article-details";
        public const string UserDetailUrl = "/user-details";
        public const string ProgramDetailUrl = "/program-details";


        public const string SiteName = "Site Name";

        public const string RegistrationDetails = "Details and Registeration";

        public const string RegistrationMessage = "To register, please fill out the form and click Register Now";
        public const string RegistrationChooseMessage = "Choose a date & place that suits you";

        public const string EmailUs = "Email Us";

        public const string ArticlesByAuthor = "Articles By Author";

        public const string YourEmail = "Your Email";

        public const string FirstName = "First Name";

        public const string LastName = "Last Name";

        public const string MiddleName = "Middle Name";

        public const string YourName = "Your Name";

        public const string FullName = "Full Name";

        public const string YourPhone = "Your Phone";

        public const string Subject = "Subject";

        public const string Message = "Message";

        public const string SubmitForm = "Submit";

        public const string AnswerHere = "Answer Here";

        public const string Company = "Company";

        public const string Mobile = "Mobile";

        public const string JobTitle = "JobTitle";

        public const string Country = "Country";

        public const string City = "City";

        public const string Captcha = "Captcha";

        public const string CaptchaCode = "Captcha Code";

        public const string Convening = "Convening Date";

        public const string StartingDate = "Starting Date";

        public const string EndingDate = "Ending Date";

        public const string DisappearanceDate = "Disappearance Date";

        public const string Languages = "Languages";

        public const string Gender = "Gender";

        public const string Photo = "Photo";

        public const string PageNotFound = "This Page is not found";

        public const string MessageSent = "Message Has been sent";

        public const string ArticleEmpty = "Article is Empty";

        public const string CommentEmpty = "Comment is Empty";

        public const string MessageEmpty = "Message is Empty";

        public const string WritePhone = "Write your Phone Number here!";

        public const string Example = "ex";

        public const string ExampleEmail = "contact@sitemaker.example";

        public const string Add = "Add";

        public const string SendComment = "Send Comment";

        public const string PleaseRegister = "Please register or sign in to leave a comment";

        public const string DropMessage = "Drop us a message for any query";

        public const string RememberMe = "Remember Me";

        public const string ForgotPassword = "Forgot my password?";

        public const string Register = "Register";

        public const string RegisterNow = "Register Now";

        public const string Reset = "Reset";

        public const string LogNow = "Log In Now";

        public const string SignIn = "Sign In";

        public const string NotMember = "Not a member?";
        
        public const string RequiredField = "required";

        /// <summary>
        /// A new list is built on each call, so callers may change the result without affecting
        /// later calls.
        /// </summary>
        public static List<string> GetMessageList()
        {
            List<string> messages = new List<string>();
            //get current class fields
            var childFieldsInfo = typeof(ComponentMessages).GetFields();
            // Type.GetFields without binding flags leaves out static fields inherited from a base
            // class, so the base constants are read separately here; only the direct base is read,
            // so constants of any class above CommonMessages would not be collected.
            var baseFieldsInfo = typeof(ComponentMessages).BaseType.GetFields();
            foreach (var fieldInfo in childFieldsInfo)
            {
                // GetRawConstantValue works only on constant fields and throws
                // InvalidOperationException for any other public field, so adding a non-const
                // public field here or in CommonMessages makes the whole call fail.
                messages.Add(fieldInfo.GetRawConstantValue().ToString());
            }
            //base class fields
            foreach (var fieldInfo in baseFieldsInfo)
            {
                // Base values are appended after all of this class's values, so indexes do not
                // follow declaration order across the two classes; with SubmitForm and the
                // inherited Submit, "Submit" appears twice.
                messages.Add(fieldInfo.GetRawConstantValue().ToString());
            }
            return messages;
        }
    }
}
