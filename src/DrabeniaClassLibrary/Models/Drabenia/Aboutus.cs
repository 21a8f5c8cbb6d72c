/*
 * About-us content: a title and main text, plus two slots each for email, phone, address and free
 * text. It has no navigation properties, so queries on it never need a join.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// The site's about-us text and contact details.
    /// </summary>
    public class Aboutus : Model<Aboutus>
    {
        [PrimaryKey]
        public int AboutusId { get; set; }
        public string AboutTitle { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string TextAbout { get; set; }
    }
}
