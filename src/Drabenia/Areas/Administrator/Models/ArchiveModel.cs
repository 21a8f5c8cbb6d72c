/*
 * Describes the header of an admin archive panel: its title, data id, CSS classes and buttons. The
 * constructor creates the button list empty.
 */
using System.Collections.Generic;

namespace Drabenia.Areas.Administrator.Models
{
	public class ArchiveModel
    {
		public ArchiveModel()
        {
			this.Buttons = new List<ButtonModel>();
        }
		public string Title { get; set; }
		public string DataId { get; set; }
		public string HeaderCssClass { get; set; }
		public string TitleCssClass { get; set; }
		public List<ButtonModel> Buttons { get; set; }
	} // End Of Class
} // End Of Namespace
