/*
 * Carries the addon data an administrator view shows for one page: its widgets, the addons, their
 * files and sub-files, and the page id.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;

namespace Drabenia.Areas.Administrator.Models
{
	public class AddonViewModel
    {
		/// <summary>
		/// Creates three of the lists empty so a view can loop over them at once, but leaves
		/// AddonSubFiles null until something assigns it.
		/// </summary>
		public AddonViewModel()
        {
			this.AddonFiles = new List<AddonFile>();
			this.Addons = new List<Addon>();
			this.PageWidgets = new List<AddonPage>();
        }
		public List<AddonPage> PageWidgets { get; set; }
		public List<Addon> Addons { get; set; }
		public List<AddonFile> AddonFiles { get; set; }
		public List<AddonSubFile> AddonSubFiles { get; set; }
		public int PageId { get; set; }
	} // End Of Class
} // End Of Namespace
