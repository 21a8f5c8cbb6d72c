using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Addons.JalreLin
{
    /// <summary>
    /// The missing-people information of the site.
    /// </summary>
    public class MissingPeople : Model<MissingPeople>
    {
        [PrimaryKey]
        public int MissingPeopleId { get; set; }
    }
}
