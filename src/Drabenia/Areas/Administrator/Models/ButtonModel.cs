/*
 * Describes one button in an admin view: its caption, CSS class and jQuery element id.
 */
namespace Drabenia.Areas.Administrator.Models
{
	public class ButtonModel
    {
		public string Title { get; set; }
		public string CssClass { get; set; }
		public string JqueryId { get; set; }
	} // End Of Class
} // End Of Namespace
