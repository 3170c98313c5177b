/*
 * Builds a list of query filters from a FiltroDocumentoSap, fetches the matching documents through
 * ITodosOsDocumentosDoSap, and, when items are requested, loads all their lines in one call and
 * attaches them to each document. ObterFiltros writes the request values into the injected filter
 * instances themselves, so those instances keep the values from the last call that set them and
 * are shared by every call on this service. Filters enter the list in a fixed order: paging,
 * limit, partner, ids, status, type, ordering and finally document number.
 */
using System.Collections.Generic;
using System.Linq;

using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.Documentos.Filtros;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class ServicoDocumentoSap : IServicoDocumentoSap
    {
        private readonly IFiltroDocumentoSapPorParceiroCodigo _filtroDocumentoSapPorParceiroCodigo;
        private readonly IFiltroDocumentoSapPorStatus _filtroDocumentoSapPorStatus;
        private readonly IFiltroDocumentoSapPorTipo _filtroDocumentoSapPorTipo;
        private readonly IFiltroDocumentoSapPorDocumentoIds _filtroDocumentoSapPorDocumentoIds;
        private readonly IFiltroDocumentoSapPorNumeroDocumento _filtroDocumentoSapPorNumeroDocumento;
        private readonly IFiltroDocumentoSapPorLimitarLinha _filtroDocumentoSapPorLimitarLinha;
        private readonly IFiltroDocumentoSapPorTotalPaginados _filtroDocumentoSapPorTotalPaginados;
        private readonly ITodosOsDocumentosDoSap _todosOsDocumentosDoSap;
        private readonly ITodasAsLinhaDocumentoDoSap _todasAsLinhaDocumentoDoSap;
        private readonly IFiltroDocumentoSapPorOrder _filtroDocumentoSapPorOrder;

        /// <summary>
        /// Each dependency is stored exactly as given, and none is checked for null here.
        /// </summary>
        public ServicoDocumentoSap(IFiltroDocumentoSapPorParceiroCodigo filtroDocumentoSapPorParceiroCodigo,
                                  IFiltroDocumentoSapPorStatus filtroDocumentoSapPorStatus,
                                  IFiltroDocumentoSapPorTipo filtroDocumentoSapPorTipo,
                                  IFiltroDocumentoSapPorDocumentoIds filtroDocumentoSapPorDocumentoIds,
                                  IFiltroDocumentoSapPorNumeroDocumento filtroDocumentoSapPorNumeroDocumento,
                                  IFiltroDocumentoSapPorLimitarLinha filtroDocumentoSapPorLimitarLinha,
                                  IFiltroDocumentoSapPorTotalPaginados filtroDocumentoSapPorTotalPaginados,
                                  ITodosOsDocumentosDoSap todosOsDocumentosDoSap,
                                  ITodasAsLinhaDocumentoDoSap todasAsLinhaDocumentoDoSap, IFiltroDocumentoSapPorOrder filtroDocumentoSapPorOrder)
        {
            _filtroDocumentoSapPorParceiroCodigo = filtroDocumentoSapPorParceiroCodigo;
            _filtroDocumentoSapPorStatus = filtroDocumentoSapPorStatus;
            _filtroDocumentoSapPorTipo = filtroDocumentoSapPorTipo;
            _filtroDocumentoSapPorDocumentoIds = filtroDocumentoSapPorDocumentoIds;
            _filtroDocumentoSapPorNumeroDocumento = filtroDocumentoSapPorNumeroDocumento;
            _filtroDocumentoSapPorLimitarLinha = filtroDocumentoSapPorLimitarLinha;
            _filtroDocumentoSapPorTotalPaginados = filtroDocumentoSapPorTotalPaginados;
            _todosOsDocumentosDoSap = todosOsDocumentosDoSap;
            _todasAsLinhaDocumentoDoSap = todasAsLinhaDocumentoDoSap;
            _filtroDocumentoSapPorOrder = filtroDocumentoSapPorOrder;
        }

        /// <summary>
        /// The filters go in as an array with null as the first argument; without ComItems the
        /// documents are returned with Linhas left untouched.
        /// </summary>
        public List<DocumentoDoSap> ObterPor(FiltroDocumentoSap filtro)
        {
            var filtros = ObterFiltros(filtro);
            var documentosDoSap = _todosOsDocumentosDoSap.ObterPor(null, filtros.ToArray());

            if (!filtro.ComItems)
                return documentosDoSap;

            // Each key takes the document's id and type, and the type passes through the
            // IdDoDocumento setter, so a negative DocumentoTipo is sent as its absolute value.
            var idsDocumento = documentosDoSap.Select(x => new IdDoDocumento
            {
                DocumentoId = x.DocumentoId,
                TipoDoDocumento = x.DocumentoTipo
            }).ToList();

            var linhasDocumento = _todasAsLinhaDocumentoDoSap.ObterPor(idsDocumento);

            documentosDoSap.ForEach(d =>
            {
                // Lines are matched on both id and type because lines are keyed by both, so one
                // DocumentoId can belong to several document types. A document with no matching
                // line gets an empty list rather than null, and each document scans the whole line
                // list.
                var linhasRelacionadas = linhasDocumento.Where(x => x.DocumentoId == d.DocumentoId
                                                                    && x.TipoDocumento == d.DocumentoTipo).ToList();
                d.Linhas = linhasRelacionadas;
            });

            return documentosDoSap;
        }

        /// <summary>
        /// A filter is added only when its criterion is set: a positive count, a non-empty string
        /// or collection, an ordering other than Nenhum, or a positive document number. A
        /// FiltroDocumentoSap with none of these set yields an empty list.
        /// </summary>
        private List<IFiltroDocumentoSap> ObterFiltros(FiltroDocumentoSap filtro)
        {
            var filtros = new List<IFiltroDocumentoSap>();

            // With PularLinhas 20 and LimitarLinha 10, the paging filter is added with
            // RegistrosPaginados 20, then the limit filter with LimiteRegistro 10; zero or
            // negative values add neither filter.
            if (filtro.PularLinhas > 0)
            {
                _filtroDocumentoSapPorTotalPaginados.RegistrosPaginados = filtro.PularLinhas;
                filtros.Add(_filtroDocumentoSapPorTotalPaginados);
            }

            if (filtro.LimitarLinha > 0)
            {
                _filtroDocumentoSapPorLimitarLinha.LimiteRegistro = filtro.LimitarLinha;
                filtros.Add(_filtroDocumentoSapPorLimitarLinha);
            }

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                _filtroDocumentoSapPorParceiroCodigo.ParceiroCodigo = filtro.ParceiroCodigo;
                filtros.Add(_filtroDocumentoSapPorParceiroCodigo);
            }

            if (filtro.DocumentosIds.Any())
            {
                _filtroDocumentoSapPorDocumentoIds.DocumentosIds = filtro.DocumentosIds;
                filtros.Add(_filtroDocumentoSapPorDocumentoIds);
            }

            // The status filter is added even with an empty Status list when Cancelado is true,
            // and it carries both values.
            if (filtro.Status.Any() || filtro.Cancelado)
            {
                _filtroDocumentoSapPorStatus.Status = filtro.Status;
                _filtroDocumentoSapPorStatus.Cancelado = filtro.Cancelado;
                filtros.Add(_filtroDocumentoSapPorStatus);
            }

            if (filtro.Tipos.Any())
            {
                _filtroDocumentoSapPorTipo.Tipos = filtro.Tipos;
                filtros.Add(_filtroDocumentoSapPorTipo);
            }

            if (filtro.Tipos.Any())
            {
                _filtroDocumentoSapPorTipo.Tipos = filtro.Tipos;
                filtros.Add(_filtroDocumentoSapPorTipo);
            }

            if (filtro.TipoOrdenacao != TipoOrdenacaoEnum.Nenhum)
            {
                _filtroDocumentoSapPorOrder.TipoOrdenacao = filtro.TipoOrdenacao;
                filtros.Add(_filtroDocumentoSapPorOrder);
            }

            // A document number of zero or less ends the method here, so the number filter, when
            // present, is always last in the list.
            if (filtro.NumeroDocumento <= 0)
                return filtros;

            _filtroDocumentoSapPorNumeroDocumento.NumeroDocumento = filtro.NumeroDocumento;
            filtros.Add(_filtroDocumentoSapPorNumeroDocumento);

            return filtros;
        }
    }
}
