using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;
using DrabeniaClassLibrary.Models.Admin;

namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// A permission code on an administration page, given to a group (or, with no group, to a user).
    /// </summary>
    public class GroupPermission : Model<GroupPermission>
    {
        [PrimaryKey]
        public int GroupPermissionId { get; set; }
        [ForeignKey]
        public Group Group { get; set; }
        [ForeignKey]
        public AdminPage AdminPage { get; set; }
        public string PermissonCode { get; set; }
    }
}
