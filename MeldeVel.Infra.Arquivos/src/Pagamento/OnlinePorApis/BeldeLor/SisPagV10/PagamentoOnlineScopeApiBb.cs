/*
 * Holds one space-separated string of batch payment scopes, asking for both info and request
 * rights over transfers, Pix, slips and tax guides.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10
{
    /// <summary>
    /// OAuth scope sent to the BeldeLor batch payments API.
    /// </summary>
    public static class PagamentoOnlineScopeApiBb
    {
        /// <summary>
        /// OAuth scope lists are space-delimited, so a missing or extra space would merge or split
        /// names; each entry carries the pagamentos-lote prefix.
        /// </summary>
        public const string Scope = "pagamentos-lote.lotes-requisicao pagamentos-lote.transferencias-info pagamentos-lote.transferencias-requisicao pagamentos-lote.cancelar-requisicao pagamentos-lote.lotes-info pagamentos-lote.pagamentos-guias-sem-codigo-barras-info pagamentos-lote.pagamentos-info pagamentos-lote.pagamentos-guias-sem-codigo-barras-requisicao pagamentos-lote.pagamentos-codigo-barras-info pagamentos-lote.boletos-requisicao pagamentos-lote.guias-codigo-barras-info pagamentos-lote.guias-codigo-barras-requisicao pagamentos-lote.transferencias-pix-info pagamentos-lote.transferencias-pix-requisicao pagamentos-lote.pix-info pagamentos-lote.boletos-info";
    }

}
