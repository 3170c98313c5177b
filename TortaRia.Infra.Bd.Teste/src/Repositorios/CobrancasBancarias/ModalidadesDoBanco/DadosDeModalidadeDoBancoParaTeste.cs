/*
 * Supplies three rows for the bank mode table, all under bank code "341". One row has collection
 * type "1" and mode 0, and two identical rows have type "4" and mode 2. The repository tests rely
 * on that duplicate: the full listing returns three modes, while the grouped listing returns two.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ModalidadesDoBanco
{
    public static class DadosDeModalidadeDoBancoParaTeste
    {
        private const string CodigoDoBancoBradesco = "341";
        /// <summary>
        /// Collection types are stored as text here, but the repository tests compare the values
        /// they read back with the integers 1 and 4.
        /// </summary>
        private const string TipoDeCobrancaSimples = "1";
        private const string TipoDeCobrancaDescontada = "4";
        private const string DescricaoSimples = "Simples";
        private const string DescricaoDescontada = "Descontada";
        /// <summary>
        /// The tests cast these mode ids to ModalidadeDeBoletoEnum, so they must be valid values of
        /// that enum.
        /// </summary>
        private const int ModalidadeIdSimples = 0;
        private const int ModalidadeIdDescontada = 2;

        public static List<Dictionary<string, object>> ObterModalidadesParaTeste()
        {
            // The third entry copies the second exactly; removing it would break the expected
            // count of 3 and the sorted type sequence 1, 4, 4.
            return new List<Dictionary<string, object>>
            {
                new()
                {
                    ["BankCode"] = CodigoDoBancoBradesco,
                    ["TypeCollect"] = TipoDeCobrancaSimples,
                    ["TypeCollectDesc"] = DescricaoSimples,
                    ["ModeId"] = ModalidadeIdSimples
                },
                new()
                {
                    ["BankCode"] = CodigoDoBancoBradesco,
                    ["TypeCollect"] = TipoDeCobrancaDescontada,
                    ["TypeCollectDesc"] = DescricaoDescontada,
                    ["ModeId"] = ModalidadeIdDescontada
                },
                new()
                {
                    ["BankCode"] = CodigoDoBancoBradesco,
                    ["TypeCollect"] = TipoDeCobrancaDescontada,
                    ["TypeCollectDesc"] = DescricaoDescontada,
                    ["ModeId"] = ModalidadeIdDescontada
                }
            };
        }
    }
}
