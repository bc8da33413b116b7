/*
 * Resolves each translation directly from ITranslationsManager on every call, with no caching, so
 * UpdateTranslations does nothing. A name that the store does not have is added with the given
 * default value. The text is then chosen for the requested culture.
 */
using DormeVik.Contracts;
using DormeVik.Models.Contracts;
using DormeVik.Repositories.Contracts;
using Microsoft.Extensions.DependencyInjection;

namespace DormeVik.Repositories
{
    internal class ScopedTranslationsRepository : ITranslationsRepository
    {
        #region Fields

        private readonly IServiceProvider _serviceProvider;

        #endregion

        #region Constructors

        public ScopedTranslationsRepository(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }
        #endregion

        #region Public Methods

        public string GetTranslation(string? culture, string name, string defaultValue)
        {
            // .Result blocks the caller until the asynchronous find-or-add has finished.
            var translation = GetTranslationObject(name, defaultValue).Result;

            // If the store neither finds nor adds the record, the name itself is returned, not the
            // default text.
            if (translation is null) return name;

            // Unlike the singleton repository, this one does not fall back to the request's route
            // value; an empty or null culture throws.
            if (string.IsNullOrWhiteSpace(culture)) throw new Exception("Can't get translations without culture");

            string value = translation.GetValueForCulture(culture);

            // An empty or null culture value falls back to DefaultValue and then to Name.
            if (!string.IsNullOrEmpty(value)) return value;

            return translation.DefaultValue ?? translation.Name;

        }

        public void UpdateTranslations() { }

        #endregion

        #region Private Methods

        private async Task<ITranslation?> GetTranslationObject(string name, string? value = null)
        {
            // The manager comes from a new scope that is disposed when this method returns.
            using var scope = _serviceProvider.CreateScope();

            var translationsManager = scope.ServiceProvider.GetRequiredService<ITranslationsManager>();

            var translation = await translationsManager.GetTranslationByName(name);

            if (translation is not null) return translation;

            return await translationsManager.AddTranslation(name, value);
        }

        #endregion

    }
}
