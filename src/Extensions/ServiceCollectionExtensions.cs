/*
 * Registers a translation service, its manager and one of two repository implementations with
 * dependency injection, and refuses to do so unless a Logger is already registered.
 */
using BrivonorLogger;
using DormeVik.Contracts;
using DormeVik.Repositories;
using DormeVik.Repositories.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace DormeVik.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public static void AddTranslationsService<TTranslationsService, TTranslationsManager>(this IServiceCollection services, bool singleton)
            where TTranslationsService : BaseTranslationsService
            where TTranslationsManager : class, ITranslationsManager
        {
            // Only registrations made before this call are checked, so the Logger must be added
            // first; otherwise InvalidOperationException is thrown.
            if (services.All((s) => s.ServiceType != typeof(Logger))) throw new InvalidOperationException("Brivonor Logger service is required");

            services.AddScoped<TTranslationsService>();
            services.AddScoped<ITranslationsManager, TTranslationsManager>();
            // True shares one caching repository for the whole application, while false creates a
            // non-caching repository for each scope.
            if (singleton)
                services.AddSingleton<ITranslationsRepository, SingletonTranslationsRepository>();
            else
                services.AddScoped<ITranslationsRepository, ScopedTranslationsRepository> ();
        }
    }
}
