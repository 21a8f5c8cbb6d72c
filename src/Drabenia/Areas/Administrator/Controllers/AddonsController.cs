/*
 * Four actions serve paged, searchable admin list pages over article, training program and banner
 * records, each rendered through an AdminViewModel. Every action takes the same path: resolve the
 * signed-in user profile, derive a name from the request host and pass it to each lookup, check
 * page permissions, then load every record of the type, optionally filter by title, sort
 * descending by OrderBy and cut out one page in memory. Page numbers are zero-based, and
 * MoreMessage tells the view whether another page remains. No state is kept between requests, so
 * each call reloads the full list.
 */
using Microsoft.AspNetCore.Mvc;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Addons.MediaPress;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using Microsoft.Extensions.Primitives;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Models;

namespace Drabenia.Areas.Administrator.Controllers
{
    public class AddonsController : Controller
    {
        #region Articles
        /// <summary>
        /// CurrentPageNo and CountPerPage default to 0 when absent from the request, which selects
        /// the first page of ten records.
        /// </summary>
        public IActionResult Articles(int CurrentPageNo, int CountPerPage, string SearchText)
        {
            // GetUserProfile fills message by reference; a null profile means no signed-in user,
            // so the action redirects to the login page before touching any data.
            string message = "";
            UserProfile userProfile = Authentication.GetUserProfile(ref message, HttpContext);
            if (userProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            // The host-derived name becomes the first argument of every later lookup, so requests
            // to different host names read through different values.
            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var adminPages = Authentication.getAdminPagesByPermission(domainName, userProfile);
            var userPermissions = Authentication.GetPermissionsbyAdminPage(domainName, userProfile, "Articles");
            // A user with no permissions on this page is sent to login, but a super admin passes
            // even with an empty permission list.
            if (userPermissions.Count == 0 && !userProfile.IsSuperAdmin)
            {
                return RedirectToAction("Login", "Home");
            }

            AdminViewModel adminViewModel = new AdminViewModel
            {
                UserProfile = userProfile,
                AdminPages = adminPages,
                AdminPagePermissions = userPermissions,
                DomainName = domainName,
            };

            // A page size of 0 falls back to 10, because Take(0) would always return an empty
            // page.
            int perPageCount = CountPerPage == 0 ? 10 : CountPerPage;
            // The page number is zero-based, so page 2 with 10 per page skips 20 records and shows
            // records 21 to 30.
            int skipCount = CurrentPageNo * perPageCount;
            // This default stands unless the check below finds the current page reaches the end of
            // the list.
            adminViewModel.MoreMessage = "Continue";

            #region Article Lists
            // The full list is fetched on every request, and sorting, filtering and paging all
            // happen in memory afterwards.
            var articleList = Model<Article>.Get(domainName);
            List<Article> pageArticles = new List<Article>();

            if (string.IsNullOrEmpty(SearchText)) // if not searching
            {
                pageArticles = articleList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }
            else
            {
                // Reassigning the filtered list matters: the end-of-list check below must count
                // only matching titles, not every article. Matching ignores case, so "news" finds
                // "Weekly News".
                articleList = articleList.Where(a => a.ArticleTitle.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                pageArticles = articleList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }

            // With 25 records and 10 per page, page 0 gives 10 >= 25, so "Continue"; page 2 gives
            // 30 >= 25, so "Finished". With exactly 20 records, page 1 gives 20 >= 20 and also
            // finishes. An empty list finishes on page 0.
            if ((CurrentPageNo + 1) * perPageCount >= articleList.Count)
            {
                adminViewModel.MoreMessage = "Finished";
            }

            // The view receives at most perPageCount records, already ordered with the highest
            // OrderBy first.
            adminViewModel.ModelList.AddRange(pageArticles);

            #endregion

            return View(adminViewModel);
        }
        #endregion

        #region Training Programs
        /// <summary>
        /// Follows the same path as Articles, over training program records and with its own
        /// permission key.
        /// </summary>
        public IActionResult TrainingPrograms(int CurrentPageNo, int CountPerPage, string SearchText)
        {
            string message = "";
            UserProfile userProfile = Authentication.GetUserProfile(ref message, HttpContext);
            if (userProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var adminPages = Authentication.getAdminPagesByPermission(domainName, userProfile);
            // Permissions are looked up under this action's own page key, so article rights alone
            // do not open this page.
            var userPermissions = Authentication.GetPermissionsbyAdminPage(domainName, userProfile, "TrainingPrograms");
            if (userPermissions.Count == 0 && !userProfile.IsSuperAdmin)
            {
                return RedirectToAction("Login", "Home");
            }

            AdminViewModel adminViewModel = new AdminViewModel
            {
                UserProfile = userProfile,
                AdminPages = adminPages,
                AdminPagePermissions = userPermissions,
                DomainName = domainName,
            };

            int perPageCount = CountPerPage == 0 ? 10 : CountPerPage;
            int skipCount = CurrentPageNo * perPageCount;
            adminViewModel.MoreMessage = "Continue";

            #region Training Programs
            var trainingProgramList = Model<DrabeniaClassLibrary.Models.Addons.TrainingPrograms.TrainingProgram>.Get(domainName);
            List<DrabeniaClassLibrary.Models.Addons.TrainingPrograms.TrainingProgram> pageTrainingPrograms = new ();

            if (string.IsNullOrEmpty(SearchText)) // if not searching
            {
                pageTrainingPrograms = trainingProgramList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }
            else
            {
                // The search matches against ProgramTitle. As with articles, the filtered list
                // replaces the full one so the count below reflects matches only.
                trainingProgramList = trainingProgramList.Where(a => a.ProgramTitle.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                pageTrainingPrograms = trainingProgramList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }

            // Uses the same zero-based end-of-list rule as Articles, here applied to training
            // programs.
            if ((CurrentPageNo + 1) * perPageCount >= trainingProgramList.Count)
            {
                adminViewModel.MoreMessage = "Finished";
            }

            adminViewModel.ModelList.AddRange(pageTrainingPrograms);

            #endregion

            return View(adminViewModel);
        }
        #endregion

        #region Banners
        /// <summary>
        /// Follows the same path as Articles, over banner records and with the Banners permission
        /// key.
        /// </summary>
        public IActionResult Banners(int CurrentPageNo, int CountPerPage, string SearchText)
        {
            string message = "";
            UserProfile userProfile = Authentication.GetUserProfile(ref message, HttpContext);
            if (userProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var adminPages = Authentication.getAdminPagesByPermission(domainName, userProfile);
            var userPermissions = Authentication.GetPermissionsbyAdminPage(domainName, userProfile, "Banners");
            if (userPermissions.Count == 0 && !userProfile.IsSuperAdmin)
            {
                return RedirectToAction("Login", "Home");
            }

            AdminViewModel adminViewModel = new AdminViewModel
            {
                UserProfile = userProfile,
                AdminPages = adminPages,
                AdminPagePermissions = userPermissions,
                DomainName = domainName,
            };

            int perPageCount = CountPerPage == 0 ? 10 : CountPerPage;
            int skipCount = CurrentPageNo * perPageCount;
            adminViewModel.MoreMessage = "Continue";

            #region Banners
            var bannerList = Model<Banner>.Get(domainName);
            List<Banner> pageBanners = new List<Banner>();

            if (string.IsNullOrEmpty(SearchText)) // if not searching
            {
                pageBanners = bannerList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }
            else
            {
                // Only BannerTitle is searched, and case is ignored.
                bannerList = bannerList.Where(a => a.BannerTitle.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                pageBanners = bannerList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }

            // If the search leaves 7 banners, page 0 at 10 per page gives 10 >= 7 and reports
            // "Finished" at once.
            if ((CurrentPageNo + 1) * perPageCount >= bannerList.Count)
            {
                adminViewModel.MoreMessage = "Finished";
            }

            adminViewModel.ModelList.AddRange(pageBanners);

            #endregion

            return View(adminViewModel);
        }
        #endregion

        #region MissingPeopleList
        /// <summary>
        /// Takes the same paging and search parameters as the other actions and follows their path
        /// through authentication, permission check, filtering and paging.
        /// </summary>
        public IActionResult MissingPeopleList(int CurrentPageNo, int CountPerPage, string SearchText)
        {
            string message = "";
            // The login redirect for a missing profile happens before any host lookup or data
            // read.
            UserProfile userProfile = Authentication.GetUserProfile(ref message, HttpContext);
            if (userProfile == null)
            {
                return RedirectToAction("Login", "Home");
            }

            string domainName = HostContext.getDatabaseFromHost(HttpContext.Request.Host.Host);
            var adminPages = Authentication.getAdminPagesByPermission(domainName, userProfile);
            var userPermissions = Authentication.GetPermissionsbyAdminPage(domainName, userProfile, "Articles");
            if (userPermissions.Count == 0 && !userProfile.IsSuperAdmin)
            {
                return RedirectToAction("Login", "Home");
            }

            AdminViewModel adminViewModel = new AdminViewModel
            {
                UserProfile = userProfile,
                AdminPages = adminPages,
                AdminPagePermissions = userPermissions,
                DomainName = domainName,
            };

            // Uses the same page-size fallback to 10 and the same zero-based skip as the other
            // actions.
            int perPageCount = CountPerPage == 0 ? 10 : CountPerPage;
            int skipCount = CurrentPageNo * perPageCount;
            adminViewModel.MoreMessage = "Continue";

            #region Article Lists
            var articleList = Model<Article>.Get(domainName);
            List<Article> pageArticles = new List<Article>();

            if (string.IsNullOrEmpty(SearchText)) // if not searching
            {
                pageArticles = articleList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }
            else
            {
                articleList = articleList.Where(a => a.ArticleTitle.Contains(SearchText, StringComparison.OrdinalIgnoreCase)).ToList();
                pageArticles = articleList.OrderByDescending(a => a.OrderBy).Skip(skipCount).Take(perPageCount).ToList();
            }

            // Compares against the filtered count when a search text is given and against the full
            // count otherwise.
            if ((CurrentPageNo + 1) * perPageCount >= articleList.Count)
            {
                adminViewModel.MoreMessage = "Finished";
            }

            adminViewModel.ModelList.AddRange(pageArticles);

            #endregion

            return View(adminViewModel);
        }
        #endregion
    }



}
