namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca;

using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

/// <summary>
/// The highest number of a contract is where the numbering of a new slip starts; a contract that
/// has no slip yet starts from nothing.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoMaiorNossoNumeroDoContrato
{
    private readonly ITodosOsBoletosDeCobranca _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly IBancoDeDadosAddon _addon;

    public TestesDoMaiorNossoNumeroDoContrato(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletosDeCobranca>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _addon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>();
    }

    [Fact]
    public void Deve_retornar_vazio_quando_o_contrato_ainda_nao_tem_boletos()
    {
        _banco.LimparTabela("IV_IB_BillOfExchange", _addon.BancoDeDados);

        Assert.Empty(_repositorio.ObterMaiorNossoNumeroDoContrato(7, true));
        Assert.Empty(_repositorio.ObterMaiorNossoNumeroDoContrato(7, false));
    }
}
