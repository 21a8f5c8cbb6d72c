/*
 * Both methods return the same card markup, green for success and red for error, plus a hidden
 * element with id Result whose text, Success or Error, lets the outcome be read from the returned
 * HTML.
 */
namespace Drabenia.Areas.Administrator.HtmlModels
{
    public static class MessageCard
    {
        public static string SuccessfullyMessage(string Title, string Message)
        {
            return $"<div class='card p-2 bg-success text-white'><div class='card-body'><h4 class='card-title'>{Title}</h4><p class='card-text'>{Message}</p></div><div id='Result' hidden>Success</div></div>";
        }

        public static string ErrorMessage(string Title, string Message)
        {
            return $"<div class='card p-2 bg-danger text-white'><div class='card-body'><h4 class='card-title'>{Title}</h4><p class='card-text'>{Message}</p></div><div id='Result' hidden>Error</div></div>";
        }

    }
}
