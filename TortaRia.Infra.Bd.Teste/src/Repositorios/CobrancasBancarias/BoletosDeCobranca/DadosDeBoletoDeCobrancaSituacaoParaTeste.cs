using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

public static class DadosDeBoletoDeCobrancaSituacaoParaTeste
{
    public static List<Dictionary<string, object>> ObterSituacoes() =>
        new List<Dictionary<string, object>>
        {
            new() {{"ID", 1}, {"Description", "Normal"}},
            new() {{"ID", 2}, {"Description", "Em cobrança"}},
            new() {{"ID", 3}, {"Description", ""}}
        };

    public static BoletoDeCobrancaSituacao ObterSituacao(int id = default, string descricao = default) =>
        new()
        {
            Id = id,
            Descricao = descricao
        };
}
