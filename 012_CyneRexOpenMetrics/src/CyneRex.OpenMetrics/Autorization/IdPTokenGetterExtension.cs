/*
 * Registers a named HttpClient whose base address is IdPOptions.Uri and lets the caller extend its
 * builder. It then sets how long pooled handlers live and registers a scoped IJwtTokenSource built
 * from that client. Resolving the token source needs an IUriResolver registration, which AddOAuth
 * adds before calling this method.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;
using System.IdentityModel.Tokens.Jwt;

namespace CyneRex.OpenMetrics.Autorization
{
    public static class IdPTokenGetterExtension
    {
        public static IServiceCollection AddIdPTokenGetter(
            this IServiceCollection services,
            IdPOptions options,          
            Action<IHttpClientBuilder>? httpClientBuilderOptions = null)
        {
            // The client name is the string "ServiceCollectionAuthExtension", and the factory
            // lookup below must use the identical name to get this configuration.
            IHttpClientBuilder httpClient = services.AddHttpClient(nameof(ServiceCollectionAuthExtension), client =>
            {
                client.BaseAddress = options.Uri;
            });
            if (httpClientBuilderOptions != null) 
            { 
                httpClientBuilderOptions(httpClient);
            }    
            // Handlers are recycled after this span, which is two minutes unless changed.
            httpClient.SetHandlerLifetime(options.handlerLifetime);

            services.AddScoped<IJwtTokenSource>(s =>
            {
                return new IdPTokenClient(s.GetRequiredService<IHttpClientFactory>().CreateClient(nameof(ServiceCollectionAuthExtension)), s.GetRequiredService<IUriResolver>()
                    );
            });                  
            return services;
        }
    }
}
