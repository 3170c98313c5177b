/*
 * Declares the service for printable documents. It fetches DocumentoImpressao records by document
 * id, type and parcel, or by one FiltroDocumentoImpressao in plain, Lcm and Lcm-open variants. It
 * then turns documents into DocumentoOuParcela lists, either from a given list or for a
 * ProcessoDoServicoEnum process.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao
{
    public interface IServicoDeDocumentoImpressao
    {
        /// <summary>
        /// The parcel id used for grouped boletos.
        /// </summary>
        int BoletoAgrupadoParcelaId { get; }

        /// <summary>
        /// parcelaId defaults to 0, meaning no parcel is given.
        /// </summary>
        DocumentoImpressao ObterPor(IEmpresaLocal empresaLocal, int documentoId, int documentoTipo, int parcelaId = 0);

        /// <summary>
        /// Takes one filter object, while the repository's matching lookup takes a params array of
        /// filters.
        /// </summary>
        List<DocumentoImpressao> ObterPor(IEmpresaLocal empresaLocal, FiltroDocumentoImpressao filtroDocumentoImpressao);

        /// <summary>
        /// Same filter input as ObterPor, answered through the Lcm lookup.
        /// </summary>
        List<DocumentoImpressao> ObterPorLcm(IEmpresaLocal empresaLocal, FiltroDocumentoImpressao filtroDocumentoImpressao);

        List<DocumentoImpressao> ObterPorLcmEmAberto(IEmpresaLocal empresaLocal, FiltroDocumentoImpressao filtroDocumentoImpressao);

        /// <summary>
        /// exibirParcelas defaults to false. This takes the EmpresaLocal class, while the lookups
        /// above take the IEmpresaLocal interface.
        /// </summary>
        List<DocumentoOuParcela> ObterDocumentosOuParcela(EmpresaLocal empresaLocal, List<DocumentoImpressao> documentosImpressao, bool exibirParcelas = false);

        /// <summary>
        /// chamadoPeloServico defaults to true. limiteRegistro defaults to 0.
        /// </summary>
        List<DocumentoOuParcela> ObterDocumentosParaProcesso(EmpresaLocal empresaLocal, ProcessoDoServicoEnum processoDoServicoEnum, bool chamadoPeloServico = true, int limiteRegistro = 0);
    }
}
