// Stand-in for the NuGet package Wangkanai.Detection: the real package cannot be restored here
// (its dependencies are not served). These are simple rules of this stand-in's own: the first
// rule whose token occurs in the User-Agent (case-insensitive) decides.

using Wangkanai.Detection.Models;

namespace Wangkanai.Detection.Services
{
    internal sealed class UserAgentRules
    {
        private static readonly Version None = new Version(0, 0);

        private static readonly (string Token, Crawler Name)[] KnownCrawlers =
        {
            ("Googlebot", Crawler.Google),
            ("bingbot", Crawler.Bing),
            ("Slurp", Crawler.Yahoo),
            ("Baiduspider", Crawler.Baidu),
            ("YandexBot", Crawler.Yandex),
            ("DuckDuckBot", Crawler.DuckDuckGo),
            ("facebookexternalhit", Crawler.Facebook),
            ("Twitterbot", Crawler.Twitter),
            ("LinkedInBot", Crawler.LinkedIn),
        };

        private static readonly string[] CrawlerWords = { "bot", "crawl", "spider", "slurp" };

        private readonly string _ua;

        public UserAgentRules(string userAgent)
        {
            _ua = userAgent?.Trim() ?? string.Empty;
        }

        private bool IsEmpty => _ua.Length == 0;

        public Crawler DetectCrawler(out Version version)
        {
            version = None;
            if (IsEmpty)
            {
                return Crawler.Unknown;
            }
            foreach (var (token, name) in KnownCrawlers)
            {
                if (Has(token))
                {
                    version = VersionAfter(token + "/") ?? None;
                    return name;
                }
            }
            return HasAny(CrawlerWords) ? Crawler.Others : Crawler.Unknown;
        }

        public Platform DetectPlatform(out Version version)
        {
            version = None;
            if (IsEmpty)
            {
                return Platform.Unknown;
            }
            if (Has("Windows Phone"))
            {
                version = VersionAfter("Windows Phone ") ?? None;
                return Platform.Windows;
            }
            if (Has("Windows"))
            {
                version = VersionAfter("Windows NT ") ?? None;
                return Platform.Windows;
            }
            // iOS and Android before Mac and Linux: their agents also name those.
            if (HasAny("iPhone", "iPad", "iPod"))
            {
                version = VersionAfter(" OS ") ?? None;
                return Platform.iOS;
            }
            if (Has("Android"))
            {
                version = VersionAfter("Android ") ?? None;
                return Platform.Android;
            }
            if (Has("CrOS"))
            {
                return Platform.ChromeOS;
            }
            if (HasAny("Mac OS X", "Macintosh"))
            {
                version = VersionAfter("Mac OS X ") ?? None;
                return Platform.Mac;
            }
            if (HasAny("Linux", "X11"))
            {
                return Platform.Linux;
            }
            return Platform.Others;
        }

        public Processor DetectProcessor(Platform platform)
        {
            if (IsEmpty)
            {
                return Processor.Unknown;
            }
            if (HasAny("x86_64", "x86-64", "x64", "Win64", "WOW64", "amd64"))
            {
                return Processor.x64;
            }
            if (HasAny("aarch64", "arm64", "armv", "arm;", "; arm") || platform == Platform.iOS || platform == Platform.Android)
            {
                return Processor.ARM;
            }
            if (HasAny("i686", "i386", "x86") || platform == Platform.Windows)
            {
                return Processor.x86;
            }
            if (platform == Platform.Mac && Has("Intel"))
            {
                return Processor.x64;
            }
            return Processor.Others;
        }

        public Device DetectDevice(bool isCrawler)
        {
            if (IsEmpty)
            {
                return Device.Unknown;
            }
            if (isCrawler)
            {
                return Device.Crawler;
            }
            if (HasAny("PlayStation", "Xbox", "Nintendo"))
            {
                return Device.Console;
            }
            if (HasAny("SmartTV", "SMART-TV", "GoogleTV", "AppleTV", "HbbTV", "Roku"))
            {
                return Device.Tv;
            }
            if (HasAny("iPad", "Tablet") || (Has("Android") && !Has("Mobile")))
            {
                return Device.Tablet;
            }
            if (HasAny("Mobi", "iPhone", "iPod", "Windows Phone", "Android"))
            {
                return Device.Mobile;
            }
            return Device.Desktop;
        }

        public Engine DetectEngine(Platform platform)
        {
            if (IsEmpty)
            {
                return Engine.Unknown;
            }
            if (HasAny("Trident/", "MSIE "))
            {
                return Engine.Trident;
            }
            if (Has("Edge/"))
            {
                return Engine.EdgeHTML;
            }
            if (Has("Presto/"))
            {
                return Engine.Presto;
            }
            // Every browser on iOS draws with WebKit.
            if (Has("AppleWebKit/") && platform != Platform.iOS && HasAny("Chrome/", "Chromium/"))
            {
                return Engine.Blink;
            }
            if (Has("AppleWebKit/"))
            {
                return Engine.WebKit;
            }
            if (Has("Gecko/"))
            {
                return Engine.Gecko;
            }
            return Engine.Others;
        }

        public Browser DetectBrowser(out Version version)
        {
            version = None;
            if (IsEmpty)
            {
                return Browser.Unknown;
            }
            var rules = new (string Token, string VersionToken, Browser Name)[]
            {
                ("Edg/", "Edg/", Browser.Edge),
                ("EdgA/", "EdgA/", Browser.Edge),
                ("EdgiOS/", "EdgiOS/", Browser.Edge),
                ("Edge/", "Edge/", Browser.Edge),
                ("OPR/", "OPR/", Browser.Opera),
                ("Opera", "Version/", Browser.Opera),
                ("SamsungBrowser/", "SamsungBrowser/", Browser.SamsungBrowser),
                ("Firefox/", "Firefox/", Browser.Firefox),
                ("FxiOS/", "FxiOS/", Browser.Firefox),
                ("CriOS/", "CriOS/", Browser.Chrome),
                ("Chrome/", "Chrome/", Browser.Chrome),
                ("Chromium/", "Chromium/", Browser.Chrome),
                ("MSIE ", "MSIE ", Browser.InternetExplorer),
                ("Trident/", "rv:", Browser.InternetExplorer),
                ("Safari/", "Version/", Browser.Safari),
            };
            foreach (var (token, versionToken, name) in rules)
            {
                if (Has(token))
                {
                    version = VersionAfter(versionToken) ?? (name == Browser.Opera ? VersionAfter("Opera/") : null) ?? None;
                    return name;
                }
            }
            return Browser.Others;
        }

        private bool Has(string token) => _ua.Contains(token, StringComparison.OrdinalIgnoreCase);

        private bool HasAny(params string[] tokens) => tokens.Any(Has);

        /// <summary>
        /// The version written right after the token ("Chrome/120.0.6099.71", "OS 17_1"): up to
        /// four numbers split by dots or underscores; null when none follows.
        /// </summary>
        private Version VersionAfter(string token)
        {
            var start = _ua.IndexOf(token, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                return null;
            }
            start += token.Length;
            var end = start;
            while (end < _ua.Length && (char.IsAsciiDigit(_ua[end]) || _ua[end] == '.' || _ua[end] == '_'))
            {
                end++;
            }
            var parts = _ua[start..end]
                .Split(new[] { '.', '_' }, StringSplitOptions.RemoveEmptyEntries)
                .Take(4)
                .Select(p => int.TryParse(p, out var n) ? n : -1)
                .TakeWhile(n => n >= 0)
                .ToArray();
            return parts.Length switch
            {
                0 => null,
                1 => new Version(parts[0], 0),
                2 => new Version(parts[0], parts[1]),
                3 => new Version(parts[0], parts[1], parts[2]),
                _ => new Version(parts[0], parts[1], parts[2], parts[3]),
            };
        }
    }
}
