/*
 * Each test builds its own provider over a shared list and a request whose route culture starts as
 * "fr". It then checks lookup, the default-text fallback, and the difference between scoped adding
 * and singleton caching. It also covers how the culture is read, enum and by-name lookups,
 * placeholder filling and building records from properties.
 */
using BrivonorLogger;
using DormeVik.Extensions;
using DormeVik.Helpers;
using DormeVik.Models.Contracts;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace DormeVik.Tests
{
    // One class, so that its tests run one at a time: one of them swaps Console.Error.
    public class TranslationsTests
    {
        /// <summary>
        /// Only "Hello" exists, so "Welcome" serves as the missing name throughout.
        /// </summary>
        private readonly List<ITranslation> _store = [new Translation { Name = "Hello", DefaultValue = "Hello", Values = { ["fr"] = "Bonjour", ["de"] = "Hallo" } }];
        private readonly DefaultHttpContext _context = new();

        public TranslationsTests() => _context.Request.RouteValues["culture"] = "fr";

        private ServiceCollection Services()
        {
            var services = new ServiceCollection();
            services.AddSingleton(new Logger());
            // The accessor is bound to _context, so later route changes are seen by services
            // already built.
            services.AddSingleton<IHttpContextAccessor>(new HttpContextAccessor { HttpContext = _context });
            // MemoryContext receives this same list instance from the container.
            services.AddSingleton(_store);
            return services;
        }

        private static TestTexts Resolve(IServiceCollection services) =>
            services.BuildServiceProvider().CreateScope().ServiceProvider.GetRequiredService<TestTexts>();

        private TestTexts Texts(bool singleton)
        {
            var services = Services();
            services.AddTranslationsService<TestTexts, MemoryContext>(singleton);
            return Resolve(services);
        }

        [Fact]
        public void ScopedRepositoryTranslatesAddsMissingNamesAndNeedsACulture()
        {
            var texts = Texts(singleton: false);

            // Scoped: the missing "Welcome" falls back to its default text and is added to the
            // store with that default.
            Assert.Equal("Bonjour", texts.Hello.Value);
            Assert.Equal("Welcome, {0}", texts.Welcome.Value);
            Assert.Contains(_store, (t) => t.Name == "Welcome" && t.DefaultValue == "Welcome, {0}");

            _context.Request.RouteValues["culture"] = "";
            // An empty culture makes a freshly resolved service throw on first lookup.
            Assert.Throws<Exception>(() => Texts(singleton: false).Hello);
        }

        [Fact]
        public void SingletonRepositoryCachesAndWarnsOfMissingNames()
        {
            var texts = Texts(singleton: true);
            Assert.Equal("Bonjour", texts.Hello.Value);

            var error = new StringWriter();
            var original = Console.Error;
            // The stub logger writes to Console.Error, so swapping it captures the warning; the
            // finally restores it even if the assert fails.
            Console.SetError(error);
            try
            {
                Assert.Equal("Welcome, {0}", texts.Welcome.Value);
            }
            finally
            {
                Console.SetError(original);
            }
            Assert.Contains("\"Welcome\"", error.ToString());

            // The singleton keeps its cached records, so the new French value appears only after
            // UpdateTranslations.
            _store.Add(new Translation { Name = "Welcome", Values = { ["fr"] = "Bienvenue, {0}" } });
            Assert.Equal("Welcome, {0}", texts.Welcome.Value);
            texts.UpdateTranslations();
            Assert.Equal("Bienvenue, {0}", texts.Welcome.Value);
        }

        [Fact]
        public void DbContextRegistrationReadsAndAddsThroughTheContext()
        {
            var services = Services();
            services.AddTranslationsService<MemoryContext, TestTexts>(singleton: false);
            var texts = Resolve(services);

            Assert.Equal("Bonjour", texts.Hello.Value);
            Assert.Equal("Welcome, {0}", texts.Welcome.Value);
            Assert.Contains(_store, (t) => t.Name == "Welcome");
        }

        [Fact]
        public void RegisteringWithoutLoggerThrows()
        {
            // Without a registered Logger, registration itself fails.
            Assert.Throws<InvalidOperationException>(() => new ServiceCollection().AddTranslationsService<TestTexts, MemoryContext>(true));
        }

        [Fact]
        public void CultureIsReadOnceUnlessDynamic()
        {
            var texts = Texts(singleton: false);
            _context.Request.RouteValues["culture"] = "de";
            // The culture was read once as "fr", so changing the route to "de" has no effect yet.
            Assert.Equal("Bonjour", texts.Hello.Value);

            texts.SetDynamicCulture(true);
            texts.SetCulture("it");
            // Dynamic culture rereads the route, so "de" wins over the "it" just set.
            Assert.Equal("Hallo", texts.Hello.Value);

            texts.SetDynamicCulture(false);
            // With dynamic culture off, "it" applies, which the record lacks, so the default text
            // returns.
            Assert.Equal("Hello", texts.Hello.Value);
        }

        [Fact]
        public void EnumAndDynamicTranslationsGoByPropertyName()
        {
            var texts = Texts(singleton: false);

            Assert.Equal("Bonjour", texts.GetEnumTranslation(Greeting.Hello).Value);
            Assert.Equal(string.Empty, texts.GetEnumTranslation(Greeting.Plain).Value);
            Assert.Equal(string.Empty, texts.GetDynamicTranslation("Missing").Value);
        }

        [Fact]
        public void ParamsFillsPlaceholders()
        {
            // Params needs no services, so both constructor arguments can be null.
            Assert.Equal("Welcome, Ana", new TestTexts(null, null).Welcome.Params("Ana").Value);
        }

        [Fact]
        public void HelperBuildsOneRecordAPropertyByName()
        {
            var translations = TranslationsHelper.GetTranslationObjects<TestTexts, Translation>(new TestTexts(null, null));

            // The expected order puts Hello before Welcome, though Welcome is declared first.
            Assert.Equal(["Hello", "Welcome"], translations.Select((t) => t.Name));
            Assert.Equal(["Hello", "Welcome, {0}"], translations.Select((t) => t.DefaultValue));
        }
    }
}
