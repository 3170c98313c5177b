/*
 * Lists payment-order statuses with explicit values 0 to 5, each carrying a Description attribute
 * with its display text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento;

public enum StatusDaOrdemDePagamentoEnum
{
    [Description("Nenhum")]
    Nenhum = 0,

    [Description("Aberto")]
    Aberto = 1,

    [Description("Processado")]
    Processado = 2,

    [Description("Cancelado")]
    Cancelado = 3,

    [Description("Aguardando Aprovação")]
    AguardandoAprovacao = 4,

    [Description("Reprovado")]
    Reprovado = 5
}
