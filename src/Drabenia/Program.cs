/*
 * Configures and starts the web app. It sets the database connection string and registers MVC with
 * area-by-namespace routing and sessions. It then builds a pipeline in which a path rewrite runs
 * before static files from wwwroot, node_modules and the uploads root, followed by routing,
 * session and the routes. Each static-file step sees only the requests that earlier steps left
 * unserved.
 */
using System.Text.RegularExpressions;
using Drabenia.Models;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);

DrabeniaORM.Postgresql.Database.ConnectionString = builder.Configuration.GetConnectionString("Postgresql");

// A null naming policy keeps JSON property names as declared, so PascalCase names reach the client
// unchanged.
builder.Services.AddControllersWithViews(options => options.Conventions.Add(new AreaFromNamespaceConvention()))
    .AddJsonOptions(options => options.JsonSerializerOptions.PropertyNamingPolicy = null);
builder.Services.AddDistributedMemoryCache();
// Sessions rely on the distributed cache registered above. An in-memory cache lives in this
// process, so sessions are lost on restart. IsEssential lets the cookie be set even without
// consent.
builder.Services.AddSession(options => options.Cookie.IsEssential = true);
builder.Services.AddDetection();

var app = builder.Build();

app.UseExceptionHandler("/Home/Error");
// The article parts form links the editor as summernote1.js: the package's build for Bootstrap 5.
app.Use((context, next) =>
{
    // The rewrite must run before UseStaticFiles, which serves whatever path it finds here.
    if (context.Request.Path == "/Administrator/assets/plugins/summernote/summernote1.js")
        context.Request.Path = "/Administrator/assets/plugins/summernote/summernote-bs5.min.js";
    return next();
});
app.UseStaticFiles();

// The front-end libraries of the Administrator pages, from their npm packages (package.json), at the paths the views link.
foreach (var (requestPath, folder) in new[] {
    ("/Administrator/assets/plugins/jquery", "jquery/dist"), ("/Administrator/assets/plugins/jquery-ui", "jquery-ui/dist"),
    ("/Administrator/assets/plugins/bootstrap", "bootstrap/dist"), ("/Administrator/assets/plugins/notify", "notifit-js/notifIt"),
    ("/Administrator/assets/plugins/summernote", "summernote/dist"), ("/Administrator/assets/plugins/select2", "select2/dist/js"),
    ("/Administrator/assets/plugins/font-awesome", "font-awesome"),
    ("/Administrator/assets/plugins/fancyuploader", "blueimp-file-upload/js"), ("/Administrator/assets/plugins/fancyuploader", "blueimp-file-upload/js/vendor") })
    app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules", folder)), RequestPath = requestPath });

// Only the four upload folders of a site are served from the uploads root.
Directory.CreateDirectory(HostContext.WebResourceRootPath);
// PhysicalFileProvider throws when its root does not exist, which is why CreateDirectory runs
// first.
var uploads = new StaticFileOptions { FileProvider = new PhysicalFileProvider(HostContext.WebResourceRootPath) };
// Example: /site1/logos/a.png matches and is served. /site1/logos/x/a.png and /site1/docs/a.png do
// not match and go on to routing. A null path is tested as empty.
app.UseWhen(context => Regex.IsMatch(context.Request.Path.Value ?? "", "^/[^/]+/(logos|articleimages|programimages|banner)/[^/]+$"),
    branch => branch.UseStaticFiles(uploads));

app.UseRouting();
app.UseSession();

app.MapAreaControllerRoute("Administrator", "Administrator", "Administrator/{controller=Home}/{action=Login}");
// Any Administrator URL whose controller and action the route above cannot match lands on
// NotFound.AdminIndex.
app.MapAreaControllerRoute("AdminNotFound", "Administrator", "Administrator/{ControllerParam}/{ActionParam?}", new { controller = "NotFound", action = "AdminIndex" });
app.MapAreaControllerRoute("More", "More", "More/{controller=ShowMore}/{action=Index}");
app.MapControllerRoute("Error", "Home/Error", new { controller = "Home", action = "Error" });
app.MapControllerRoute("Public", "{Param1?}/{Param2?}/{Param3?}/{Param4?}/{Param5?}/{Param6?}/{Param7?}", new { controller = "Home", action = "Index" });

app.Run();

/// <summary>
/// Gives each controller under Drabenia.Areas.{Area}.Controllers the area of its namespace.
/// </summary>
class AreaFromNamespaceConvention : IControllerModelConvention
{
    /// <summary>
    /// Example: the namespace Drabenia.Areas.Administrator.Controllers splits into four names with
    /// Areas at index 1, so the area is Administrator. If there is no Areas name, or it comes last,
    /// no area is set.
    /// </summary>
    public void Apply(ControllerModel controller)
    {
        string[] names = controller.ControllerType.Namespace.Split('.');
        int areas = Array.IndexOf(names, "Areas");
        if (areas >= 0 && areas + 1 < names.Length)
            controller.RouteValues["area"] = names[areas + 1];
    }
}

public partial class Program
{
}
