using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// An entry of the administration log: what a session did.
    /// </summary>
    public class UserLog : Model<UserLog>
    {
        [PrimaryKey]
        public int LogId { get; set; }
        [ForeignKey]
        public Session Session { get; set; }
        public string Title { get; set; }
        public string ControllerName { get; set; }
        public string ActionName { get; set; }
        public string Parameters { get; set; }
        public string Message { get; set; }
    }
}
