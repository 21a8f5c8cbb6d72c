/*
 * One node of an admin page tree: a page, the group permissions attached to it, and its child
 * nodes, with both lists created empty by the constructor.
 */
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using System.Collections.Generic;

namespace Drabenia.Areas.Administrator.Models
{
    public class PagePermissionViewModel
    {
        public PagePermissionViewModel()
        {
            GroupPermissions = new List<GroupPermission>();
            AdminSubPages = new List<PagePermissionViewModel>();
        }

        public AdminPage AdminPage { get; set; }
        public List<GroupPermission> GroupPermissions { get; set; }
        /// <summary>
        /// Never null; an empty list makes a link. The sidebar shows four levels only.
        /// </summary>
        public List<PagePermissionViewModel> AdminSubPages { get; set; }
    }
}
