/*
 * Finds the card reconciliation layouts by scanning two reader assemblies once, then hands out new
 * instances on every call. The lookups by operator and by code both go through ObterTodosLayouts,
 * so each query creates every layout before filtering.
 */
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Layouts
{
    /// <summary>
    /// The acquirers' layouts that the file readers and the web-service readers know: every
    /// concrete layout class of those assemblies with a public parameterless constructor. Each
    /// call builds new instances, since callers set TipoDeConciliacao on them.
    /// </summary>
    public class ServicoDeLayoutDeConciliacaoDeCartao : IServicoDeLayoutDeConciliacaoDeCartao
    {
        /// <summary>
        /// Lazy defers the assembly scan to the first call and shares the resulting type list
        /// across all instances of the service.
        /// </summary>
        private static readonly Lazy<List<Type>> TiposDeLayout = new Lazy<List<Type>>(ObterTiposDeLayout);

        public List<ILayoutDeConciliacaoDeCartao> ObterTodosLayouts()
        {
            // Activator builds a fresh object per type on each call, so no caller ever sees
            // another caller's changes.
            return TiposDeLayout.Value
                .Select(tipo => (ILayoutDeConciliacaoDeCartao)Activator.CreateInstance(tipo))
                .ToList();
        }

        public List<ILayoutDeConciliacaoDeCartao> ObterLayoutsPorOperadora(string codigoDaOperadora)
        {
            // Plain string equality, which is case-sensitive and does no trimming.
            return ObterTodosLayouts().Where(layout => layout.OperadoraCodigo == codigoDaOperadora).ToList();
        }

        public ILayoutDeConciliacaoDeCartao ObterLayoutPorOperadoraECodigo(string codigoDaOperadora, string codigoDeLayout)
        {
            // Returns null when nothing matches; when two layouts match, the first in scan order
            // wins.
            return ObterLayoutsPorOperadora(codigoDaOperadora).FirstOrDefault(layout => layout.CodigoDoLayout == codigoDeLayout);
        }

        private static List<Type> ObterTiposDeLayout()
        {
            var assemblies = new[]
            {
                typeof(BaseLeitorDeArquivosConciliacaoDeCartao).Assembly,
                typeof(BaseLeitorDeWebService).Assembly
            };

            // Activator.CreateInstance(Type) needs a public parameterless constructor, so types
            // without one are filtered out here instead of failing at creation.
            return assemblies.SelectMany(assembly => assembly.GetTypes())
                .Where(tipo => tipo.IsClass && !tipo.IsAbstract
                    && typeof(ILayoutDeConciliacaoDeCartao).IsAssignableFrom(tipo)
                    && tipo.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
        }
    }
}
