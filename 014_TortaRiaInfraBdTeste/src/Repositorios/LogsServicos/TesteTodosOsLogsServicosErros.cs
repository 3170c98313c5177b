using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.LogsServicos;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.LogsServicos;

/// <summary>
/// The services' processing log, which creates its own table: each error of a job's run is one
/// more row, whether the table is there already or not.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsLogsServicosErros
{
    private readonly ITodosOsLogsServicosErros _todosOsLogs;

    public TesteTodosOsLogsServicosErros(TesteFixture fixture)
    {
        _todosOsLogs = new TodosOsLogsServicosErros(fixture.Provider.GetRequiredService<IControleDeTransacao>(),
            fixture.Provider.GetRequiredService<IBancoDeDadosAddon>(), fixture.Provider.GetRequiredService<MapeamentoCache>());
    }

    [Fact]
    public void Deve_incluir_um_log_apos_outro()
    {
        var servico = "Teste " + Guid.NewGuid();

        _todosOsLogs.Incluir(new LogServicoErro { NomeServico = servico, MensagemErro = "Erro: um", Erro = "um", DataErro = DateTime.Now });
        _todosOsLogs.Incluir(new LogServicoErro { NomeServico = servico, MensagemErro = "Erro: dois", Erro = "dois", DataErro = DateTime.Now });

        Assert.Equal(new[] { "Erro: dois", "Erro: um" }, _todosOsLogs.ObterPor(servico).Select(l => l.MensagemErro).OrderBy(m => m));
    }
}
