/*
 * Lists five payment status codes, cast to short, with their display texts as the expected pairs.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeStatusDePagamentoParaTeste
{
    public static List<KeyValuePair<short, string>> ObterStatusDePagamentoEsperados()
    {
        // Because the keys are short, these pairs equal only KeyValuePair<short, string> values
        // that have the same number and the exact same text.
        return
        [
            new KeyValuePair<short, string>((short)StatusDoPagamentoEnum.NaoAlterar, "Não Alterar"),
            new KeyValuePair<short, string>((short)StatusDoPagamentoEnum.Previsao, "Previsão"),
            new KeyValuePair<short, string>((short)StatusDoPagamentoEnum.Gerado, "Gerado"),
            new KeyValuePair<short, string>((short)StatusDoPagamentoEnum.Cancelado, "Cancelado"),
            new KeyValuePair<short, string>((short)StatusDoPagamentoEnum.Pago, "Pago")
        ];
    }
}
