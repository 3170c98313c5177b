/*
 * Checks that the services' error log accepts writes after its table has been created. The test
 * calls CriarTabelaCasoNecessario first, then empties the table, writes two entries and expects
 * ObterTodos to count exactly two.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.LogsServicos;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.LogsServicos;

/// <summary>
/// The services' error log creates its table on the first write and keeps writing once it exists
/// (HANA's CREATE TABLE has no IF NOT EXISTS).
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsLogsServicosErros
{
    private readonly ITodosOsLogsServicosErros _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsLogsServicosErros(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsLogsServicosErros>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Grava_os_logs_depois_de_a_tabela_existir()
    {
        // Runs before the table is emptied, since emptying needs the table to exist; on a later
        // run the table is already there, and the call must still succeed for the test to pass.
        _repositorio.CriarTabelaCasoNecessario();
        _banco.LimparTabela("IV_IB_LogsServicosErros", _bancoDoAddon);

        // Two entries from different services; both must be stored, not only the first.
        _repositorio.Incluir(new LogServicoErro { NomeServico = "--mult-retorno-pag-leitura", MensagemErro = "primeiro", DataErro = DateTime.Now });
        _repositorio.Incluir(new LogServicoErro { NomeServico = "--mult-extrato-leitura", MensagemErro = "segundo", DataErro = DateTime.Now });

        // The count can be exactly 2 only because the table was emptied before the writes.
        Assert.Equal(2, _repositorio.ObterTodos().Count);
    }
}
