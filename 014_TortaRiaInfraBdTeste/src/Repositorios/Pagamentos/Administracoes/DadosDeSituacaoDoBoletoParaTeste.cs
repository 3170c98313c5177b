using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeSituacaoDoBoletoParaTeste
{
    /// <summary>
    /// Expected code/description pairs. Codes come from enum casts and follow any renumbering.
    /// Descriptions must match the stored text exactly, including accents and case, because
    /// KeyValuePair equality compares both parts.
    /// </summary>
    public static List<KeyValuePair<int, string>> ObterSituacoesDoBoletoEsperadas()
    {
        return
        [
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Aguardando, "Aguardando Aprovação"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Gerado, "Gerado"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Remessa, "Remessa"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Agendado, "Agendado"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Rejeitado, "Rejeitado"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Liquidado, "Liquidado"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Cancelado, "Cancelado"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.VinculadoOp, "Vinculado OP"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Estorno, "Estorno"),
            new KeyValuePair<int, string>((int)TodasAsSituacoesDoBoleto.EnumSituacoesDoBoleto.Antecipado, "Antecipado")
        ];
    }
}
