/*
 * Registers MetricsStaticInfo as the singleton IMetricsStaticInfo and returns the collection for
 * chaining. Calling it twice adds a second registration, and resolving the service gives the last
 * one.
 */
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Metrics;
using CyneRex.OpenMetrics.Autorization;
using CyneRex.OpenMetrics.Otlp;

namespace CyneRex.OpenMetrics.Metrics
{
    public static class ServiceCollectionExtension
    {
        public static IServiceCollection AddMetricsStaticInfo(this IServiceCollection services) 
        {
            return services.AddSingleton<IMetricsStaticInfo, MetricsStaticInfo>();
        }
    }    
}
