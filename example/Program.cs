/*
 * Runs a small web app whose endpoint prints three texts translated for the culture given in its
 * route, read from a fixed in-memory list. ExampleTexts turns each property into a lookup by
 * property name, with the argument to T as the default text. MemoryTranslations serves the records
 * and never stores new ones.
 */
using BrivonorLogger;
using DormeVik;
using DormeVik.Contracts;
using DormeVik.Extensions;
using DormeVik.Models.Contracts;
using Microsoft.AspNetCore.Html;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddHttpContextAccessor();
// The logger must be registered before the translations service, since registering without one
// throws.
builder.Services.AddSingleton<Logger>();
builder.Services.AddTranslationsService<ExampleTexts, MemoryTranslations>(singleton: true);

var app = builder.Build();
// Params fills the {0} in the greeting, so a request for "fr" prints "Bonjour, Ana !".
app.MapGet("/{culture}/texts", (ExampleTexts texts) => $"{texts.Title}\n{texts.Greeting.Params("Ana")}\n{texts.Farewell}\n");
app.Run();

class ExampleTexts(IHttpContextAccessor contextAccessor, IServiceScopeFactory serviceScopeFactory)
    : BaseTranslationsService(contextAccessor, serviceScopeFactory)
{
    public HtmlString Title => T("Translated texts");
    public HtmlString Greeting => T("Hello, {0}!");
    public HtmlString Farewell => T("Goodbye");
}

class Translation(string name, string defaultValue, Dictionary<string, string> values) : ITranslation
{
    /// <summary>
    /// Gives null for a culture the record lacks, such as "it".
    /// </summary>
    public string GetValueForCulture(string cultureCode) => values.GetValueOrDefault(cultureCode)!;
    public string? DefaultValue { get; set; } = defaultValue;
    public string Name { get; set; } = name;
    public DateTime ValueUpdateTime { get; set; }
}

class MemoryTranslations : ITranslationsManager
{
    /// <summary>
    /// Static, so every request and instance reads the same three records.
    /// </summary>
    private static readonly List<ITranslation> Store =
    [
        new Translation("Title", "Translated texts", new() { ["fr"] = "Textes traduits", ["de"] = "Übersetzte Texte" }),
        new Translation("Greeting", "Hello, {0}!", new() { ["fr"] = "Bonjour, {0} !", ["de"] = "Hallo, {0}!" }),
        new Translation("Farewell", "Goodbye", new() { ["fr"] = "Au revoir", ["de"] = "Auf Wiedersehen" }),
    ];

    /// <summary>
    /// Hands back a copy, so callers cannot change the static list.
    /// </summary>
    public Task<List<ITranslation>> GetTranslations() => Task.FromResult(Store.ToList());

    public Task<ITranslation?> GetTranslationByName(string name) => Task.FromResult(Store.FirstOrDefault((t) => t.Name == name));

    /// <summary>
    /// Stores nothing and returns null, so names missing from Store stay missing.
    /// </summary>
    public Task<ITranslation?> AddTranslation(string name, string? value = null) => Task.FromResult<ITranslation?>(null);
}
