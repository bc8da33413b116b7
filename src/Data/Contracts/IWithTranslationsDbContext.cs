using DormeVik.Contracts;
using DormeVik.Models.Contracts;

namespace DormeVik.Data.Contracts;

/// <summary>
/// Represents a database context that provides access to translations.
/// </summary>
public interface IWithTranslationsDbContext : IDisposable, ITranslationsManager
{
    /// <summary>
    /// Gets all the translations from the database context.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains a list of <see cref="ITranslation"/> objects.</returns>
    new Task<List<ITranslation>> GetTranslations();

    /// <summary>
    /// Retrieves a translation by its name.
    /// </summary>
    /// <param name="name">The name of the translation.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the translation if found; otherwise, null.</returns>
    new Task<ITranslation?> GetTranslationByName(string name);

    /// <summary>
    /// Adds a translation to the database context.
    /// </summary>
    /// <param name="name">The name of the translation.</param>
    /// <param name="value">The value of the translation. (optional)</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the added translation.</returns>
    new Task<ITranslation> AddTranslation(string name, string? value = null);
}
