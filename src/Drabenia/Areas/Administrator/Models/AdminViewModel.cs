using Drabenia.Models;
using System.Collections.Generic;

namespace Drabenia.Areas.Administrator.Models
{
    public class AdminViewModel
    {
        public List<PagePermissionViewModel> AdminPages { get; set; }
    }

    public class PagePermissionViewModel
    {
        public Page AdminPage { get; set; }
        /// <summary>
        /// Never null; an empty list makes a link. The sidebar shows four levels only.
        /// </summary>
        public List<PagePermissionViewModel> AdminSubPages { get; set; }
    }
}
