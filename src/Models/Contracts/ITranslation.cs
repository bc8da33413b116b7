/*
 * Contract for a named translation record that holds a default text, per-culture values and an
 * update time.
 */
namespace DormeVik.Models.Contracts
{
    public interface ITranslation
    {
        string GetValueForCulture(string cultureCode);

        string? DefaultValue { get; set; }

        string Name { get; set; }

        DateTime ValueUpdateTime { get; set; }
    }
}
