/*
 * A country row made of a key and a name; cities refer to it.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A country.
    /// </summary>
    public class Country : Model<Country>
    {
        [PrimaryKey]
        public int CountryId { get; set; }
        public string CountryName { get; set; }
    }
}
