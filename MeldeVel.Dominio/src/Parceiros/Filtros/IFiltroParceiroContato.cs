/*
 * Declares filter objects for ParceiroContato queries, shaped like the Parceiro filters: a base
 * method returning a lambda over ParceiroContato and one derived interface per criterion.
 * ITodosOsParceiroContato.ObterPor and ObterContatoParaApiPor take these filters.
 */
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Parceiros.Filtros
{
    public interface IFiltroParceiroContato
    {
        Expression<System.Func<ParceiroContato, bool>> ObterExpressaoLambdaParaFiltro();
    }

    /// <summary>
    /// The partner code is a string here, matching the string codes used by the partner
    /// repositories.
    /// </summary>
    public interface IFiltroParceiroContatoPorParceiroCodigo : IFiltroParceiroContato
    {
        string ParceiroCodigo { get; set; }
    }

    public interface IFiltroParceiroContatoPorParceiroTipo : IFiltroParceiroContato
    {
        TipoDeParceiro TipoDeParceiro { get; set; }
    }

    public interface IFiltroParceiroContatoPorTelefone : IFiltroParceiroContato
    {
        string Telefone { get; set; }
    }

    public interface IFiltroParceiroContatoPorCelular : IFiltroParceiroContato
    {
        string Celular { get; set; }
    }

    public interface IFiltroParceiroContatoPorEmail : IFiltroParceiroContato
    {
        string Email { get; set; }
    }
}
