/*
 * Approval types with Description texts; values run from 0 for Nenhum to 3 for PrevisaoOrdem,
 * whose text covers both forecast and order.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    public enum TiposDeAprovacoesEnum : int
    {
        [Description("Não Informado")]
        Nenhum,  // 0

        [Description("Previsão de Pagamento")]
        Previsao, // 1

        [Description("Ordem de Pagamento")]
        Ordem, //2

        [Description("Previsão/Ordem de Pagamento")]
        PrevisaoOrdem //3
    }
}
