// Stand-in for the NuGet package Wangkanai.Detection: the real package cannot be restored here
// (its dependencies are not served). These are simple rules of this stand-in's own: for each value,
// the first rule whose token occurs in the User-Agent (case-insensitive) decides.

using Wangkanai.Detection.Models;

namespace Wangkanai.Detection.Services
{
    internal sealed class UserAgentRules
    {
        private static readonly (string Token, Crawler Name)[] Crawlers =
        {
            ("Googlebot/", Crawler.Google), ("bingbot/", Crawler.Bing), ("YandexBot/", Crawler.Yandex),
            ("bot", Crawler.Others), ("crawl", Crawler.Others), ("spider", Crawler.Others),
        };

        // iOS and Android come before Mac and Linux: their agents also name those.
        private static readonly (string Token, string VersionToken, Platform Name)[] Platforms =
        {
            ("Windows", "Windows NT ", Platform.Windows), ("iPhone", " OS ", Platform.iOS), ("iPad", " OS ", Platform.iOS),
            ("Android", "Android ", Platform.Android), ("Mac OS X", "Mac OS X ", Platform.Mac), ("Linux", null, Platform.Linux),
        };

        private static readonly (string Token, Processor Name)[] Processors =
        {
            ("x86_64", Processor.x64), ("Win64", Processor.x64), ("WOW64", Processor.x64), ("aarch64", Processor.ARM),
            ("arm", Processor.ARM), ("iPhone", Processor.ARM), ("Android", Processor.ARM), ("i686", Processor.x86), ("Windows", Processor.x86),
        };

        private static readonly (string Token, Device Name)[] Devices =
        {
            ("iPad", Device.Tablet), ("Tablet", Device.Tablet), ("Mobi", Device.Mobile), ("iPhone", Device.Mobile), ("Android", Device.Mobile),
        };

        private static readonly (string Token, Engine Name)[] Engines =
        {
            ("Trident/", Engine.Trident), ("Chrome/", Engine.Blink), ("AppleWebKit/", Engine.WebKit), ("Gecko/", Engine.Gecko),
        };

        private static readonly (string Token, string VersionToken, Browser Name)[] Browsers =
        {
            ("Edg/", "Edg/", Browser.Edge), ("OPR/", "OPR/", Browser.Opera), ("Firefox/", "Firefox/", Browser.Firefox),
            ("Chrome/", "Chrome/", Browser.Chrome), ("Trident/", "rv:", Browser.InternetExplorer), ("Safari/", "Version/", Browser.Safari),
        };

        private readonly string _ua;

        public UserAgentRules(string userAgent)
        {
            _ua = userAgent ?? string.Empty;
        }

        public Crawler DetectCrawler(out Version version)
        {
            var rule = Crawlers.FirstOrDefault(r => Has(r.Token));
            version = rule.Token == null ? None : VersionAfter(rule.Token);
            return rule.Token == null ? Crawler.Unknown : rule.Name;
        }

        public Platform DetectPlatform(out Version version)
        {
            var rule = Platforms.FirstOrDefault(r => Has(r.Token));
            version = rule.VersionToken == null ? None : VersionAfter(rule.VersionToken);
            return _ua.Length == 0 ? Platform.Unknown : rule.Token == null ? Platform.Others : rule.Name;
        }

        public Processor DetectProcessor()
        {
            return First(Processors, Processor.Unknown, Processor.Others);
        }

        public Device DetectDevice(bool isCrawler)
        {
            return isCrawler ? Device.Crawler : First(Devices, Device.Unknown, Device.Desktop);
        }

        public Engine DetectEngine()
        {
            return First(Engines, Engine.Unknown, Engine.Others);
        }

        public Browser DetectBrowser(out Version version)
        {
            var rule = Browsers.FirstOrDefault(r => Has(r.Token));
            version = rule.VersionToken == null ? None : VersionAfter(rule.VersionToken);
            return _ua.Length == 0 ? Browser.Unknown : rule.Token == null ? Browser.Others : rule.Name;
        }

        private static readonly Version None = new Version(0, 0);

        private T First<T>(IEnumerable<(string Token, T Name)> rules, T empty, T others)
        {
            if (_ua.Length == 0)
            {
                return empty;
            }
            foreach (var rule in rules)
            {
                if (Has(rule.Token))
                {
                    return rule.Name;
                }
            }
            return others;
        }

        private bool Has(string token)
        {
            return _ua.Contains(token, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The version written right after the token ("Chrome/120.0.6099", "OS 17_1"), or 0.0.</summary>
        private Version VersionAfter(string token)
        {
            var start = _ua.IndexOf(token, StringComparison.OrdinalIgnoreCase) + token.Length;
            var end = start;
            while (end < _ua.Length && (char.IsAsciiDigit(_ua[end]) || _ua[end] == '.' || _ua[end] == '_'))
            {
                end++;
            }
            var parts = _ua[start..end].Replace('_', '.').Split('.', StringSplitOptions.RemoveEmptyEntries).Take(4).ToArray();
            return Version.TryParse(parts.Length == 1 ? parts[0] + ".0" : string.Join(".", parts), out var version) ? version : None;
        }
    }
}
