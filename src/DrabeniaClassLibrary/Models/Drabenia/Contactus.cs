/*
 * One contact-form message with the sender's name, email, phone, subject and text. It is stored as
 * plain strings with no links to other models.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Drabenia
{
    /// <summary>
    /// A message sent through the contact form.
    /// </summary>
    public class Contactus : Model<Contactus>
    {
        [PrimaryKey]
        public int ContactusId { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
    }
}
