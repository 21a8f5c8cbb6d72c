/*
 * Serves the administrator area's setup, login and page-ordering actions. Each action finds its
 * database from the request's host name through HostContext.getDatabaseFromHost. Installation
 * creates a database for a host that has none and links to two seeding actions, which run only
 * while no UserProfile exists or the caller is a super admin. LoginCheck matches the email and
 * encrypted password, saves a Session record with device and connection details, and passes its
 * SessionCode to Authentication.SetValues. Default, AdminPageSort and the seeding actions later
 * read the profile back through Authentication.GetUserProfile.
 */
using Microsoft.AspNetCore.Mvc;
using Drabenia.Models;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using DrabeniaClassLibrary.Models.Auth;
using Wangkanai.Detection.Services;
using DrabeniaGlobalization;
using Drabenia.Messages;
using Drabenia.Areas.Administrator.Models;
using Drabenia.Areas.Administrator.HtmlModels;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Admin;
using Microsoft.Extensions.Logging;
using System.Linq.Expressions;

namespace Drabenia.Areas.Administrator.Controllers;

public class HomeController : Controller
{
    private readonly ILogger<HomeController> _logger;
    private readonly IWebHostEnvironment _env;
    /// <summary>
    /// Supplies the device, platform, engine, crawler and browser values that LoginCheck copies
    /// into each Session record.
    /// </summary>
    private readonly IDetectionService _detectionService;
    public HomeController(ILogger<HomeController> logger, IWebHostEnvironment env, IDetectionService detectionService)
    {
        _env = env;
        _logger = logger;
        _detectionService = detectionService;
    }

    /// <summary>
    /// A new database is made only when getDatabaseFromHost gives null or empty for this host; a
    /// host that already maps to a database is sent to Login.
    /// </summary>
    public IActionResult Installation()
    {
        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        if (string.IsNullOrEmpty(database))
        {
            string dbname = HostContext.CreateDatabase(Host);
            // CreateDatabase reports failure through its return value, so any result beginning
            // with "Error:" is shown as plain text and no links are offered.
            if (dbname.StartsWith("Error:"))
                return Content(dbname);
            // The links lead to CreateData and CreateDataFromCode, which a fresh database can
            // reach without logging in because it has no UserProfile rows yet.
            string createData = "<li><a href='/Administrator/Home/CreateData'>Click</a> to create data from json files on server</li>";
            string createDataCode = "<li><a href='/Administrator/Home/CreateDataFromCode'>Click</a> to create data from codes on local at design time (also creates json files)</li>";
            return Content($"database {dbname} was created! <ul>{createData} {createDataCode}</ul>", "text/html");
        }
        return RedirectToAction("Login");
    }

    public IActionResult CreateData()
    {
        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        try
        {
            string sessionId = "";
            UserProfile? up = Drabenia.Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);
            // Seeding is open to anyone while the UserProfile count is zero, as it is right after
            // Installation. Once any profile exists, only a logged-in super admin gets past this
            // check; for example, a count of 3 with a non-super-admin or no profile redirects to
            // Login.
            if (Model<UserProfile>.GetCount(database) > 0 && (up == null || !up.IsSuperAdmin))
                return RedirectToAction("Login");
            // Users are created before the JSON data is loaded; an exception from either call is
            // returned as its message text.
            CreateDefaultData.CreateUsers(database);
            CreateDefaultData.CreateDataFromJson(database);
        }
        catch (Exception ex)
        {
            return Content(ex.Message);
        }
        return RedirectToAction("Login");
    }

    public IActionResult CreateDataFromCode()
    {
        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        string sessionId = "";
        UserProfile? up = Drabenia.Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);
        // Same gate as CreateData, but with no try block, so an exception from CreateAllData is
        // not turned into a text response here.
        if (Model<UserProfile>.GetCount(database) > 0 && (up == null || !up.IsSuperAdmin))
            return RedirectToAction("Login");
        CreateDefaultData.CreateAllData(database);
        return RedirectToAction("Login");
    }

    public IActionResult CreateDataFromDatabase()
    {
        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        string sessionId = "";
        UserProfile? up = Drabenia.Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);
        // Same empty-table or super-admin gate as CreateData before CreateJsonFilesFromMigrations
        // runs.
        if (Model<UserProfile>.GetCount(database) > 0 && (up == null || !up.IsSuperAdmin))
            return RedirectToAction("Login");
        CreateDefaultData.CreateJsonFilesFromMigrations(database);
        return RedirectToAction("Login");
    }

    public IActionResult Login()
    {

        // The user counts as logged in when the session holds a non-empty CurrentCookies value, or
        // when the session lacks it but the request carries a ckCurrentCookies cookie; either way
        // the action redirects to Default.
        if (HttpContext.Session.GetString("CurrentCookies") == null)
        {
            if (HttpContext.Request.Cookies.ContainsKey("ckCurrentCookies"))
            {
                return RedirectToAction("Default");
            }
        }
        else
        {
            // A session value that exists but is empty falls through to the login view.
            string CurrentCookies = HttpContext.Session.GetString("CurrentCookies").ToString();
            if (!String.IsNullOrEmpty(CurrentCookies))
            {
                return RedirectToAction("Default");
            }
        }
        return View("/Areas/Administrator/Views/Shared/pages/Login.cshtml");
    }

    public IActionResult Logout()
    {
        // After Terminate ends the authentication state, the redirect uses a fixed area path.
        Drabenia.Areas.Administrator.Models.Authentication.Terminate(HttpContext);
        return Redirect("/Administrator/Home/Login");
    }

    public IActionResult Default()
    {
        string sessionId = "";
        // Without a profile the user goes to Login; otherwise the view gets the profile, the
        // host's database name and the admin pages this user may see.
        UserProfile? up = Drabenia.Areas.Administrator.Models.Authentication.GetUserProfile(ref sessionId, HttpContext);
        if (up == null)
        {
            return RedirectToAction("Login", "Home");
        }
        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        List<PagePermissionViewModel> lst = Drabenia.Areas.Administrator.Models.Authentication.getAdminPagesByPermission(database, up);

        Drabenia.Areas.Administrator.Models.AdminViewModel adminVM = new Drabenia.Areas.Administrator.Models.AdminViewModel()
        {
            UserProfile = up,
            DomainName = database,
            AdminPages = lst
        };

        return View(adminVM);
    }

    /// <summary>
    /// Always answers with an HTML fragment rather than a redirect. Location "1" selects the
    /// admin-area MessageCard, and any other value selects the Drabenia.HtmlModels one.
    /// </summary>
    public IActionResult LoginCheck(string Email, string Password, string RememberMe, string Location)
    {
        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        if (string.IsNullOrEmpty(database))
        {
            return Content("Website configuration has a problem!");
        }
        string message = "";

        // Stored passwords are compared in encrypted form, so Password is encrypted first; the
        // same EncryptedKey is later kept on the Session.
        string EncryptedKey = Drabenia.Areas.Administrator.Models.Collection.EncryptPassword(Password);
        // FirstOrDefault takes the first match if several profiles share the email and encrypted
        // password; no match ends the request with an English error card.
        UserProfile? up = Model<UserProfile>.Get(database, u => u.Email == Email && u.Password == EncryptedKey).FirstOrDefault();
        if (up == null)
        {
            message += MessageCard.ErrorMessage(Translation.GetDocument(HostContext.GetTranslationFilePath(database, "en")).Translate("Error"), "User Not Found or Error Password, please check.");
            return Content(message, "text/html");
        }

        string error = "";

        bool isRemember = false;
        // Only the exact string "true" enables remember-me; "True", "on" or null leave it false.
        if (RememberMe == "true")
        {
            isRemember = true;
        }
        // Error lines build up with <br /> separators, and any non-empty error string skips
        // session creation and becomes the body of the error card.
        if (String.IsNullOrEmpty(Email))
        {
            error += "Please Enter User Name!<br />";
        }
        else if (!Drabenia.Areas.Administrator.Models.Collection.IsValidEmail(Email))
        {
            error += "Not valid email.<br />";
        }
        if (String.IsNullOrEmpty(Password))
        {
            error += "Please Enter your Password!<br />";
        }
        if (String.IsNullOrEmpty(error))
        {
            // Each detection and connection value is stored as its string form; ToString is called
            // directly on LocalIpAddress and RemoteIpAddress, so both must be non-null here.
            DrabeniaClassLibrary.Models.Auth.Session Session = new DrabeniaClassLibrary.Models.Auth.Session
            {
                UserProfile = up,
                DeviceType = _detectionService.Device.Type.ToString(),
                PlatformName = _detectionService.Platform.Name.ToString(),
                PlatformVersion = _detectionService.Platform.Version.ToString(),
                PlatformProcessor = _detectionService.Platform.Processor.ToString(),
                EngineName = _detectionService.Engine.Name.ToString(),
                CrawlerName = _detectionService.Crawler.Name.ToString(),
                CrawlerVersion = _detectionService.Crawler.Version.ToString(),
                CrawlerIsCrawler = _detectionService.Crawler.IsCrawler.ToString(),
                BrowserName = _detectionService.Browser.Name.ToString(),
                BrowserVersion = _detectionService.Browser.Version.ToString(),
                ConnectionId = this.Request.HttpContext.Connection.Id.ToString(),
                LocalIPAddress = this.Request.HttpContext.Connection.LocalIpAddress.ToString(),
                LocalPort = this.Request.HttpContext.Connection.LocalPort.ToString(),
                RemoteIpAddress = this.Request.HttpContext.Connection.RemoteIpAddress.ToString(),
                RemotePort = this.Request.HttpContext.Connection.RemotePort.ToString(),
                Host = this.Request.HttpContext.Request.Host.ToString(),
                Path = this.Request.HttpContext.Request.Path.ToString(),
                Email = up.Email,
                Password = EncryptedKey
            };
            // The record is saved and then reloaded by its SessionId, and SetValues receives the
            // reloaded SessionCode together with the remember flag; GetUserProfile reads that
            // state on later requests.
            Session.Save(database);
            Session = Model<Session>.GetbyId(database, Session.SessionId);


            Drabenia.Areas.Administrator.Models.Authentication.SetValues(Session.SessionCode, isRemember, HttpContext);
            if (Location == "1")
            {
                message = MessageCard.SuccessfullyMessage("Successfully Logged In1", "");
            }
            else
            {
                message = Drabenia.HtmlModels.MessageCard.SuccessfullyMessage("Successfully Logged In2", "");
            }
        }
        else
        {
            if (Location == "1")
            {
                message = MessageCard.ErrorMessage("Error Occurred1", error);
            }
            else
            {
                message = Drabenia.HtmlModels.MessageCard.ErrorMessage("Error Occurred2", error);
            }
        }
        return Content(message, "text/html");
    }



    /// <summary>
    /// Reorders admin pages from the posted IdList and returns an HTML message card.
    /// </summary>
    public IActionResult AdminPageSort(IFormCollection form)
    {
        string SessionId = "";
        string message = "";
        UserProfile? up = Drabenia.Areas.Administrator.Models.Authentication.GetUserProfile(ref SessionId, HttpContext);
        if (up == null)
        {
            return RedirectToAction("Login", "Home");
        }

        string Host = HttpContext.Request.Host.Host;
        string database = HostContext.getDatabaseFromHost(Host);
        List<PagePermissionViewModel> lst = Drabenia.Areas.Administrator.Models.Authentication.getAdminPagesByPermission(database, up);
        List<GroupPermission> userPermissions = Drabenia.Areas.Administrator.Models.Authentication.GetPermissionsbyAdminPage(database, up, "Default");
        // Needs at least one permission on the Default admin page unless the user is a super
        // admin.
        if (userPermissions.Count == 0 && !up.IsSuperAdmin)
        {
            return RedirectToAction("Login", "Home");
        }

        // Messages are translated into the user's Language from the host's translation file.
        Dictionary<string, string> messageList = Translation.GetDocument(HostContext.GetTranslationFilePath(database, up.Language)).GetTranslationDictionary(SystemMessages.GetMessageList());
        string lstIds = form["IdList"];
        if (!string.IsNullOrEmpty(lstIds))
        {
            List<string> lst2 = new List<string>();
            // IdList may hold several comma lists joined by "|". The groups are flattened in
            // order, so "4,2|7" becomes [4, 2, 7] and ordering runs across all groups.
            if (lstIds.Contains("|"))
            {
                var listOfStrings = lstIds.Split("|", StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (var lstItem in listOfStrings)
                {
                    lst2.AddRange(lstItem.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList());
                }
            }
            else
            {
                lst2 = lstIds.Split(",", StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            // OrderBy is the 1-based position in the flattened list: with "4,2|7", page 4 gets 1,
            // page 2 gets 2 and page 7 gets 3. Each page is saved on its own, a repeated id keeps
            // its last position, and a non-numeric id makes Convert.ToInt32 throw.
            int i = 1;
            foreach (string id in lst2)
            {
                AdminPage a = Model<AdminPage>.GetbyId(database, Convert.ToInt32(id));
                a.OrderBy = i;
                a.Save(database);
                i++;
            }

            message += MessageCard.SuccessfullyMessage(Translation.Translate(messageList, "Success"), Translation.Translate(messageList, "Successfully Updated"));
            // The UserLog links the edit to the Session whose SessionCode equals the id filled in
            // by GetUserProfile, and records the route's controller and action names with the raw
            // IdList.
            var log = new UserLog
            {
                Session = DrabeniaORM.Postgresql.Model<DrabeniaClassLibrary.Models.Auth.Session>.Get(database, s => s.SessionCode == SessionId).FirstOrDefault(),
                Title = LogType.Edited.ToString(),
                ControllerName = this.ControllerContext.RouteData.Values["controller"].ToString(),
                ActionName = this.ControllerContext.RouteData.Values["action"].ToString(),
                Parameters = lstIds
            };
            log.Save(database);
        }
        else
        {
            // An empty or missing IdList changes no page and writes no log.
            message += MessageCard.ErrorMessage(Translation.Translate(messageList, "Fail"), Translation.Translate(messageList, "Failed! Order of List does not changed!"));
        }
        return Content(message, "text/html");
    }
}
