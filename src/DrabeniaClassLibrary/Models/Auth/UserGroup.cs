using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// Links a user to a group or to a direct permission.
    /// </summary>
    public class UserGroup : Model<UserGroup>
    {
        [PrimaryKey]
        public int UserGroupId { get; set; }
        [ForeignKey]
        public UserProfile UserProfile { get; set; }
        [ForeignKey]
        public Group Group { get; set; }
        [ForeignKey]
        public GroupPermission GroupPermission { get; set; }
    }
}
