using DormeVik.Contracts;
using DormeVik.Data.Contracts;
using DormeVik.Repositories;
using DormeVik.Repositories.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace DormeVik.Extensions;

/// <summary>
/// Provides extension methods for the <see cref="IServiceCollection"/> interface.
/// </summary>
public static class WebApplicationBuilderExtensions
{
    /// <summary>
    /// Adds the translations service and its dependencies to the service collection.
    /// </summary>
    /// <typeparam name="TDbContext">The type of the database context</typeparam>
    /// <typeparam name="TTranslationsService">The type of the translations service</typeparam>
    /// <param name="services">The service collection</param>
    /// <param name="singleton">Specifies whether the translations repository should be registered as a singleton</param>
    public static void AddTranslationsService<TDbContext, TTranslationsService>(this IServiceCollection services,
        bool singleton) where TDbContext : IWithTranslationsDbContext
        where TTranslationsService : BaseTranslationsService
    {
        // Scoped so each request gets its own context, disposed when the request ends.
        services.AddScoped(typeof(IWithTranslationsDbContext), typeof(TDbContext));
        // The repositories read and add through ITranslationsManager: that is the same context.
        services.AddScoped<ITranslationsManager>((s) => s.GetRequiredService<IWithTranslationsDbContext>());
        services.AddScoped(typeof(TTranslationsService));
        if (singleton == true)
        {
            // One repository for the whole app; if it depends on the scoped database context, the
            // container's scope validation rejects it or it keeps the first context it got.
            services.AddSingleton<ITranslationsRepository, SingletonTranslationsRepository>();
        }
        else
        {
            // A new repository per request, sharing that request's scoped context and service;
            // nothing is kept between requests.
            services.AddScoped<ITranslationsRepository, ScopedTranslationsRepository>();
        }
    }
}
