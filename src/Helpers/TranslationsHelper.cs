/*
 * Builds one ITranslation record for each public property of a translation service type, ordered
 * by property name, with the property's current value as its default text.
 */
using DormeVik.Models.Contracts;

namespace DormeVik.Helpers
{
    public static class TranslationsHelper
    {
        public static List<TTranslationType> GetTranslationObjects<TTranslationsService, TTranslationType>(BaseTranslationsService translationsService)
            where TTranslationsService: BaseTranslationsService
            where TTranslationType : ITranslation, new()
        {
            var translations = new List<TTranslationType>();

            var properties = typeof(TTranslationsService).GetProperties().OrderBy(t => t.Name);

            foreach (var property in properties)
            {
                // Each getter runs against the given instance; a property that returns something
                // other than HtmlString makes the cast throw, and a null value leaves DefaultValue
                // null.
                var defaultValue = (Microsoft.AspNetCore.Html.HtmlString)property.GetValue(translationsService)!;

                var translation = new TTranslationType() 
                {
                    Name = property.Name,
                    DefaultValue = defaultValue?.Value,
                    ValueUpdateTime = new DateTime(2000,1,1),
                };

                translations.Add(translation);
            }

            return translations;
        }
    }
}
