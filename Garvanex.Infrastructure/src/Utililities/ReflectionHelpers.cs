using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;

namespace Garvanex.Infrastructure.Utililities
{
    public static class ReflectionHelpers
    {
        /// <summary>
        /// Name of the member a lambda reads (<c>x =&gt; x.Name</c> or <c>() =&gt; Name</c>); conversions
        /// around the member are skipped. Throws for a lambda that does not end in a member.
        /// </summary>
        public static string GetPropertyName(LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
                body = unary.Operand;

            if (body is MemberExpression member)
                return member.Member.Name;

            throw new ArgumentException($"The expression '{expression}' does not read a property.", nameof(expression));
        }

        public static string GetPropertyName<T, TProperty>(Expression<Func<T, TProperty>> expression)
        {
            return GetPropertyName((LambdaExpression) expression);
        }

        public static string GetPropertyName<TProperty>(Expression<Func<TProperty>> expression)
        {
            return GetPropertyName((LambdaExpression) expression);
        }

        /// <summary>
        /// Reads a string resource through the static ResourceManager property of a generated
        /// resources class; the key itself when the class or the key is missing.
        /// </summary>
        public static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            if (resourceManagerProvider == null || string.IsNullOrEmpty(resourceKey))
                return resourceKey;

            var property = resourceManagerProvider.GetProperty("ResourceManager",
                BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (property?.GetValue(null) is ResourceManager manager)
                return manager.GetString(resourceKey) ?? resourceKey;

            return resourceKey;
        }
    }
}
