using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Rank.Gardevex.Application.Core.Support
{
	/// <summary>
	/// Small helpers the views and view models chain on: property names from lambdas, in-place
	/// setup and iteration.
	/// </summary>
	public static class ExpressionExtensions
	{
		public static string GetPropertyName(this LambdaExpression expression)
		{
			var body = expression.Body as UnaryExpression;
			var member = (MemberExpression)(body != null ? body.Operand : expression.Body);
			return member.Member.Name;
		}

		public static T Self<T>(this T item, Action<T> action)
		{
			action(item);
			return item;
		}

		public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
		{
			foreach (var item in items)
			{
				action(item);
			}
		}
	}
}
