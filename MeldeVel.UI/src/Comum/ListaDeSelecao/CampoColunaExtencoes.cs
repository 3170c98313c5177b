
/*
 * Fills a CampoColuna from a property lambda, so a column's field name comes from the property
 * itself.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum.ListaDeSelecao;

namespace MeldeVel.UI.Comum.ListaDeSelecao.Extencoes
{
    public static class CampoColunaExtencoes
    {
        /// <summary>
        /// Describes the column of a property: its name is the property's (a dotted path for a nested one).
        /// </summary>
        public static CampoColuna Para<T, TPropriedade>(this CampoColuna coluna, Expression<Func<T, TPropriedade>> campo,
            string titulo, TipoDaColuna tipo, int largura = 0)
        {
            // Example: c => c.Cliente.Nome gives "Cliente.Nome".
            coluna.Name = Nome(campo.Body);
            coluna.Description = titulo;
            coluna.Type = tipo;
            coluna.Size = largura;
            return coluna;
        }

        private static string Nome(Expression expression)
        {
            switch (expression)
            {
                // A boxing or cast conversion, as when a value-type property meets an object
                // result, is stripped before the member is read.
                case UnaryExpression unary: return Nome(unary.Operand);
                // Recursion builds the path from the outermost parent inward, joined with dots.
                case MemberExpression member when member.Expression is MemberExpression parent: return Nome(parent) + "." + member.Member.Name;
                case MemberExpression member: return member.Member.Name;
                // Anything other than a property chain, such as a method call or a constant, is
                // rejected.
                default: throw new ArgumentException("Informe uma propriedade: " + expression);
            }
        }
    }
}
