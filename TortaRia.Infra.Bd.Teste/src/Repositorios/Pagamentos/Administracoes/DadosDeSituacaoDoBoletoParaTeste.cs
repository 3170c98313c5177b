/*
 * Lists the ten boleto situation codes, with their display texts, that the situation test expects
 * to find, as (int, string) pairs.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeSituacaoDoBoletoParaTeste
{
    public static List<KeyValuePair<int, string>> ObterSituacoesDoBoletoEsperadas()
    {
        // Each enum member is cast to int, and KeyValuePair equality compares key and value, so a
        // pair matches a result only when the number and the exact text, accents and spaces
        // included, are both equal.
        return
        [
            new KeyValuePair<int, string>((int)BoletoSituacao.AguardandoAprovacao, "Aguardando Aprovação"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Gerado, "Gerado"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Remessa, "Remessa"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Agendado, "Agendado"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Rejeitado, "Rejeitado"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Liquidado, "Liquidado"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Cancelado, "Cancelado"),
            new KeyValuePair<int, string>((int)BoletoSituacao.VinculadoOp, "Vinculado OP"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Estorno, "Estorno"),
            new KeyValuePair<int, string>((int)BoletoSituacao.Antecipado, "Antecipado")
        ];
    }
}
