/*
 * A city row linked to its country. The filter c => c.Country.CountryId == id lists a country's
 * cities without a join.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A city, in a country.
    /// </summary>
    public class City : Model<City>
    {
        [PrimaryKey]
        public int CityId { get; set; }
        [ForeignKey]
        public Country Country { get; set; }
        public string CityName { get; set; }
    }
}
