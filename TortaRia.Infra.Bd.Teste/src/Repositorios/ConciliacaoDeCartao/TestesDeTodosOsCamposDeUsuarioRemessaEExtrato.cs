using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoDeCartao;

/// <summary>
/// The card contract screen's "create the sales integration tables" keeps working once the tables
/// exist (HANA's CREATE TABLE has no IF NOT EXISTS); the migrations have already made them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsCamposDeUsuarioRemessaEExtrato
{
    private readonly ITodosOsCamposDeUsuarioRemessaEExtrato _repositorio;
    private readonly ITodasAsVersaoDoBancoDeDados _todasAsVersaoDoBancoDeDados;
    private readonly string _banco;

    public TestesDeTodosOsCamposDeUsuarioRemessaEExtrato(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsCamposDeUsuarioRemessaEExtrato>();
        _todasAsVersaoDoBancoDeDados = fixture.Provider.GetRequiredService<ITodasAsVersaoDoBancoDeDados>();
        _banco = fixture.Provider.GetRequiredService<IEmpresaLogada>().CompanyDb;
    }

    [Fact]
    public void Cria_as_tabelas_somente_quando_nao_existem()
    {
        _repositorio.CriarTabelaMovimentoVendaEExtrato();
        _repositorio.CriarTabelaMovimentoVendaEExtrato();

        Assert.True(_todasAsVersaoDoBancoDeDados.ExisteATabelaNoBancoDeDados(_banco, "IV_IB_RemessaEExtratoLinha"));
    }
}
