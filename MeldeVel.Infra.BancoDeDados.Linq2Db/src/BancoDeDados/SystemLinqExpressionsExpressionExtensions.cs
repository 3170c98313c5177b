/*
 * Rewrites expression trees with a delegate and uses this to merge two predicate lambdas into one
 * joined by AND or OR. ExpressionDelegateVisitor runs the delegate on nodes during a standard
 * ExpressionVisitor walk. Replace swaps one node for another, and the combinators bind both bodies
 * to one new parameter.
 */
using System.Linq.Expressions;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

internal sealed class ExpressionDelegateVisitor : ExpressionVisitor
{
    private readonly Func<Expression, Expression> _mVisitor;
    private readonly bool _mRecursive;

    public static Expression Visit(Expression exp, Func<Expression, Expression> visitor, bool recursive)
    {
        return new ExpressionDelegateVisitor(visitor, recursive).Visit(exp);
    }

    ExpressionDelegateVisitor(Func<Expression, Expression> visitor, bool recursive)
    {
        if (visitor == null) throw new ArgumentNullException("visitor");
        _mVisitor = visitor;
        _mRecursive = recursive;
    }

    public override Expression Visit(Expression node)
    {
        // In recursive mode the delegate runs first, then the walk goes through the children of
        // whatever it returned, so replacements are searched too.
        if (_mRecursive)
        {
            return base.Visit(_mVisitor(node));
        }
        else
        {
            var n = _mVisitor(node);
            // Otherwise, a node the delegate replaced is returned as it is and its contents are
            // not visited; unchanged nodes are walked into.
            return n == node ? base.Visit(n) : n;
        }
    }
}

public static class SystemLinqExpressionsExpressionExtensions
{
    public static Expression Visit(
          this Expression self,
          Func<Expression, Expression> visitor,
          bool recursive = false)
    {
        return ExpressionDelegateVisitor.Visit(self, visitor, recursive);
    }

    public static Expression Replace(
          this Expression self,
          Expression source,
          Expression target)
    {
        return self.Visit(
              x => x == source ? target : x);
    }

    public static Expression<Func<T, bool>> CombinarComAClausulaAnd<T>(
          this Expression<Func<T, bool>> self,
          Expression<Func<T, bool>> other)
    {
        // Each input lambda has its own parameter object. Both bodies are rewritten onto p so the
        // combined lambda has one valid parameter.
        ParameterExpression p = Expression.Parameter(typeof(T), "a");
        return Expression.Lambda<Func<T, bool>>(
            Expression.AndAlso(
                self.Body.Replace(
                    self.Parameters[0], p),
                other.Body.Replace(
                    other.Parameters[0], p)),
            p);
    }

    public static Expression<Func<T, bool>> CombinarComAClausulaOr<T>(
        this Expression<Func<T, bool>> self,
        Expression<Func<T, bool>> other)
    {
        ParameterExpression p = Expression.Parameter(typeof(T), "a");
        return Expression.Lambda<Func<T, bool>>(
            Expression.OrElse(
                self.Body.Replace(
                    self.Parameters[0], p),
                other.Body.Replace(
                    other.Parameters[0], p)),
            p);
    }
}
