// Stand-in for the NuGet package Wangkanai.Detection: the real package cannot be restored here
// (its dependencies are not served). This implementation reads the request's User-Agent header
// with a few simple rules of its own; it is meant for recording a login session, not for exact
// browser statistics.

using Microsoft.AspNetCore.Http;
using Wangkanai.Detection.Models;

namespace Wangkanai.Detection.Services
{
    /// <summary>
    /// Scoped: reads the User-Agent header of the current request (through IHttpContextAccessor)
    /// once, when it is made. Without a request or header every name is Unknown and every
    /// version 0.0.
    /// </summary>
    internal sealed class DetectionService : IDetectionService
    {
        public DetectionService(IHttpContextAccessor httpContextAccessor)
        {
            var userAgent = httpContextAccessor?.HttpContext?.Request.Headers.UserAgent.ToString() ?? string.Empty;
            var rules = new UserAgentRules(userAgent);

            var crawler = rules.DetectCrawler(out var crawlerVersion);
            var isCrawler = crawler != Models.Crawler.Unknown;
            var platform = rules.DetectPlatform(out var platformVersion);

            Crawler = new CrawlerResult(crawler, crawlerVersion, isCrawler);
            Platform = new PlatformResult(platform, platformVersion, rules.DetectProcessor());
            Device = new DeviceResult(rules.DetectDevice(isCrawler));
            Engine = new EngineResult(rules.DetectEngine());
            var browser = rules.DetectBrowser(out var browserVersion);
            Browser = new BrowserResult(browser, browserVersion);
        }

        public IDeviceService Device { get; }
        public IPlatformService Platform { get; }
        public IEngineService Engine { get; }
        public ICrawlerService Crawler { get; }
        public IBrowserService Browser { get; }

        private sealed record DeviceResult(Device Type) : IDeviceService;

        private sealed record PlatformResult(Platform Name, Version Version, Processor Processor) : IPlatformService;

        private sealed record EngineResult(Engine Name) : IEngineService;

        private sealed record CrawlerResult(Crawler Name, Version Version, bool IsCrawler) : ICrawlerService;

        private sealed record BrowserResult(Browser Name, Version Version) : IBrowserService;
    }
}
