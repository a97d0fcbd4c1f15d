using System.Linq.Expressions;

namespace Ralrinor.LicenseManager.Utils
{
    /// <summary>
    /// Reads the name of the member that a lambda such as () => Name or x => x.Name reads.
    /// </summary>
    internal static class ExpressionUtilities
    {
        public static string GetPropertyName(LambdaExpression propertyNameExpression)
        {
            // A value-type member returned as object is wrapped in a boxing Convert.
            var body = propertyNameExpression.Body is UnaryExpression { NodeType: ExpressionType.Convert } convert
                ? convert.Operand
                : propertyNameExpression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
