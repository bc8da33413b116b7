/*
 * Treats a translated HtmlString as a composite format string and fills its {0}, {1} placeholders
 * from vars.
 */
using Microsoft.AspNetCore.Html;

namespace DormeVik.Extensions
{
    public static class StringExtensions
    {
        public static HtmlString Params(this HtmlString value, params object[] vars)
        {
            return new HtmlString(string.Format(value.ToString(), vars));
        }
    }
}
