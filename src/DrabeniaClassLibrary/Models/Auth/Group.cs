/*
 * A user group row holding a key and a name.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// A group of users.
    /// </summary>
    public class Group : Model<Group>
    {
        [PrimaryKey]
        public int GroupId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// A group prints as its name in string contexts; a null Name yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
