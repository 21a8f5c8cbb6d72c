/*
 * Checks the administrator authorization endpoints on one seeded site: groups and their
 * permissions, users, group membership and direct user permissions. New users are made through
 * UserSave with one shared password, then signed in with LoginAs, so the tests can prove what each
 * right allows by calling article and authorization actions as that user, as a user without rights
 * and as a client that never logged in. A permission code is an action joined to an admin page id,
 * such as "Delete-" plus the Groups page id, and PageId looks that id up. The site is created once
 * and shared by all tests of the class, so each test uses its own group and user names and queries
 * rows by them.
 */
using System.Text.RegularExpressions;
using DrabeniaClassLibrary.Models.Addons.Articles;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using Group = DrabeniaClassLibrary.Models.Auth.Group;
using Xunit;

namespace Drabenia.Tests
{
    public class AdminAuthorizationTests
    {
        /// <summary>
        /// Every user made here gets this password, so LoginAs can sign in any of them.
        /// </summary>
        const string Password = "Us3r!Pass";

        /// <summary>
        /// Static, so all tests of this class await the same seeded site and see each other's users
        /// and groups.
        /// </summary>
        static readonly Lazy<Task<TestSite>> seeded = TestSite.Seeded("adminauth");

        /// <summary>
        /// Single throws unless the seed holds exactly one admin page with that name.
        /// </summary>
        static int PageId(TestSite site, string name)
        {
            return Model<AdminPage>.Get(site.Database, a => a.PageName == name).Single().AdminPageId;
        }

        static Dictionary<string, string> UserForm(string userName, string email)
        {
            // UserId "0" makes a new user; the edit cases copy this form and set UserId to an
            // existing user.
            return new Dictionary<string, string> { ["UserId"] = "0", ["UserName"] = userName, ["Email"] = email, ["FirstName"] = "First", ["LastName"] = "Last",
                ["ThumbPhoto"] = "", ["Gender"] = "Female", ["Phone"] = "555", ["Language"] = "en", ["Password"] = Password };
        }

        static async Task<UserProfile> AddUser(TestSite site, HttpClient admin, string userName)
        {
            // The email is built from the user name, so distinct names also give distinct emails.
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Authorization/UserSave", UserForm(userName, userName + "@users.test"), admin));
            return Model<UserProfile>.Get(site.Database, u => u.UserName == userName).Single();
        }

        static async Task<HttpClient> LoginAs(TestSite site, UserProfile user)
        {
            var client = site.NewClient();
            // A new client is used so this user's sign-in is separate from the admin client; the
            // login must answer Success.
            string answer = await site.Post("/Administrator/Home/LoginCheck", new Dictionary<string, string> { ["Email"] = user.Email, ["Password"] = Password, ["Location"] = "1" }, client);
            Assert.Contains("hidden>Success<", answer);
            return client;
        }

        static Task<string> GroupSave(TestSite site, HttpClient admin, string name, int groupId)
        {
            return site.Post("/Administrator/Authorization/GroupSave", new Dictionary<string, string> { ["GroupName"] = name, ["GroupId"] = groupId.ToString() }, admin);
        }

        static Task<string> GroupPermissionSave(TestSite site, HttpClient admin, int groupId, int groupPermissionId, string code)
        {
            // IsChecked follows from the id: 0 means no permission row yet, so the call sends True
            // and adds the code; a real GroupPermissionId sends False, which the editor test shows
            // takes that permission away.
            return site.GetString($"/Administrator/Authorization/GroupPermissionSave?GroupId={groupId}&GroupPermissionId={groupPermissionId}&PermissionCode={code}&IsChecked={groupPermissionId == 0}", admin);
        }

        static Task<string> ArticleSave(TestSite site, HttpClient client, string title)
        {
            return site.Post("/Administrator/Articles/ArticleSave", new Dictionary<string, string> { ["ArticleId"] = "0", ["ArticleTitle"] = title }, client);
        }

        [Fact]
        public async Task GroupIsAddedRenamedRefusedWhenItsNameExistsAndDeletedWithItsPermissions()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            Assert.Contains("hidden>Success<", await GroupSave(site, admin, "Writers", 0));
            // A second group with the same name must be refused.
            Assert.Contains("Group already exists!", await GroupSave(site, admin, "Writers", 0));
            var group = Model<Group>.Get(site.Database, g => g.Name == "Writers").Single();
            // Posting the existing GroupId renames Writers to Authors.
            Assert.Contains("hidden>Success<", await GroupSave(site, admin, "Authors", group.GroupId));
            // The lower-case search text "auth" must still find Authors.
            Assert.Contains("Authors</a>", await site.GetString("/Administrator/Authorization/Groups?SearchText=auth", admin));

            int page = PageId(site, "Groups");
            Assert.Contains("hidden>Success<", await GroupPermissionSave(site, admin, group.GroupId, 0, "Delete-" + page));
            var permission = Model<GroupPermission>.Get(site.Database, p => p.Group.GroupId == group.GroupId).Single();
            string form = await site.GetString("/Administrator/Authorization/GroupPermissions?GroupId=" + group.GroupId, admin);
            // The permissions form must show Delete-{page} checked with the new row's id, and an
            // input named delete-{page} unchecked with data-id 0.
            Assert.Contains($"name=\"Delete-{page}\" data-groupid=\"{group.GroupId}\" data-id=\"{permission.GroupPermissionId}\" checked=\"checked\"", form);
            Assert.Contains($"name=\"delete-{page}\" data-groupid=\"{group.GroupId}\" data-id=\"0\" />", form);
            var user = await AddUser(site, admin, "author");
            // A membership row is saved directly so the group delete has a UserGroup to remove.
            new UserGroup { UserProfile = user, Group = group }.Save(site.Database);

            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Authorization/GroupDelete?GroupId=" + group.GroupId, admin));
            // Deleting the group must also remove its permissions and memberships.
            Assert.Equal(0, Model<Group>.GetCount(site.Database, g => g.GroupId == group.GroupId));
            Assert.Equal(0, Model<GroupPermission>.GetCount(site.Database, p => p.Group.GroupId == group.GroupId));
            Assert.Equal(0, Model<UserGroup>.GetCount(site.Database, u => u.Group.GroupId == group.GroupId));
        }

        [Fact]
        public async Task GroupPermissionLetsAMemberDoThatPageActionUntilItIsTakenAway()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            Assert.Contains("hidden>Success<", await GroupSave(site, admin, "Editors", 0));
            var group = Model<Group>.Get(site.Database, g => g.Name == "Editors").Single();
            int page = PageId(site, "Articles");
            // The group gets Add and Edit on the Articles page, but not Delete.
            foreach (string code in new[] { "Add", "Edit" })
                Assert.Contains("hidden>Success<", await GroupPermissionSave(site, admin, group.GroupId, 0, code + "-" + page));
            var user = await AddUser(site, admin, "editor");
            var member = new Dictionary<string, string> { ["GroupId"] = group.GroupId.ToString(), ["UserId"] = user.UserId.ToString() };
            Assert.Contains("hidden>Success<", await site.Post("/Administrator/Authorization/UserGroupPermissionsSave", member, admin));
            // Adding the same user to the same group again must be refused.
            Assert.Contains("This Group is exists to this user!", await site.Post("/Administrator/Authorization/UserGroupPermissionsSave", member, admin));
            Assert.Contains("<td>Editors</td>", await site.GetString("/Administrator/Authorization/UserGroupPermissions?UserId=" + user.UserId, admin));

            var editor = await LoginAs(site, user);
            string dashboard = await site.GetString("/Administrator/Home/Default", editor);
            // The editor's side menu must hold exactly one linked item, the articles list, the
            // only page the group has codes for.
            Assert.Equal(new[] { "/Administrator/Addons/Articles" }, Regex.Matches(dashboard, "side-menu__item has-link\" data-bs-toggle=\"slide\" href=\"([^\"]+)\"").Select(m => m.Groups[1].Value));
            Assert.Contains("hidden>Success<", await ArticleSave(site, editor, "Editor article"));
            var article = Model<Article>.Get(site.Database, a => a.Permalink == "editor-article").Single();
            // Delete is not among the group's codes, so it must be refused and the article row
            // must remain.
            Assert.Contains("You have no right", await site.GetString("/Administrator/Articles/ArticleDelete?ArticleId=" + article.ArticleId, editor));
            Assert.Equal(1, Model<Article>.GetCount(site.Database, a => a.ArticleId == article.ArticleId));

            var add = Model<GroupPermission>.Get(site.Database, p => p.Group.GroupId == group.GroupId && p.PermissonCode == "Add").Single();
            // Sending Add's own row id turns Add off, after which a new article from the editor
            // must be refused.
            Assert.Contains("hidden>Success<", await GroupPermissionSave(site, admin, group.GroupId, add.GroupPermissionId, "Add-" + page));
            Assert.Contains("You have no right", await ArticleSave(site, editor, "Second editor article"));
        }

        [Fact]
        public async Task UserIsAddedListedAndRefusedWhenItsEmailOrUserNameExists()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var user = await AddUser(site, admin, "writer");
            // The stored password must equal EncryptPassword of the plain one.
            Assert.Equal(Drabenia.Areas.Administrator.Models.Collection.EncryptPassword(Password), user.Password);
            Assert.Equal(("First", "Female", "555", "en", false), (user.FirstName, user.Gender, user.Phone, user.Language, user.IsSuperAdmin));
            Assert.Contains("Email Is Already exists!", await site.Post("/Administrator/Authorization/UserSave", UserForm("other", "writer@users.test"), admin));
            Assert.Contains("User Name Is Already exists!", await site.Post("/Administrator/Authorization/UserSave", UserForm("writer", "other@users.test"), admin));
            // Neither refused save may leave a row behind.
            Assert.Equal(0, Model<UserProfile>.GetCount(site.Database, u => u.UserName == "other") + Model<UserProfile>.GetCount(site.Database, u => u.Email == "other@users.test"));
            // A user named r&d is made so that the messages below, which name the clashing email
            // and user name, show the & HTML-encoded as &amp;.
            await AddUser(site, admin, "r&d");
            var edit = UserForm("writer", "r&d@users.test");
            edit["UserId"] = user.UserId.ToString();
            // Editing writer with r&d's email names only the email; adding r&d's user name too
            // names both.
            Assert.Contains("Email: r&amp;d@users.test has been already used", await site.Post("/Administrator/Authorization/UserSave", edit, admin));
            edit["UserName"] = "r&d";
            Assert.Contains("Email: r&amp;d@users.test or User Name: r&amp;d has been already used", await site.Post("/Administrator/Authorization/UserSave", edit, admin));

            string list = await site.GetString("/Administrator/Authorization/Users?SearchText=WRITER@", admin);
            Assert.Contains("writer (writer@users.test)", list);
            Assert.Contains("id=\"user-form-" + user.UserId + "\"", list);
            // Exactly two user-form ids: this user's card and one more form; the first page with
            // CountPerPage=1 has two as well, plus the Continue marker for further pages.
            Assert.Equal(2, Regex.Matches(list, "id=\"user-form-").Count);
            string firstPage = await site.GetString("/Administrator/Authorization/Users?CountPerPage=1", admin);
            Assert.Equal(2, Regex.Matches(firstPage, "id=\"user-form-").Count);
            Assert.Contains("hidden>Continue<", firstPage);
        }

        [Fact]
        public async Task DirectPermissionWorksUntilItIsTakenAwayAndAnInvalidCodeIsRefused()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var user = await AddUser(site, admin, "deleter");
            int page = PageId(site, "Articles");
            var deleter = await LoginAs(site, user);
            Func<string, Task<string>> give = code => site.Post("/Administrator/Authorization/UserPermissionSave",
                new Dictionary<string, string> { ["AdminPageId"] = page.ToString(), ["PermissionCode"] = code, ["UserId"] = user.UserId.ToString() }, admin);
            // Each call saves a fresh article with a Guid in its permalink, so every delete
            // attempt has a real row and permalinks never clash.
            Func<Task<string>> delete = () =>
            {
                int id = new Article { ArticleTitle = "To delete", Permalink = "to-delete-" + Guid.NewGuid().ToString("N") }.Save(site.Database);
                return site.GetString("/Administrator/Articles/ArticleDelete?ArticleId=" + id, deleter);
            };

            // "Remove" is not a valid permission code and must be refused.
            Assert.Contains("Invalid Permission was choosen!", await give("Remove"));
            Assert.Contains("You have no right", await delete());
            Assert.Contains("hidden>Success<", await give("Delete"));
            // Giving the same code again must be refused.
            Assert.Contains("The User already has this Permission!", await give("Delete"));
            Assert.Contains("<td>Delete</td>", await site.GetString("/Administrator/Authorization/UserPermissions?UserId=" + user.UserId, admin));
            Assert.Contains("hidden>Success<", await delete());

            // The user was in no group before, yet after the direct permission exactly one
            // UserGroup row exists for them; deleting that row must take the right away again.
            var userGroup = Model<UserGroup>.Get(site.Database, u => u.UserProfile.UserId == user.UserId).Single();
            Assert.Contains("hidden>Success<", await site.GetString("/Administrator/Authorization/UserGroupPermissionsDelete?UserGroupId=" + userGroup.UserGroupId, admin));
            Assert.Contains("You have no right", await delete());
        }

        [Fact]
        public async Task GroupAndUserActionsRefuseAUserWithoutRightsAndAskAVisitorToLogIn()
        {
            var site = await seeded.Value;
            var admin = await site.LoginAsAdmin();
            var user = await AddUser(site, admin, "plain");
            var other = await AddUser(site, admin, "bystander");
            Assert.Contains("hidden>Success<", await GroupSave(site, admin, "Admins", 0));
            var group = Model<Group>.Get(site.Database, g => g.Name == "Admins").Single();
            int page = PageId(site, "Groups");
            Assert.Contains("hidden>Success<", await GroupPermissionSave(site, admin, group.GroupId, 0, "Add-" + page));
            var permission = Model<GroupPermission>.Get(site.Database, p => p.Group.GroupId == group.GroupId).Single();
            int member = new UserGroup { UserProfile = other, Group = group }.Save(site.Database);
            var edit = UserForm("bystander", "bystander@users.test");
            edit["UserId"] = other.UserId.ToString();
            edit["FirstName"] = "Changed";
            // Nine calls that need rights on the Groups page or on users, each taking the client
            // as an argument so the same call runs once as the plain user and once as a client
            // that never logged in.
            Func<HttpClient, Task<string>>[] calls =
            {
                c => GroupPermissionSave(site, c, group.GroupId, 0, "Edit-" + page),
                c => GroupPermissionSave(site, c, group.GroupId, permission.GroupPermissionId, "Add-" + page),
                c => site.Post("/Administrator/Authorization/UserSave", UserForm("newcomer", "newcomer@users.test"), c),
                c => site.Post("/Administrator/Authorization/UserSave", edit, c),
                c => site.Post("/Administrator/Authorization/UserGroupPermissionsSave", TestSite.Form("GroupId", group.GroupId.ToString(), "UserId", user.UserId.ToString()), c),
                c => site.GetString("/Administrator/Authorization/UserGroupPermissionsDelete?UserGroupId=" + member, c),
                c => site.Post("/Administrator/Authorization/UserPermissionSave", TestSite.Form("AdminPageId", page.ToString(), "PermissionCode", "Edit", "UserId", user.UserId.ToString()), c),
                c => site.GetString("/Administrator/Authorization/UserPermissions?UserId=" + other.UserId, c),
                c => site.GetString("/Administrator/Authorization/UserGroupPermissions?UserId=" + other.UserId, c)
            };
            var plain = await LoginAs(site, user);
            foreach (var call in calls)
            {
                // The signed-in user without rights must get the no-right message, the anonymous
                // client the login prompt.
                Assert.Contains("You have no right", await call(plain));
                Assert.Contains("Refresh Page and Login!", await call(site.NewClient()));
            }
            Assert.Contains("Refresh Page and Login!", await GroupSave(site, site.NewClient(), "Visitors", 0));
            // The plain user's user list must show no user cards.
            Assert.DoesNotContain("user-form-", await site.GetString("/Administrator/Authorization/Users", plain));

            // None of the refused calls may change anything: the group keeps only its Add
            // permission, the plain user joins no group while the bystander's membership stays,
            // the bystander's first name is still First, and no newcomer exists.
            Assert.Equal(new[] { permission.GroupPermissionId }, Model<GroupPermission>.Get(site.Database, p => p.Group.GroupId == group.GroupId).Select(p => p.GroupPermissionId));
            Assert.Equal((0, 1), (Model<UserGroup>.GetCount(site.Database, u => u.UserProfile.UserId == user.UserId), Model<UserGroup>.GetCount(site.Database, u => u.UserGroupId == member)));
            Assert.Equal("First", Model<UserProfile>.GetbyId(site.Database, other.UserId).FirstName);
            Assert.Equal(0, Model<UserProfile>.GetCount(site.Database, u => u.UserName == "newcomer"));
        }
    }
}
