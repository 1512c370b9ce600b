using System;
using System.Linq.Expressions;

namespace GalneVel.Shared
{
	public static class ExpressionUtility
	{
		/// <summary>
		/// Joins the two bodies with OrElse. sqlite-net reads columns by member name, so the second
		/// body may keep its own parameter.
		/// </summary>
		public static Expression<Func<T, bool>> Or<T>(Expression<Func<T, bool>> a, Expression<Func<T, bool>> b)
		{
			return Expression.Lambda<Func<T, bool>>(Expression.OrElse(a.Body, b.Body), a.Parameters);
		}
	}
}
