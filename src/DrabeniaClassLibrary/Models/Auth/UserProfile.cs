/*
 * A user account row. Other models refer to it through UserProfile navigation properties and
 * filter by x.UserProfile.UserId without joining it.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// A user account.
    /// </summary>
    public class UserProfile : Model<UserProfile>
    {
        [PrimaryKey]
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ThumbPhoto { get; set; }
        public string Gender { get; set; }
        public string Phone { get; set; }
        public string Language { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// In a query, u =&gt; u.IsSuperAdmin becomes the condition that the column equals TRUE.
        /// </summary>
        public bool IsSuperAdmin { get; set; }
    }
}
