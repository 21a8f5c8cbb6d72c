/*
 * A login session row tying a user to details of the client and connection, with every detail
 * stored as a string.
 */
using DrabeniaORM.Attributes;
using DrabeniaORM.Postgresql;

namespace DrabeniaClassLibrary.Models.Auth
{
    /// <summary>
    /// A login session of a user, with the client it came from.
    /// </summary>
    public class Session : Model<Session>
    {
        [PrimaryKey]
        public int SessionId { get; set; }
        /// <summary>
        /// Each new Session gets a fresh GUID in the N format: 32 hex digits with no hyphens.
        /// </summary>
        public string SessionCode { get; set; } = Guid.NewGuid().ToString("N");
        [ForeignKey]
        public UserProfile UserProfile { get; set; }
        /// <summary>
        /// Null until set; the query s =&gt; s.LogoutDate == null finds rows where it is unset.
        /// </summary>
        public DateTime? LogoutDate { get; set; }
        public string DeviceType { get; set; }
        public string PlatformName { get; set; }
        public string PlatformVersion { get; set; }
        public string PlatformProcessor { get; set; }
        public string EngineName { get; set; }
        public string CrawlerName { get; set; }
        public string CrawlerVersion { get; set; }
        /// <summary>
        /// Held as text, not bool, so a query compares it with a string.
        /// </summary>
        public string CrawlerIsCrawler { get; set; }
        public string BrowserName { get; set; }
        public string BrowserVersion { get; set; }
        public string ConnectionId { get; set; }
        public string LocalIPAddress { get; set; }
        public string LocalPort { get; set; }
        public string RemoteIpAddress { get; set; }
        public string RemotePort { get; set; }
        public string Host { get; set; }
        public string Path { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
