using System;
using System.Linq.Expressions;

namespace Elderix.Utilities
{
    public static class StaticReflection
    {
        /// <summary>
        /// The name of the member the expression reads: GetMemberName&lt;Widget&gt;(null, x =&gt; x.Caption)
        /// gives "Caption". The instance is only there to infer T and may be null.
        /// </summary>
        public static string GetMemberName<T>(this T instance, Expression<Func<T, object>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            var body = expression.Body;
            var unary = body as UnaryExpression;
            if (unary != null)
            {
                // Value-type members are boxed to object: x => (object)x.Number.
                body = unary.Operand;
            }

            var member = body as MemberExpression;
            if (member != null)
            {
                return member.Member.Name;
            }

            var call = body as MethodCallExpression;
            if (call != null)
            {
                return call.Method.Name;
            }

            throw new ArgumentException("The expression does not read a member: " + expression, "expression");
        }
    }
}
