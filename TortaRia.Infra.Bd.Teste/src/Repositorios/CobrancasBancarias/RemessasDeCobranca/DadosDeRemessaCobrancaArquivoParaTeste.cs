/*
 * Builds test fixtures that link a remittance to a file and a mode. It offers column-keyed
 * dictionaries for seeding a table and a domain RemessaCobrancaArquivo with the same default ids,
 * so one record can be compared with the other.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca
{
    public static class DadosDeRemessaCobrancaArquivoParaTeste
    {
        public static Dictionary<string, object> ObterArquivoParaTeste(
            int remessaId = 71,
            int arquivoId = 81,
            int modalidadeId = 1)
        {
            return new Dictionary<string, object>
            {
                ["RemittanceId"] = remessaId,
                ["ArchiveId"] = arquivoId,
                ["ModeId"] = modalidadeId
            };
        }

        /// <summary>
        /// Two rows that differ in every column (71/81/1 and 72/82/2), so a test can tell them
        /// apart.
        /// </summary>
        public static List<Dictionary<string, object>> ObterArquivosParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterArquivoParaTeste(71, 81, 1),
                ObterArquivoParaTeste(72, 82, 2)
            };
        }

        /// <summary>
        /// Codigo defaults to 0, and the other defaults equal those of ObterArquivoParaTeste, so
        /// both describe the same link.
        /// </summary>
        public static MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.RemessaCobrancaArquivo ObterRemessaCobrancaArquivo(
            int id = 0,
            int remessaId = 71,
            int arquivoId = 81,
            int modalidadeId = 1)
        {
            return new MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.RemessaCobrancaArquivo
            {
                Codigo = id,
                RemessaId = remessaId,
                ArquivoId = arquivoId,
                ModalidadeId = modalidadeId
            };
        }
    }
}
