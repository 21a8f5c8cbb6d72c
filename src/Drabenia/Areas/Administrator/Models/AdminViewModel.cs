/*
 * A data holder for an administrator view, carrying the domain name, the user's profile, permitted
 * pages and group permissions, a filter, a message, a list of arbitrary models and uploaded files.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;

namespace Drabenia.Areas.Administrator.Models
{
	public class AdminViewModel
    {
		/// <summary>
		/// Creates three lists empty so views can loop over them without null checks; UserProfile,
		/// FilterView and postedFiles stay null until set.
		/// </summary>
		public AdminViewModel()
        {
			this.AdminPages = new List<PagePermissionViewModel>();
			this.ModelList = new List<object>();

			this.AdminPagePermissions = new List<GroupPermission>();
        }

		public string DomainName { get; set; }
		public UserProfile UserProfile { get; set; }
		public List<PagePermissionViewModel> AdminPages { get; set; }

		/// <summary>
		/// Holds items of any type, so readers must cast each entry.
		/// </summary>
		public List<object> ModelList { get; set; }

		public FilterViewModel FilterView { get; set; }
		public string MoreMessage { get; set; }

		public List<GroupPermission> AdminPagePermissions { get; set; }

		public List<IFormFile> postedFiles { get; set; }
	} // End Of Class
} // End Of Namespace
