using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Management
{
    /// <summary>
    /// A server that new sites can be placed on.
    /// </summary>
    public class Server : Model<Server>
    {
        [PrimaryKey]
        public int ServerId { get; set; }
        public bool IsActive { get; set; }
        public bool IsFull { get; set; }
    }
}
