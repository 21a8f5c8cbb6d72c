// Stand-in for the NuGet package Wangkanai.Detection: the real package cannot be restored here
// (its dependencies are not served). This is the registration call Program.cs makes.

using Microsoft.Extensions.DependencyInjection.Extensions;
using Wangkanai.Detection.Services;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class DetectionServiceCollectionExtensions
    {
        /// <summary>
        /// Registers IHttpContextAccessor and IDetectionService (scoped: one per request).
        /// </summary>
        public static IServiceCollection AddDetection(this IServiceCollection services)
        {
            ArgumentNullException.ThrowIfNull(services);
            services.AddHttpContextAccessor();
            services.TryAddScoped<IDetectionService, DetectionService>();
            return services;
        }
    }
}
