/*
 * Declares lookups that mirror the service's ObterPor, ObterPorLcm and ObterPorLcmEmAberto.
 * Instead of a single filter object, they take filters as a params array of
 * IFiltraDocumentoImpressao.
 */
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao
{
    /// <summary>
    /// Persistence contract for printable documents, scoped to a company through IEmpresaLocal.
    /// </summary>
    public interface ITodosOsDocumentoImpressao
    {
        /// <summary>
        /// parcelaId defaults to 0, matching the service's single-document lookup.
        /// </summary>
        DocumentoImpressao ObterPor(IEmpresaLocal empresaLocal, int documentoId, int documentoTipo, int parcelaId = 0);

        /// <summary>
        /// Several filters can be passed together in one call.
        /// </summary>
        List<DocumentoImpressao> ObterPor(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros);

        List<DocumentoImpressao> ObterPorLcm(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros);

        /// <summary>
        /// Same filter array as ObterPorLcm, for the open-items variant.
        /// </summary>
        List<DocumentoImpressao> ObterPorLcmEmAberto(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros);
    }
}
