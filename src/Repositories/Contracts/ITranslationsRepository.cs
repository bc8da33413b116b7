/*
 * Looks up translated text by culture and name, and refreshes any cached translations.
 */
namespace DormeVik.Repositories.Contracts
{
    interface ITranslationsRepository
    {
        string GetTranslation(string culture, string name, string defaultValue);
        void UpdateTranslations();
    }
}
