/*
 * Marks an enum field with the name of a translation-service property, which GetEnumTranslation
 * reads to translate that enum value.
 */
namespace DormeVik.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumWithTranslationAttribute : Attribute
    {
        public EnumWithTranslationAttribute(string translationProperty)
        {
            TranslationProperty = translationProperty;
        }

        public string TranslationProperty { get; set; }
    }
}
