/*
 * AddOAuth registers the URI resolver, the bearer token handler, a memory cache and the token
 * generator. It reads the identity-provider address from the delegate and passes it to
 * AddIdPTokenGetter, adding BearerTokenHandler to the token client's pipeline. AddOtlpAuth
 * attaches AuthHeaderHandler to the client named "OtlpMetricExporter".
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;

namespace CyneRex.OpenMetrics.Autorization
{
    public static class ServiceCollectionAuthExtension
    {
        public static IServiceCollection AddOAuth(this IServiceCollection services, Func<string> url)
        {
            services.AddSingleton<IUriResolver, UriResolver>();
            services.AddTransient<BearerTokenHandler>();

            IdPOptions options = new IdPOptions();
            // The delegate runs once, here. A null delegate or a null result makes the Uri
            // constructor throw.
            options.SetUri(new Uri(url?.Invoke()));

            services.AddIdPTokenGetter(options, builder => builder.AddHttpMessageHandler<BearerTokenHandler>());

            services.AddMemoryCache();
            services.AddSingleton<ITokenGenerator, TokenGenerator>();

            return services;
        }

        public static IServiceCollection AddOtlpAuth(this IServiceCollection services)
        {
            services.AddTransient<AuthHeaderHandler>();
            services.AddHttpClient("OtlpMetricExporter").AddHttpMessageHandler<AuthHeaderHandler>();
            return services;
        }
    }
}
