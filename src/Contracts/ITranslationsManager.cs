/*
 * Asynchronous store of translation records, which can list them all, find one by name, or add one
 * with an optional value.
 */
using DormeVik.Models.Contracts;

namespace DormeVik.Contracts
{
    public interface ITranslationsManager
    {
        Task<List<ITranslation>> GetTranslations();
        Task<ITranslation?> GetTranslationByName(string name);
        Task<ITranslation?> AddTranslation(string name, string? value = null);
    }
}
