using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using DrabeniaClassLibrary.Models.Addons;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaClassLibrary.Models.Drabenia;
using DrabeniaORM.Postgresql;
using Xunit;

namespace Drabenia.Tests
{
    /// <summary>
    /// The web program as it starts from src/Drabenia, shared by all tests.
    /// </summary>
    public class WebApp : WebApplicationFactory<Program>
    {
        public static readonly string ContentRoot = FindContentRoot();
        static readonly Lazy<WebApp> shared = new Lazy<WebApp>(() => new WebApp());
        public static WebApp Shared => shared.Value;

        static string FindContentRoot()
        {
            var directory = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "Drabenia.sln")))
                directory = directory.Parent;
            string root = Path.Combine(directory.FullName, "src", "Drabenia");
            Directory.SetCurrentDirectory(root);
            return root;
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseContentRoot(ContentRoot);
            builder.ConfigureServices(services => services.AddSingleton<IStartupFilter, ConnectionAddresses>());
        }

        /// <summary>
        /// The test server leaves the connection's id and addresses empty, which Kestrel fills and LoginCheck records.
        /// </summary>
        class ConnectionAddresses : IStartupFilter
        {
            public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next)
            {
                return app =>
                {
                    app.Use((context, following) =>
                    {
                        context.Connection.Id ??= Guid.NewGuid().ToString("N");
                        context.Connection.RemoteIpAddress ??= IPAddress.Loopback;
                        context.Connection.LocalIpAddress ??= IPAddress.Loopback;
                        return following();
                    });
                    next(app);
                };
            }
        }
    }

    /// <summary>
    /// A site of its own for one test class: its host name picks its database.
    /// </summary>
    public class TestSite
    {
        public readonly string Host;
        public readonly string Database;
        public readonly HttpClient Client;

        public TestSite(string name)
        {
            Host = name.ToLowerInvariant() + Guid.NewGuid().ToString("N").Substring(0, 8) + ".test";
            Database = Host.Replace('.', '_');
            Client = NewClient();
        }

        /// <summary>A seeded site shared by the tests of one class.</summary>
        public static Lazy<Task<TestSite>> Seeded(string name)
        {
            return new Lazy<Task<TestSite>>(async () =>
            {
                var site = new TestSite(name);
                await site.Seed();
                return site;
            });
        }

        /// <summary>The widget file of a component in the page's template.</summary>
        public static AddonFile Widget(string db, Page page, string component)
        {
            var addons = Model<Addon>.Get(db, a => a.Template.TemplateId == page.Template.TemplateId).Select(a => a.AddonId).ToList();
            return Model<AddonFile>.Get(db, f => f.ComponentName == component).Single(f => addons.Contains(f.Addon.AddonId));
        }

        /// <summary>Places a widget in the content region of a page as HomeController reads it.</summary>
        public static void Place(string db, Page page, AddonFile widget)
        {
            new AddonPage { Page = page, AddonFile = widget, AddonsLocation = "Content", IsActive = true, OrderBy = 1 }.Save(db);
        }

        /// <summary>A form from name and value pairs.</summary>
        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                form[pairs[i]] = pairs[i + 1];
            return form;
        }

        /// <summary>A client of its own (its own cookies) for this site.</summary>
        public HttpClient NewClient()
        {
            return WebApp.Shared.CreateClient(new WebApplicationFactoryClientOptions { BaseAddress = new Uri("http://" + Host + "/"), AllowAutoRedirect = false });
        }

        /// <summary>A client of its own, logged in as the seeded super administrator.</summary>
        public async Task<HttpClient> LoginAsAdmin()
        {
            var client = NewClient();
            string answer = await Post("/Administrator/Home/LoginCheck", new Dictionary<string, string> { ["Email"] = Drabenia.Messages.CommonMessages.UserEmail1, ["Password"] = Drabenia.Messages.CommonMessages.UserPassword1, ["Location"] = "1" }, client);
            Assert.Contains("hidden>Success<", answer);
            return client;
        }

        /// <summary>A client of its own, logged in as a new user whose group holds one permission code on one admin page.</summary>
        public async Task<(HttpClient client, Group group)> LoginWithRight(string userName, string adminPage, string code)
        {
            var user = new UserProfile { UserName = userName, Email = userName + "@example.com", Password = Drabenia.Areas.Administrator.Models.Collection.EncryptPassword("Us3r!Pass"), Language = "en" };
            user.UserId = user.Save(Database);
            var group = new Group { Name = userName };
            group.GroupId = group.Save(Database);
            new UserGroup { UserProfile = user, Group = group }.Save(Database);
            new GroupPermission { Group = group, AdminPage = Model<AdminPage>.Get(Database, a => a.PageName == adminPage).Single(), PermissonCode = code }.Save(Database);
            var client = NewClient();
            Assert.Contains("hidden>Success<", await Post("/Administrator/Home/LoginCheck", Form("Email", user.Email, "Password", "Us3r!Pass", "Location", "1"), client));
            return (client, group);
        }

        public async Task<string> GetString(string url, HttpClient client = null)
        {
            var response = await (client ?? Client).GetAsync(url);
            return await response.Content.ReadAsStringAsync();
        }

        public async Task<string> Post(string url, IDictionary<string, string> form, HttpClient client = null)
        {
            var response = await (client ?? Client).PostAsync(url, new FormUrlEncodedContent(form));
            return await response.Content.ReadAsStringAsync();
        }

        public Task Install()
        {
            return GetString("/Administrator/Home/Installation");
        }

        /// <summary>Installs the site and seeds it from code.</summary>
        public async Task Seed()
        {
            await Install();
            var response = await Client.GetAsync("/Administrator/Home/CreateDataFromCode");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        }
    }
}
