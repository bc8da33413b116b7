/*
 * Keeps every translation record in a memory cache, which is loaded from ITranslationsManager on
 * the first lookup and reloaded whenever UpdateTranslations is called. Names are matched against
 * the cached list. A name that is not cached is logged as a warning and its default text is
 * returned, without adding it to the store. When no culture is passed, the current request's
 * "culture" route value is used.
 */
using BrivonorLogger;
using DormeVik.Contracts;
using DormeVik.Models.Contracts;
using DormeVik.Repositories.Contracts;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.CompilerServices;

namespace DormeVik.Repositories
{
    class SingletonTranslationsRepository : ITranslationsRepository
    {
        #region Fields

        /// <summary>
        /// The lock is static, so reloads are serialized across all instances; reads of
        /// _translations do not take it.
        /// </summary>
        private static readonly Lock Lock = new();

        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly IServiceProvider _serviceProvider;
        private readonly Logger _logger;

        private List<ITranslation>? _translations = null;

        #endregion

        #region Constructors

        public SingletonTranslationsRepository(IHttpContextAccessor contextAccessor, IServiceProvider serviceProvider, Logger logger)
        {
            _httpContextAccessor = contextAccessor;
            _serviceProvider = serviceProvider;
            _logger = logger;
        }

        #endregion

        #region Public Methods

        public string GetTranslation(string? culture, string name, string defaultValue)
        {
            var translation = GetTranslationObject(name, defaultValue);

            if (translation is null)
            {
                _logger.Warning($"Missing translation with name \"{name}\" on database!");

                return defaultValue;
            }

            if (string.IsNullOrWhiteSpace(culture))
                culture = GetCultureCode();

            // The fallback to DefaultValue and then Name happens only when GetValueForCulture
            // returns null; an empty string is returned as it is, unlike in the scoped repository.
            return translation.GetValueForCulture(culture) ?? translation.DefaultValue ?? translation.Name;

        }

        public void UpdateTranslations()
        {
            using var lockScope = Lock.EnterScope();

            using var scope = _serviceProvider.CreateScope();

            var translationsManager = scope.ServiceProvider.GetRequiredService<ITranslationsManager>();

            // The whole list reference is replaced, and .Result blocks until the manager returns.
            _translations = translationsManager.GetTranslations().Result;
        }

        #endregion

        #region Private Methods

        private ITranslation? GetTranslationObject(string name, string? value = null)
        {
            // This is a lazy first load; if several threads see null at once, each one reloads in
            // turn under the lock.
            if (_translations is null) UpdateTranslations();

            // Matching uses CurrentCultureIgnoreCase, so "Welcome" matches "WELCOME"; when names
            // repeat, the first match wins.
            return _translations?.FirstOrDefault((t) => string.Equals(t.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        private string GetCultureCode()
        {
            // Returns an empty string when there is no request or no "culture" route value.
            return _httpContextAccessor?.HttpContext?.Request.RouteValues["culture"]?.ToString() ?? string.Empty;
        }

        #endregion
    }
}
