/*
 * Builds filter lambdas over a property chosen by name at run time: either a text-contains test or
 * an equality test. Both convert the given value to the property's underlying type. When that
 * conversion fails they use the type's default instead, so bad input filters on a default value
 * rather than throwing.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

public static class ExtencoesParaLambdaDinamica
{
    public static Expression<Func<T, bool>> ObterExpressaoDinamicaQueContenha<T>(string propriedade, object valor)
    {
        var type = typeof(T);
        var p = Expression.Parameter(type, "t");
        var property = Expression.Property(p, propriedade);
        // Boolean properties are compared for equality instead of being matched as text.
        if (property.Type.Name.Equals("Boolean"))
        {
            return ObterExpressaoDinamicaDeIgualdade<T>(propriedade, valor);
        }
        var targetType = Nullable.GetUnderlyingType(property.Type) ?? property.Type;
        object value;
        try
        {
            value = Convert.ChangeType(valor, targetType);
        }
        catch (Exception e)
        {
            value = Convert.ChangeType(GetDefaultValue(targetType), targetType);
        }
        // The converted value is turned back into text. For an int property and valor "12" this
        // gives "12"; for "ab" the fallback gives "0".
        var constant = Expression.Constant(value?.ToString(), typeof(string));

        var method = typeof(string).GetMethod("Contains", new[] { typeof(string) });
        Expression containsExpression;
        if (!property.Type.Name.Equals("String"))
        {
            // A non-string property is matched on its ToString text, which builds a test like
            // t.Id.ToString().Contains("12").
            var toStringExpression = Expression.Call(property, "ToString", Type.EmptyTypes);
            containsExpression = Expression.Call(toStringExpression, method, constant);
        }
        else
        {
            containsExpression = Expression.Call(property, method, constant);
        }

        var lambda = Expression.Lambda<Func<T, bool>>(containsExpression, p);
        return lambda;
    }
    public static Expression<Func<T, bool>> ObterExpressaoDinamicaDeIgualdade<T>(string propriedade, object valor)
    {
        var type = typeof(T);
        var p = Expression.Parameter(type, "t");
        var property = Expression.Property(p, propriedade);
        var targetType = Nullable.GetUnderlyingType(property.Type) ?? property.Type;
        object value;
        try
        {
            value = Convert.ChangeType(valor, targetType);
        }
        catch (Exception e)
        {
            value = Convert.ChangeType(GetDefaultValue(targetType), targetType);
        }
        // Typing the constant as the property's own type, Nullable included, lets Expression.Equal
        // accept both sides.
        var constant = Expression.Constant(value, property.Type);
        
        var equalsExpression = Expression.Equal(property, constant);

        var lambda = Expression.Lambda<Func<T, bool>>(equalsExpression, p);
        return lambda;
    }


    public static object GetDefaultValue(Type type)
    {
        return type.IsValueType ? Activator.CreateInstance(type) : null;
    }
}
