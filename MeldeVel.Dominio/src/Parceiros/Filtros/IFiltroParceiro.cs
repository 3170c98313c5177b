/*
 * Declares filter objects for Parceiro queries. The base interface yields a lambda expression over
 * Parceiro. Each derived interface adds one property holding its criterion, so several filters can
 * be combined in one call to ITodosOsParceiros.ObterPor(params IFiltroParceiro[]).
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Parceiros.Filtros
{
    public interface IFiltroParceiro
    {
        Expression<System.Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro();
    }

    public interface IFiltroParceiroPorCodigo : IFiltroParceiro
    {
        string Codigo { get; set; }
    }

    public interface IFiltroParceiroPorIdentificadores : IFiltroParceiro
    {
        List<string> Identificadores { get; set; }
    }

    public interface IFiltroParceiroPorCnpjCpf : IFiltroParceiro
    {
        string CnpjCpf { get; set; }
    }

    public interface IFiltroParceiroPorEmail : IFiltroParceiro
    {
        string Email { get; set; }
    }

    public interface IFiltroParceiroPorTelefone : IFiltroParceiro
    {
        string Telefone { get; set; }
    }

    public interface IFiltroParceiroPorCelular : IFiltroParceiro
    {
        string Celular { get; set; }
    }

    public interface IFiltroParceiroPorTipo : IFiltroParceiro
    {
        TipoDeParceiro Tipo { get; set; }
    }

    /// <summary>
    /// Takes a list of strings, where IFiltroParceiroPorCnpjCpf takes a single string.
    /// </summary>
    public interface IFiltroParceiroPorDadosFiscais : IFiltroParceiro
    {
        List<string> CnpjsCpfsSemFormato { get; set; }
    }

    /// <summary>
    /// This and the next interface carry int counts rather than match values, yet both still
    /// inherit ObterExpressaoLambdaParaFiltro from the base.
    /// </summary>
    public interface IFiltroParceiroPorLimitarLinha : IFiltroParceiro
    {
        int LimiteRegistro { get; set; }
    }

    public interface IFiltroParceiroPorTotalPaginados : IFiltroParceiro
    {
        int RegistrosPaginados { get; set; }
    }
}
