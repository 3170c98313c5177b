/*
 * Checks that a pending history read for a resend comes with an empty, non-null list of VAN
 * answers. The history table in the company database is emptied, one row with status 1 and process
 * 3 is inserted, and ObterPor with no arguments must return just that row.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.IntegracaosVanOnline;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.IntegracaosVanOnline;

/// <summary>
/// A history listed for a resend carries a list for the VAN's new answers, which the service's save
/// walks (ServicoIntegracaoVanApi.GravarHistoricoRetornoVanApi); the stored answers stay apart.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsHistoricoIntegracaoVanApi
{
    private const string Tabela = "IV_IB_HistoricoIntegracaoVanApi";
    private readonly ITodosOsHistoricoIntegracaoVanApi _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDaEmpresa;

    public TestesDeTodosOsHistoricoIntegracaoVanApi(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsHistoricoIntegracaoVanApi>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDaEmpresa = fixture.Provider.GetRequiredService<IEmpresaLogada>().CompanyDb;
    }

    [Fact]
    public void Historico_pendente_vem_sem_respostas_da_van_para_o_reenvio()
    {
        // Emptying first lets Assert.Single see only the row inserted here.
        _banco.LimparTabela(Tabela, _bancoDaEmpresa);
        _banco.Inserir(Tabela, new Dictionary<string, object>
        {
            ["Status"] = 1, ["ProcessoVan"] = 3, ["ContratoId"] = 1, ["NomeDoArquivo"] = "REM_PAG_341_002.REM"
        }, _bancoDaEmpresa);

        // Assert.Single fails if ObterPor returns no rows or more than one, and hands back the
        // only row otherwise.
        var historico = Assert.Single(_repositorio.ObterPor());

        // Assert.Empty also fails on null, so the list must exist and hold nothing.
        Assert.Empty(historico.HistoricoRetornosApi);
    }
}
