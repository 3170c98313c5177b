using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeStatusDePagamentoParaTeste
{
    /// <summary>
    /// Codes are short, unlike the int codes for bank-slip situations. Descriptions must match the
    /// stored text exactly, accents included, for pair equality to hold.
    /// </summary>
    public static List<KeyValuePair<short, string>> ObterStatusDePagamentoEsperados()
    {
        return
        [
            new KeyValuePair<short, string>((short)TodosOsStatusDePagamento.EnumStatusDePagamento.NaoAlterar, "Não Alterar"),
            new KeyValuePair<short, string>((short)TodosOsStatusDePagamento.EnumStatusDePagamento.Previsao, "Previsão"),
            new KeyValuePair<short, string>((short)TodosOsStatusDePagamento.EnumStatusDePagamento.Gerado, "Gerado"),
            new KeyValuePair<short, string>((short)TodosOsStatusDePagamento.EnumStatusDePagamento.Cancelado, "Cancelado"),
            new KeyValuePair<short, string>((short)TodosOsStatusDePagamento.EnumStatusDePagamento.Pago, "Pago")
        ];
    }
}
