/*
 * Keeps track of who is logged in to the admin area of each tenant, and works out which admin
 * pages they may use. A login's session code is Base64-encoded and stored in one of two places: a
 * 30-day cookie when "remember me" is set, otherwise server session. GetSessionIdFromClient reads
 * the code back, and GetUserProfile matches it to an open Session row in the tenant database,
 * which is chosen from the request host. Terminate closes that row and clears both stores. The
 * permission methods take the resolved UserProfile and build either the menu tree or the list of
 * permissions for one page.
 */
using Microsoft.AspNetCore.Http;
using DrabeniaClassLibrary.Models.Admin;
using DrabeniaClassLibrary.Models.Auth;
using DrabeniaORM.Postgresql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;

namespace Drabenia.Areas.Administrator.Models
{
	public class Authentication 
    {

		/// <summary>
		/// Terminate runs first so that any open session row is closed and the old stores are
		/// cleared. That clearing calls Session.Clear, so the new value has to be written after it,
		/// and only one of the two stores receives it.
		/// </summary>
		public static void SetValues(string SessionId, bool blnRememberMe, HttpContext context)
        {

			Terminate(context);

			string encSession = Collection.EncryptString(SessionId);

			CookieOptions option = new CookieOptions();
			// This expiry applies only to the remember-me cookie; the server-session path does not
			// use option.
			option.Expires = DateTime.Now.AddDays(30);

			if (blnRememberMe)
			{
				context.Response.Cookies.Append("ckCurrentCookies", encSession, option);
			}
			else
				context.Session.SetString("CurrentCookies", encSession);

		}

		/// <summary>
		/// Sets LogoutDate to now on the open row whose SessionCode matches the client's code. It
		/// then empties server session and sends an empty ckCurrentCookies cookie with a past
		/// expiry, so the browser drops the stored one.
		/// </summary>
		public static void Terminate(HttpContext context)
        {
			string databaseName = Drabenia.Models.HostContext.getDatabaseFromHost(context.Request.Host.Host);

			string SessionId = GetSessionIdFromClient(context);

			// The code is empty when neither store holds a value or the value is not valid Base64;
			// in that case no database work is done.
			if (!string.IsNullOrEmpty(SessionId))
			{
				Session currentSession = DrabeniaORM.Postgresql.Model<Session>.Get(databaseName, s => s.SessionCode == SessionId && s.LogoutDate == null).FirstOrDefault();

				if (currentSession != null)
				{
					currentSession.LogoutDate = DateTime.Now;

					currentSession.Save(databaseName);
				}
			}


			string encSession = "";
			context.Session.SetString("CurrentCookies", encSession);

			context.Session.Remove("CurrentCookies");
			context.Session.Clear();


			CookieOptions option = new CookieOptions();
			option.Expires = DateTime.Now.AddDays(-1);

			context.Response.Cookies.Append("ckCurrentCookies", encSession, option);
		}
		/// <summary>
		/// Returns true only when the password has at least 6 characters and contains a lowercase
		/// letter, an uppercase letter, a digit and one of the listed symbols. The checks stop at
		/// the first failure. For example, "abcDE1" fails only the symbol check and returns false,
		/// while "abcDE1!" returns true.
		/// </summary>
		public static bool GetPasswordStrength(string password)
		{
			bool strength = true;

			if (password.Length < 6)
			{
				strength = false;
			}
			else if (!Regex.IsMatch(password, "[a-z]"))
			{
				strength = false;
			}
			else if (!Regex.IsMatch(password, "[A-Z]"))
			{
				strength = false;
			}
			else if (!Regex.IsMatch(password, "[0-9]"))
			{
				strength = false;
			}
			else if (!Regex.IsMatch(password, @"[<,>,@,!,#,$,%,^,&,*,(,),_,+,\[,\],{,},?,:,;,|,',\,.,/,~,`,-,=]"))
			{
				strength = false;
			}


			return strength;
		}

		/// <summary>
		/// Returns null when the host maps to no database, when the client holds no session code,
		/// or when no open session row matches. In the last two cases Terminate also clears the
		/// client's stores. The ref argument receives the decoded code, which may be empty, unless
		/// the database lookup fails first.
		/// </summary>
		public static UserProfile GetUserProfile(ref string sessionId, HttpContext context)
        {
			UserProfile userProfile = null;

			string databaseName = Drabenia.Models.HostContext.getDatabaseFromHost(context.Request.Host.Host);

			if (string.IsNullOrEmpty(databaseName))
				return userProfile;

			string SessionId = GetSessionIdFromClient(context);

			sessionId = SessionId;

			if (string.IsNullOrEmpty(SessionId))
			{
				Terminate(context);

				return userProfile;
			}

			Session currentSession = DrabeniaORM.Postgresql.Model<Session>.Get(databaseName, s => s.SessionCode == SessionId && s.LogoutDate == null).FirstOrDefault();

			if (currentSession != null)
			{
				// Loads the full profile again by the id found on the session row.
				userProfile = UserProfile.Get(databaseName, u => u.UserId == currentSession.UserProfile.UserId).FirstOrDefault();
			}
			else
            {
				Terminate(context);
            }

			return userProfile;
		}
        /// <summary>
        /// Builds a menu tree up to four levels deep from AdminPage rows linked by PageFatherId,
        /// with siblings sorted by OrderBy. A super admin gets every page. Other users get only the
        /// leaf pages that have at least one matching GroupPermission, and those permissions are
        /// attached to each leaf. A parent is kept only if at least one of its children was kept.
        /// </summary>
        public static List<PagePermissionViewModel> getAdminPagesByPermission(string databaseName, UserProfile userProfile)
		{
			List<PagePermissionViewModel> adminPages = new List<PagePermissionViewModel>();

            // This list is filled only for users who are not super admins; for a super admin it
            // stays empty.
            List<GroupPermission> groupPermissions = new List<GroupPermission>();

			//Super Admin Seçili olduğu için herşeyi listele.
			List<UserGroup> userGroups = UserGroup.Get(databaseName, g => g.UserProfile.UserId == userProfile.UserId);

			if (userProfile.IsSuperAdmin == false)
            {
				// Each UserGroup row links either a whole group, which brings in all of that
				// group's permissions, or a single GroupPermission granted directly.
				foreach (UserGroup userGroup in userGroups)
                {
				    if (userGroup.Group != null)
				    {
					    List<GroupPermission> _groupPermissions = GroupPermission.Get(databaseName, g => g.Group.GroupId == userGroup.Group.GroupId);

                        groupPermissions.AddRange(_groupPermissions);
                    }
                    else
					{
						List<GroupPermission> directPermissions = GroupPermission.Get(databaseName, g => g.GroupPermissionId == userGroup.GroupPermission.GroupPermissionId);
						groupPermissions.AddRange(directPermissions);
					}
				}
				
			}

			List<AdminPage> adminPageList = AdminPage.Get(databaseName);


			// A PageFatherId of 0 marks a root page.
			List<AdminPage> root = adminPageList.Where(a => a.PageFatherId == 0).OrderBy(a => a.OrderBy).ToList();

			foreach (AdminPage rootPage in root)
			{
				PagePermissionViewModel adminPage = new PagePermissionViewModel();

				adminPage.AdminPage = rootPage;

				List<AdminPage> node1 = adminPageList.Where(a => a.PageFatherId == rootPage.AdminPageId).OrderBy(a => a.OrderBy).ToList();

				// A root page with no children is treated as a leaf and shown only if the user
				// holds a permission on it.
				if (node1.Count == 0)
				{
					if (userProfile.IsSuperAdmin == false)
					{
						List<GroupPermission> n0 = groupPermissions.Where(u => u.AdminPage.AdminPageId == rootPage.AdminPageId).ToList();

						if (n0.Count > 0)
                        {
							adminPage.GroupPermissions = n0;
							adminPages.Add(adminPage);
						}
					}
					else
                    {
						adminPages.Add(adminPage);
					}


				}
				else
				{

					foreach (AdminPage node0 in node1)
					{
						PagePermissionViewModel adminPage0 = new PagePermissionViewModel();

						adminPage0.AdminPage = node0;

						List<AdminPage> node2 = adminPageList.Where(a => a.PageFatherId == node0.AdminPageId).OrderBy(a => a.OrderBy).ToList();

						if (node2.Count == 0)
						{
							if (userProfile.IsSuperAdmin == false)
							{
								List<GroupPermission> n1 = groupPermissions.Where(u => u.AdminPage.AdminPageId == node0.AdminPageId).ToList();

								if (n1.Count > 0)
								{
									adminPage0.GroupPermissions = n1;
									adminPage.AdminSubPages.Add(adminPage0);
								}

							}
							else
                            {
								adminPage.AdminSubPages.Add(adminPage0);
							}
						}
						else
						{
							foreach (AdminPage node in node2)
							{
								PagePermissionViewModel adminPage1 = new PagePermissionViewModel();

								adminPage1.AdminPage = node;

								List<AdminPage> node3 = adminPageList.Where(a => a.PageFatherId == node.AdminPageId).OrderBy(a => a.OrderBy).ToList();

								if (node3.Count == 0)
								{
									if (userProfile.IsSuperAdmin == false)
									{
										List<GroupPermission> n2 = groupPermissions.Where(u => u.AdminPage.AdminPageId == node.AdminPageId).ToList();

										if (n2.Count > 0)
										{
											adminPage1.GroupPermissions = n2;
											adminPage0.AdminSubPages.Add(adminPage1);
										}

									}
									else
                                    {
										adminPage0.AdminSubPages.Add(adminPage1);
									}
								}
								else
								{
									// Pages at the fourth level are always treated as leaves, and
									// their own children are never visited.
									foreach (AdminPage node4 in node3)
									{
										PagePermissionViewModel adminPage2 = new PagePermissionViewModel();

										adminPage2.AdminPage = node4;

										//Second level
										if (userProfile.IsSuperAdmin == false)
										{
											List<GroupPermission> n3 = groupPermissions.Where(u => u.AdminPage.AdminPageId == node4.AdminPageId).ToList();

											if (n3.Count > 0)
											{
												adminPage2.GroupPermissions = n3;
												adminPage1.AdminSubPages.Add(adminPage2);
											}

										}
										else
                                        {
											adminPage1.AdminSubPages.Add(adminPage2);
										}

									}
									//second level
									if (adminPage1.AdminSubPages.Count > 0)
									{
										// A third-level page with children is kept only when at
										// least one fourth-level page under it survived.
										adminPage0.AdminSubPages.Add(adminPage1);
									}

								}
							}
						}

						//first level
						if (adminPage0.AdminSubPages.Count > 0)
						{
							adminPage.AdminSubPages.Add(adminPage0);
						}

					}

					//root
					if (adminPage.AdminSubPages.Count > 0)
					{
						// Example: a root page with two children where the user holds a permission
						// only on the second. The first child is dropped, and the root is kept
						// with one sub page.
						adminPages.Add(adminPage);
					}


				}

			}

			return adminPages;
		}
		/// <summary>
		/// Returns an empty list if no page has this name. Otherwise it returns the permissions
		/// granted to the user directly, followed by those granted through a group, both limited to
		/// this page. Duplicates are not removed, and IsSuperAdmin is not consulted.
		/// </summary>
		public static List<GroupPermission> GetPermissionsbyAdminPage(string databaseName, UserProfile userProfile, string adminPageName)
        {
			AdminPage adminPage = AdminPage.Get(databaseName, ap => ap.PageName == adminPageName).FirstOrDefault();

			List<GroupPermission> groupPermissions = new List<GroupPermission>();

			if (adminPage != null)
			{
				//Doğrudan Verilen Rol
				List<GroupPermission> directPermissions = DrabeniaORM.Postgresql.Model<GroupPermission>
							  .Join<UserGroup>(gp => gp.GroupPermissionId, ug => ug.GroupPermission.GroupPermissionId)
							  .Join<UserGroup, UserProfile>(ug => ug.UserProfile.UserId, up => up.UserId)
							  .Where<GroupPermission, UserProfile>(g => g.AdminPage.AdminPageId == adminPage.AdminPageId, ExpressionType.And, up => up.UserId == userProfile.UserId)
							  .ToModelList<GroupPermission>(databaseName);

				//Gruba Verilen Yetki
				List<GroupPermission> groupGivenPermissions = DrabeniaORM.Postgresql.Model<GroupPermission>
							  .Join<UserGroup>(gp => gp.Group.GroupId, ug => ug.Group.GroupId)
							  .Join<UserGroup, UserProfile>(ug => ug.UserProfile.UserId, up => up.UserId)
							  .Where<GroupPermission, UserProfile>(g => g.AdminPage.AdminPageId == adminPage.AdminPageId, ExpressionType.And, up => up.UserId == userProfile.UserId)
							  .ToModelList<GroupPermission>(databaseName);

				groupPermissions.AddRange(directPermissions);
				groupPermissions.AddRange(groupGivenPermissions);
			}
				

			return groupPermissions;
		}

		/// <summary>
		/// The value in server session wins; the cookie is read only when the session key is
		/// absent. The result is "" when neither store holds a value or decoding fails.
		/// </summary>
		public static string GetSessionIdFromClient(HttpContext context)
        {
			string SessionId = "";

			if (context.Session.GetString("CurrentCookies") == null)
			{
				if (context.Request.Cookies["ckCurrentCookies"] != null)
				{
					SessionId = Collection.DecryptString(context.Request.Cookies["ckCurrentCookies"].ToString());
				}
			}
			else
				SessionId = Collection.DecryptString(context.Session.GetString("CurrentCookies").ToString());

			return SessionId;
		}
    } // End Of Class
} // End Of Namespace
