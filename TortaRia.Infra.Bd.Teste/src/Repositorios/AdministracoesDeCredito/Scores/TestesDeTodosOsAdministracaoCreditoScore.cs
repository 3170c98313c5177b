/*
 * Checks that the score repository's date filter takes the end date as the whole of that day. Two
 * consultations are inserted, one later in the filter's day and one at midnight of the next day. A
 * filter with both start and end on that day, and one with only the end, must each return only the
 * first.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.AdministracoesDeCredito.Scores;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsAdministracaoCreditoScore
{
    /// <summary>
    /// The table is emptied and filled with these two rows only, so the asserted protocols are the
    /// only candidates.
    /// </summary>
    private const string Tabela = "IV_IB_AdministracaoCreditoScore";

    private readonly ITodosOsAdministracaoCreditoScore _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsAdministracaoCreditoScore(TesteFixture fixture)
    {
        _repositorio = ActivatorUtilities.CreateInstance<TodosOsAdministracaoCreditoScore>(fixture.Provider);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void O_filtro_por_data_conta_o_dia_de_termino_inteiro()
    {
        // The date boxes give midnight, while a consultation keeps the time it was made.
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        // P-1 falls after midnight of the filter day, so comparing it with a midnight end date
        // would leave it out; P-2 sits exactly at the next midnight and must stay out, so the end
        // bound cannot include the following day.
        _banco.Inserir(Tabela, [
            new() { ["Protocolo"] = "P-1", ["DataConsulta"] = new DateTime(2026, 12, 5, 10, 15, 0) },
            new() { ["Protocolo"] = "P-2", ["DataConsulta"] = new DateTime(2026, 12, 6) }
        ], _bancoDoAddon);
        var dia = new DateTime(2026, 12, 5);

        // Start and end on the same midnight: the range must still cover P-1's morning time.
        var doDia = _repositorio.ObterPor([new FiltroAdministracaoCreditoScorePorData { DataDeInicio = dia, DataDeTermino = dia }]);
        // With no DataDeInicio only the upper bound applies, and still only P-1 must qualify.
        var ateODia = _repositorio.ObterPor([new FiltroAdministracaoCreditoScorePorData { DataDeTermino = dia }]);

        Assert.Equal(["P-1"], doDia.Select(x => x.Protocolo));
        Assert.Equal(["P-1"], ateODia.Select(x => x.Protocolo));
    }
}
