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
        Linux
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
        Trident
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
        InternetExplorer
    }

    public enum Crawler
    {
        Unknown,
        Others,
        Google,
        Bing,
        Yandex
    }
}
