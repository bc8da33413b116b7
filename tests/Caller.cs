/*
 * MemoryContext wraps the very list the tests register, so records it adds show up in the tests'
 * own store. Greeting links one enum member to a TestTexts property by name. TestTexts gives the
 * property names and default texts that the tests look up.
 */
using DormeVik.Data.Contracts;
using DormeVik.DataAnnotations;
using DormeVik.Models.Contracts;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace DormeVik.Tests
{
    // The caller's part: a translation record, an in-memory store that serves both as the
    // translations manager and as the database context, and a derived translations service.
    public class Translation : ITranslation
    {
        /// <summary>
        /// Getter-only, yet object initializers can still fill it with per-culture entries.
        /// </summary>
        public Dictionary<string, string> Values { get; } = new();

        /// <summary>
        /// Null when the culture has no entry; only Values is consulted, not DefaultValue.
        /// </summary>
        public string GetValueForCulture(string cultureCode) => Values.GetValueOrDefault(cultureCode)!;

        public string? DefaultValue { get; set; }

        public string Name { get; set; } = string.Empty;

        public DateTime ValueUpdateTime { get; set; }
    }

    public class MemoryContext(List<ITranslation> store) : IWithTranslationsDbContext
    {
        public Task<List<ITranslation>> GetTranslations() => Task.FromResult(store.ToList());

        public Task<ITranslation?> GetTranslationByName(string name) => Task.FromResult(store.FirstOrDefault((t) => t.Name == name));

        /// <summary>
        /// The new record has no per-culture values, only its name and default text.
        /// </summary>
        public Task<ITranslation> AddTranslation(string name, string? value = null)
        {
            ITranslation translation = new Translation { Name = name, DefaultValue = value };
            store.Add(translation);
            return Task.FromResult(translation);
        }

        /// <summary>
        /// The list outlives the context, so there is nothing to release.
        /// </summary>
        public void Dispose() { }
    }

    public enum Greeting
    {
        /// <summary>
        /// Resolves through the Hello property, so under "fr" the tests expect "Bonjour".
        /// </summary>
        [EnumWithTranslation(nameof(TestTexts.Hello))]
        Hello,
        /// <summary>
        /// Has no attribute; the tests expect an empty string for it.
        /// </summary>
        Plain,
    }

    public class TestTexts(IHttpContextAccessor? contextAccessor, IServiceScopeFactory? serviceScopeFactory)
        : BaseTranslationsService(contextAccessor, serviceScopeFactory)
    {
        /// <summary>
        /// The {0} is left for Params to fill.
        /// </summary>
        public HtmlString Welcome => T("Welcome, {0}");

        public HtmlString Hello => T("Hello");
    }
}
