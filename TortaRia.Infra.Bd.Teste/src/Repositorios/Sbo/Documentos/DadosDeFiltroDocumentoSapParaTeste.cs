/*
 * Builds IFiltroDocumentoSap instances for document repository tests, each factory returning one
 * concrete filter type holding the given values. The params arrays are copied into lists with
 * ToList, so a call with no arguments yields an empty list rather than null. The private
 * FiltroPorTipoSemExpressao implements the per-type filter interface but returns null from
 * ObterExpressaoParaFiltro, so code that receives it gets a type list and no expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos.Filtros;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeFiltroDocumentoSapParaTeste
{
    public static IFiltroDocumentoSap ObterFiltroPorTipo(params int[] tipos)
    {
        return new FiltroDocumentoSapPorTipo
        {
            Tipos = tipos.ToList()
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorTipoSemExpressao(params int[] tipos)
    {
        return new FiltroPorTipoSemExpressao
        {
            Tipos = tipos.ToList()
        };
    }

    /// <summary>
    /// One filter carries both the status list and the cancel flag; for example, (false, "O") sets
    /// Cancelado to false and Status to ["O"].
    /// </summary>
    public static IFiltroDocumentoSap ObterFiltroPorStatus(bool cancelado, params string[] status)
    {
        return new FiltroDocumentoSapPorStatus
        {
            Status = status.ToList(),
            Cancelado = cancelado
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorNumeroDocumento(int numeroDocumento)
    {
        return new FiltroDocumentoSapPorNumeroDocumento
        {
            NumeroDocumento = numeroDocumento
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorParceiroCodigo(string parceiroCodigo)
    {
        return new FiltroDocumentoSapPorParceiroCodigo
        {
            ParceiroCodigo = parceiroCodigo
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorDocumentoIds(params int[] documentosIds)
    {
        return new FiltroDocumentoSapPorDocumentoIds
        {
            DocumentosIds = documentosIds.ToList()
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorLimiteDeLinha(int limiteDeRegistros)
    {
        return new FiltroDocumentoSapPorLimitarLinha
        {
            LimiteRegistro = limiteDeRegistros
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorTotalPaginados(int registrosPaginados)
    {
        return new FiltroDocumentoSapPorTotalPaginados
        {
            RegistrosPaginados = registrosPaginados
        };
    }

    public static IFiltroDocumentoSap ObterFiltroPorOrdenacao(TipoOrdenacaoEnum tipoDeOrdenacao)
    {
        return new FiltroDocumentoSapPorOrder
        {
            TipoOrdenacao = tipoDeOrdenacao
        };
    }

    /// <summary>
    /// Holds a type list like the other type filter but supplies no expression.
    /// </summary>
    private sealed class FiltroPorTipoSemExpressao : IFiltroDocumentoSapPorTipo
    {
        public List<int> Tipos { get; set; }

        public Expression<Func<DocumentoDoSap, bool>>? ObterExpressaoParaFiltro()
        {
            return null;
        }
    }
}
