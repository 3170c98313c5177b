/*
 * Produces boleto test data for remittance tests. It offers a column-keyed row for one boleto with
 * every field optional, a pair of such rows, and link rows that tie a remittance to a boleto with
 * a due date, an installment value and a commissioned discount. ObterVinculosDeBoletosParaTeste
 * takes the remittance and boleto ids as arguments, so callers insert those records first and pass
 * in the keys they got back.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca
{
    public static class DadosDeRemessaCobrancaBoletoParaTeste
    {
        /// <summary>
        /// The dates are nullable parameters because a non-constant DateTime cannot be an optional
        /// parameter default; each null is replaced inside the method.
        /// </summary>
        public static Dictionary<string, object> ObterBoletoParaRemessaParaTeste(
            string ourNumber = "10001",
            int status = 1,
            int situacao = 1,
            int docEntry = 1001,
            int docType = 13,
            int installmentId = 1,
            string cardCode = "C00001",
            string cardName = "Cliente 01",
            int companyId = 1,
            System.DateTime? dueDate = null,
            decimal installmentValue = 100,
            System.DateTime? dateCreate = null,
            System.DateTime? dataDocumento = null,
            string linhaDigitavel = "34191790010104351004791020150008188770000010000",
            System.DateTime? dataDeEnvio = null,
            int modeId = 1,
            string uf = "SP",
            bool parcelasAgrupadas = false,
            string serialDaNf = "NF-10001")
        {
            // Each key names a column, so its spelling and case must stay as written.
            var dados = new Dictionary<string, object>
            {
                ["OurNumber"] = ourNumber,
                ["Status"] = status,
                ["Situation"] = situacao,
                ["DocEntry"] = docEntry,
                ["DocType"] = docType,
                ["InstallmentID"] = installmentId,
                ["CardCode"] = cardCode,
                ["CardName"] = cardName,
                ["CompanyID"] = companyId
            };

            // Each null date falls back to its own fixed default. The defaults run in this order:
            // DataDocumento, then DataDeEnvio, then DateCreate, then DueDate.
            dados["DueDate"] = dueDate ?? new System.DateTime(2026, 9, 10);
            dados["InstallmentValue"] = installmentValue;
            dados["DateCreate"] = dateCreate ?? new System.DateTime(2026, 8, 10);
            dados["DataDocumento"] = dataDocumento ?? new System.DateTime(2026, 8, 5);
            dados["DigitalLine"] = linhaDigitavel;
            dados["DataDeEnvio"] = dataDeEnvio ?? new System.DateTime(2026, 8, 9);
            dados["ModeId"] = modeId;
            dados["Uf"] = uf;
            dados["IsInstGrouped"] = parcelasAgrupadas;
            dados["Document"] = serialDaNf;

            return dados;
        }

        /// <summary>
        /// The second boleto passes all nineteen arguments by position, so their order must follow
        /// the parameter list. It changes the number, document, customer, digital line, state, mode
        /// (2), grouping and value (200), and shifts every date one day later. Status, situation,
        /// doc type, installment and company stay the same as the first.
        /// </summary>
        public static List<Dictionary<string, object>> ObterBoletosParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterBoletoParaRemessaParaTeste(),
                ObterBoletoParaRemessaParaTeste(
                    "10002",
                    1,
                    1,
                    1002,
                    13,
                    1,
                    "C00002",
                    "Cliente 02",
                    1,
                    new System.DateTime(2026, 9, 11),
                    200,
                    new System.DateTime(2026, 8, 11),
                    new System.DateTime(2026, 8, 6),
                    "34191790010104351004791020150008188770000020000",
                    new System.DateTime(2026, 8, 10),
                    2,
                    "RJ",
                    true,
                    "NF-10002")
            };
        }

        /// <summary>
        /// Every parameter defaults to zero or default(DateTime), so a call with no arguments
        /// yields a link with no remittance or boleto id.
        /// </summary>
        public static Dictionary<string, object> ObterVinculoDeBoletoParaTeste(
            int remessaId = 0,
            int boletoId = 0,
            int cancelarBoletoStatus = 0,
            System.DateTime boletoVencimento = default,
            decimal boletoParcelaValor = 0,
            decimal descontoComissionadoValor = 0,
            decimal descontoComissionadoPercentual = 0)
        {
            return new Dictionary<string, object>
            {
                ["RemittanceID"] = remessaId,
                ["BillOfExchange"] = boletoId,
                ["CancelBoeStatus"] = cancelarBoletoStatus,
                ["BoeDueDate"] = boletoVencimento,
                ["BoeInstallmentValue"] = boletoParcelaValor,
                ["DescontoComissionadoValor"] = descontoComissionadoValor,
                ["DescontoComissionadoPercentual"] = descontoComissionadoPercentual
            };
        }

        /// <summary>
        /// The first link gets value 100, discount 5 and 2.5 percent, and the second gets 200, 8
        /// and 4.5. Each has the same due date and value as the matching boleto from
        /// ObterBoletosParaTeste, and the cancel status is 0 for both.
        /// </summary>
        public static List<Dictionary<string, object>> ObterVinculosDeBoletosParaTeste(
            int remessaAbertaId,
            int boletoAbertoId,
            int remessaProcessadaId,
            int boletoProcessadoId)
        {
            return new List<Dictionary<string, object>>
            {
                ObterVinculoDeBoletoParaTeste(
                    remessaAbertaId,
                    boletoAbertoId,
                    0,
                    new System.DateTime(2026, 9, 10),
                    100,
                    5,
                    2.5M),
                ObterVinculoDeBoletoParaTeste(
                    remessaProcessadaId,
                    boletoProcessadoId,
                    0,
                    new System.DateTime(2026, 9, 11),
                    200,
                    8,
                    4.5M)
            };
        }
    }
}
