/*
 * Builds HTML card fragments for operation feedback, with the given title filling the h4 heading
 * and the message filling the paragraph through the string.Format placeholders {0} and {1}. Each
 * card ends with a hidden element with id Result that states the outcome.
 */
namespace Drabenia.HtmlModels
{
    public static class MessageCard
    {
        public static string SuccessfullyMessage(string Title, string Message)
        {
            return string.Format(
                "<div class='success-message'>" +
                    "<div class='card-body'>" +
                        "<h4 class='card-title'>{0}</h4>" +
                        "<p class='card-text'>{1}</p>" +
                    "</div>" +
                    "<div id='Result' hidden>Success</div>" +
                "</div>",Title,Message);
        }

        /// <summary>
        /// Same layout as the success card, but with the error-message class and Error in the
        /// hidden Result element.
        /// </summary>
        public static string ErrorMessage(string Title, string Message)
        {
            return string.Format(
                "<div class='error-message'>" +
                    "<div class='card-body'>" +
                        "<h4 class='card-title'>{0}</h4>" +
                        "<p class='card-text'>{1}</p>" +
                    "</div>" +
                    "<div id='Result' hidden>Error</div>" +
                "</div>", Title, Message);
        }

    }
}
