using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Instalment rows attached to boletos.
    /// </summary>
    public interface ITodosOsBoletoDeCobrancaParcela
    {
        /// <summary>
        /// Every filter is a list, so one call can span several companies, documents, statuses and
        /// instalments.
        /// </summary>
        List<BoletoDeCobrancaParcela> ObterTodosPor(List<int> empresaIds, List<IdDoDocumento> documentoIds, List<int> statusIds, List<int> parcelasIds);

        /// <summary>
        /// Obtém as parcelas pelo boletoId
        /// </summary>
        /// <param name="boletoId"></param>
        /// <returns></returns>
        List<BoletoDeCobrancaParcela> ObterPor(int boletoId);
        /// <summary>
        /// Obtém as parcelas pela lista de boletosIds
        /// </summary>
        /// <param name="boletosIds"></param>
        /// <returns></returns>
        List<BoletoDeCobrancaParcela> ObterPor(List<int> boletosIds);

        /// <summary>
        /// Instalments are only included here; there is no update or removal.
        /// </summary>
        void Incluir(List<BoletoDeCobrancaParcela> parcelas);

        /// <summary>
        /// Answers whether a boleto exists for one instalment of one document in one company,
        /// without loading the rows.
        /// </summary>
        bool ExiesteBoletoParaDocumentoEEmpresa(int empresaId, IdDoDocumento idDoDocumento, int parcelaId);
    }
}
