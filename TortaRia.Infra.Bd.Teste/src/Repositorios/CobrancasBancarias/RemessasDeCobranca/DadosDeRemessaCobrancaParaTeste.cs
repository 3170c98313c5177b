/*
 * Builds remittance rows keyed by column name for seeding tests. Every argument has a default. A
 * null Date is replaced by a fixed timestamp, while a null DueDate is stored as null.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca
{
    public static class DadosDeRemessaCobrancaParaTeste
    {
        public static Dictionary<string, object> ObterRemessaCobrancaParaTeste(
            string descricao = "remessa-001.txt",
            System.DateTime? data = null,
            int contratoId = 10,
            int status = 1,
            string usuario = "manager",
            string acao = "INC",
            int sequenciaRemessa = 1,
            System.DateTime? vencimento = null,
            decimal descontoComissionado = 0,
            int tipoProtestoNegativacao = 0,
            int diasProtestoNegativacao = 0)
        {
            var dados = new Dictionary<string, object>
            {
                ["Description"] = descricao
            };

            dados["Date"] = data ?? new System.DateTime(2026, 8, 10, 9, 30, 0);
            dados["ContractBank"] = contratoId;
            dados["Status"] = status;
            dados["UserName"] = usuario;
            dados["Action"] = acao;
            dados["SequenceRemittance"] = sequenciaRemessa;
            // Unlike Date, vencimento has no fallback, so DueDate holds null when it is left out.
            dados["DueDate"] = vencimento;
            dados["DiscountComission"] = descontoComissionado;
            dados["TipoProtestoNegativacao"] = tipoProtestoNegativacao;
            dados["DiasProtestoNegativacao"] = diasProtestoNegativacao;

            return dados;
        }

        /// <summary>
        /// The first remittance keeps the default date and has status 1 with action INC. The other
        /// two have status 2 with action PRO. The third uses contract 20, another user and an
        /// earlier year, with no due date and zero discount and protest settings, so it can be told
        /// apart from the first two.
        /// </summary>
        public static List<Dictionary<string, object>> ObterRemessasParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterRemessaCobrancaParaTeste("remessa-001.txt", null, 10, 1, "manager", "INC", 1, new System.DateTime(2026, 8, 20), 15.5M, 1, 5),
                ObterRemessaCobrancaParaTeste("remessa-002.txt", new System.DateTime(2026, 8, 11, 10, 0, 0), 10, 2, "manager", "PRO", 2, new System.DateTime(2026, 8, 21), 25.5M, 2, 10),
                ObterRemessaCobrancaParaTeste("remessa-003.txt", new System.DateTime(2025, 8, 11, 15, 0, 0), 20, 2, "outro.usuario", "PRO", 3, null, 0, 0, 0)
            };
        }
    }
}
