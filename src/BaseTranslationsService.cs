/*
 * Resolves display strings for derived translation services by asking an ITranslationsRepository,
 * obtained from a fresh DI scope, for the text stored under a member name. If no scope factory or
 * repository is available, the default text is returned unchanged. The culture comes from the
 * "culture" route value, read once at construction, unless SetDynamicCulture(true) makes each
 * lookup read it from the current request. Enum values reach the same text through their
 * attribute's property name, which is read from this instance by reflection.
 */
using DormeVik.DataAnnotations;
using DormeVik.Repositories.Contracts;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DormeVik
{
    public abstract class BaseTranslationsService
    {
        #region Fields

        private readonly IHttpContextAccessor? _httpContextAccessor;
        private readonly IServiceScopeFactory? _serviceScopeFactory;

        private bool _dynamicCulture = false;
        private string _cultureCode;

        #endregion

        #region Constructors

        protected BaseTranslationsService(IHttpContextAccessor? contextAccessor, IServiceScopeFactory? serviceScopeFactory)
        {
            _httpContextAccessor = contextAccessor;
            _serviceScopeFactory = serviceScopeFactory;
            // With no current request or no "culture" route value, the stored culture is an empty
            // string.
            _cultureCode = _httpContextAccessor?.HttpContext?.Request.RouteValues["culture"]?.ToString() ?? string.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The compiler fills propertyName with the calling member's name, so calling T from a
        /// property getter named Welcome looks up "Welcome".
        /// </summary>
        public HtmlString T(string defaultValue, [CallerMemberName] string? propertyName = null)
        {
            if (_serviceScopeFactory is null) return new HtmlString(defaultValue);

            using var scope = _serviceScopeFactory.CreateScope();

            var translationsRepository = scope.ServiceProvider.GetService<ITranslationsRepository>();

            if (translationsRepository is null) return new HtmlString(defaultValue);

            // In dynamic mode a missing route value gives null here, and that null is passed on to
            // the repository.
            string? cultureCode = _dynamicCulture ? _httpContextAccessor?.HttpContext?.Request.RouteValues["culture"]?.ToString() : _cultureCode;

            string? translation = translationsRepository.GetTranslation(cultureCode, propertyName, defaultValue);

            return new HtmlString(translation);
        }

        public HtmlString GetEnumTranslation(Enum enumValue)
        {
            var memberInfo = enumValue.GetType().GetField(enumValue.ToString());
            var attribute = memberInfo?.GetCustomAttribute<EnumWithTranslationAttribute>();

            if (attribute is null) return new HtmlString(string.Empty);

            return GetDynamicTranslation(attribute.TranslationProperty);
        }

        public HtmlString GetDynamicTranslation(string propertyName)
        {
            // The property is looked up on the runtime type, so derived classes' public properties
            // are found; a missing property or a null value yields an empty HtmlString.
            var translation = GetType().GetProperty(propertyName)?.GetValue(this);

            return new HtmlString(translation?.ToString() ?? string.Empty);
        }

        public void SetDynamicCulture(bool dynamicCulture) => _dynamicCulture = dynamicCulture;

        public void SetCulture(string cultureCode) => _cultureCode = cultureCode;

        public void UpdateTranslations()
        {
            // Both the scope factory and a registered repository are required here; if either is
            // absent, a NullReferenceException is thrown.
            using var scope = _serviceScopeFactory!.CreateScope();

            var translationsRepository = scope.ServiceProvider.GetService<ITranslationsRepository>();

            translationsRepository!.UpdateTranslations();
        }

        #endregion
    }
}
