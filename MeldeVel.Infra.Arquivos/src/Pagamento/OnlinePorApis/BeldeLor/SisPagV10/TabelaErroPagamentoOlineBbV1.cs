using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BeldeLor.SisPagV10
{
    /// <summary>
    /// Texts of the return (devolução) reasons that the payment API lists for a rejected or
    /// reversed payment.
    /// </summary>
    public static class TabelaErroPagamentoOlineBbV1
    {
        /// <summary>
        /// The code paired with its text; a code that is not listed gets a text that names it.
        /// Leading zeros are ignored, so "01" and "1" are the same reason.
        /// </summary>
        public static KeyValuePair<string, string> ObterErroPorCodigo(string codigo)
        {
            var chave = (codigo ?? string.Empty).Trim().TrimStart('0');
            return ObterErros().TryGetValue(chave, out var descricao)
                ? new KeyValuePair<string, string>(codigo, descricao)
                : new KeyValuePair<string, string>(codigo, $"Motivo de devolução [{codigo}] não catalogado");
        }

        private static Dictionary<string, string> ObterErros()
        {
            return new Dictionary<string, string>
            {
                ["1"] = "Conta destinatária do crédito encerrada",
                ["2"] = "Agência ou conta destinatária do crédito inválida",
                ["3"] = "Ausência ou divergência na indicação do CPF/CNPJ",
                ["4"] = "Mensagem inválida para o tipo de transação ou finalidade",
                ["5"] = "Divergência na titularidade",
                ["6"] = "Transferência insuficiente para a finalidade indicada"
            };
        }
    }
}
