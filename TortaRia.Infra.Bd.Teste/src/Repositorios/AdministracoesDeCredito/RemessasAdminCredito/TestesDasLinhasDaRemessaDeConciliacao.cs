/*
 * Checks that the conciliation-line repository, asked for one remittance and movement type,
 * returns the slip and receivable ids stored on the matching row. The test empties the line table
 * in the add-on database and inserts its own row through the shared test database helper, so the
 * repository reads only what the test wrote. The fixture's service provider supplies the
 * repository, the helper and the add-on database name.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.AdministracoesDeCredito.RemessasAdminCredito;

/// <summary>
/// The lines of a conciliation remittance, read back as the remittance screen and the return
/// processing match them to their slips.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDasLinhasDaRemessaDeConciliacao
{
    /// <summary>
    /// Used both to empty the table and to insert into it, so the read always targets the table the
    /// test just filled.
    /// </summary>
    private const string Tabela = "IV_IB_AdministracaoDeCreditoRemessaLinha";
    private readonly TodasAsAdminCreditoRemessaLinha _linhas;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDasLinhasDaRemessaDeConciliacao(TesteFixture fixture)
    {
        // ActivatorUtilities builds the concrete type directly, filling its constructor parameters
        // from the provider, rather than resolving it as a service.
        _linhas = ActivatorUtilities.CreateInstance<TodasAsAdminCreditoRemessaLinha>(fixture.Provider);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Linhas_de_conciliacao_trazem_o_boleto_gravado_na_linha()
    {
        // Emptying first leaves only the inserted row, whatever earlier tests in the collection
        // wrote.
        _banco.LimparTabela(Tabela, _bancoDoAddon);
        _banco.Inserir(Tabela, new Dictionary<string, object?>
        {
            ["RemessaId"] = 1, ["MovimentoId"] = (int)EnumTipoDeMovimentoGenerico.Conciliacao, ["BoletoId"] = 10,
            ["CotasAReceberId"] = 20, ["NossoNumero"] = "1000019", ["BoletoVencimento"] = new DateTime(2026, 9, 10)
        }, _bancoDoAddon);

        // Remittance 1 and the conciliation movement match the RemessaId and MovimentoId of the
        // inserted row.
        var linhas = _linhas.ObterPor(1, (int)EnumTipoDeMovimentoGenerico.Conciliacao);

        // Exactly one pair, (10, 20), must come back; an extra row or swapped ids fail the
        // comparison.
        Assert.Equal([(10, 20)], linhas.Select(l => (l.BoletoId, l.CotasAReceberId)));
    }
}
