/*
 * Maps each movement code for a title to its description. The codes cover entry, write-off,
 * protest, discount, rebate, interest, fine, payer data and portfolio changes. Each call builds a
 * new dictionary, so no two callers share one.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios
{
    /// <summary>
    /// CODMOV
    /// Código do Movimento que Gerou o Título.
    /// </summary>
    public static class DdaCodigoDeMovimento
    {
        /// <summary>
        /// Keys are not contiguous: 25 to 29, 32 and 36 to 39 have no entry, so indexing with one
        /// of them throws KeyNotFoundException. Use TryGetValue or ContainsKey when the code comes
        /// from input read at run time.
        /// </summary>
        public static Dictionary<short, string> GetDdaCodigoDeMovimento()
        {
            // The collection initializer calls Add for each pair. A repeated key would therefore
            // throw ArgumentException each time the method runs, not when it compiles, so keep
            // every code unique when adding rows.
            return new Dictionary<short, string>
                   {
                       {1, "Entrada de Títulos"},
                       {2, "Pedido de Baixa"},
                       {3, "Protesto para Fins Falimentares"},
                       {4, "Concessão de Abatimento"},
                       {5, "Cancelamento de Abatimento"},
                       {6, "Alteração de Vencimento"},
                       {7, "Concessão de Desconto"},
                       {8, "Cancelamento de Desconto"},
                       {9, "Protestar"},
                       {10, "Sustar Protesto e Baixar Título"},
                       {11, "Sustar Protesto e Manter em Carteira"},
                       {12, "Alteração de Juros de Mora"},
                       {13, "Dispensar Cobrança de Juros de Mora"},
                       {14, "Alteração de Valor/Percentual de Multa"},
                       {15, "Dispensar Cobrança de Multa"},
                       {16, "Alteração do Valor de Desconto"},
                       {17, "Não conceder Desconto"},
                       {18, "Alteração do Valor de Abatimento"},
                       {19, "Prazo Limite de Recebimento – Alterar"},
                       {20, "Prazo Limite de Recebimento – Dispensar"},
                       {21, "Alterar número do título dado pelo cedente"},
                       {22, "Alterar número controle do Participante"},
                       {23, "Alterar dados do Sacado"},
                       {24, "Alterar dados do Sacador/Avalista"},
                       {30, "Recusa da Alegação do Sacado"},
                       {31, "Alteração de Outros Dados"},
                       {33, "Alteração dos Dados do Rateio de Crédito"},
                       {34, "Pedido de Cancelamento dos Dados do Rateio de Crédito"},
                       {35, "Pedido de Desagendamento do Débito Automático"},
                       {40, "Alteração de Carteira"},
                       {41, "Cancelar protesto"},
                       {42, "Alteração de Espécie de Título"},
                       {43, "Transferência de carteira/modalidade de cobrança"},
                       {44, "Alteração de contrato de cobrança"},
                       {45, "Negativação Sem Protesto"},
                       {46, "Solicitação de Baixa de Título Negativado  Sem Protesto"},
                   };
        }
    }
}
