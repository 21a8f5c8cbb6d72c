// Stand-in for the NuGet package Wangkanai.Detection: the real package cannot be restored here
// (its dependencies are not served). Only what the web code reads is provided, written from its
// callers (Administrator HomeController.LoginCheck). No value is ever null.

using Wangkanai.Detection.Models;

namespace Wangkanai.Detection.Services
{
    /// <summary>What the current request's User-Agent header says about its sender.</summary>
    public interface IDetectionService
    {
        IDeviceService Device { get; }
        IPlatformService Platform { get; }
        IEngineService Engine { get; }
        ICrawlerService Crawler { get; }
        IBrowserService Browser { get; }
    }

    public interface IDeviceService
    {
        Device Type { get; }
    }

    public interface IPlatformService
    {
        Platform Name { get; }
        /// <summary>0.0 when unknown.</summary>
        Version Version { get; }
        Processor Processor { get; }
    }

    public interface IEngineService
    {
        Engine Name { get; }
    }

    public interface ICrawlerService
    {
        Crawler Name { get; }
        /// <summary>0.0 when unknown or not a crawler.</summary>
        Version Version { get; }
        bool IsCrawler { get; }
    }

    public interface IBrowserService
    {
        Browser Name { get; }
        /// <summary>0.0 when unknown.</summary>
        Version Version { get; }
    }
}
