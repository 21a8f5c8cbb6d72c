// Stand-in for the NuGet package Wangkanai.Detection: the real package cannot be restored here
// (its dependencies are not served). Only what the web code reads is provided, written from its
// callers. These values are only turned into text (ToString) by the web code.

namespace Wangkanai.Detection.Models
{
    public enum Device
    {
        Unknown,
        Desktop,
        Tablet,
        Mobile,
        Tv,
        Console,
        Crawler
    }

    public enum Platform
    {
        Unknown,
        Others,
        Windows,
        Mac,
        iOS,
        Android,
        Linux,
        ChromeOS
    }

    public enum Processor
    {
        Unknown,
        Others,
        x86,
        x64,
        ARM
    }

    public enum Engine
    {
        Unknown,
        Others,
        Blink,
        WebKit,
        Gecko,
        Trident,
        EdgeHTML,
        Presto
    }

    public enum Browser
    {
        Unknown,
        Others,
        Chrome,
        Edge,
        Firefox,
        Safari,
        Opera,
        SamsungBrowser,
        InternetExplorer
    }

    public enum Crawler
    {
        Unknown,
        Others,
        Google,
        Bing,
        Yahoo,
        Baidu,
        Yandex,
        DuckDuckGo,
        Facebook,
        Twitter,
        LinkedIn
    }
}
