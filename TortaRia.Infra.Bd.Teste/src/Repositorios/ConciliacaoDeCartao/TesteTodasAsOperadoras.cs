using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Operadoras;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoDeCartao;

/// <summary>
/// The card operators that the consolidator loads of the migrations insert, as the card import
/// looks each one up by its consolidator and code.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsOperadoras
{
    private readonly TodasAsOperadoras _todasAsOperadoras;

    public TesteTodasAsOperadoras(TesteFixture fixture)
    {
        _todasAsOperadoras = new TodasAsOperadoras(fixture.Provider.GetRequiredService<IControleDeTransacao>(),
            fixture.Provider.GetRequiredService<IEmpresaLogada>(), fixture.Provider.GetRequiredService<MapeamentoCache>());
    }

    [Fact]
    public void Deve_obter_a_operadora_que_a_carga_do_consolidador_inclui()
    {
        Assert.Equal("Pago", _todasAsOperadoras.ObterPor("008", "008")?.Nome);
    }
}
