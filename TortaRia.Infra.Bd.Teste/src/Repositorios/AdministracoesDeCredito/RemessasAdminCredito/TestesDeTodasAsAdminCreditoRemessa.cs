using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito.DadosCadastrais;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.AdministracoesDeCredito.RemessasAdminCredito;

/// <summary>
/// The credit-administration remittances and the registration-data remittances, read by agreement
/// and status as the screens Remessa and Remessa de Dados Cadastrais list them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsAdminCreditoRemessa
{
    /// <summary>
    /// Reads the remittance table; _remessasDeDadosCadastrais reads the registration-data table,
    /// and both get the same rows.
    /// </summary>
    private readonly TodasAsAdminCreditoRemessa _remessas;
    private readonly TodasAsAdminCreditoRemessaDadosCadastrais _remessasDeDadosCadastrais;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsAdminCreditoRemessa(TesteFixture fixture)
    {
        _remessas = ActivatorUtilities.CreateInstance<TodasAsAdminCreditoRemessa>(fixture.Provider);
        _remessasDeDadosCadastrais = ActivatorUtilities.CreateInstance<TodasAsAdminCreditoRemessaDadosCadastrais>(fixture.Provider);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Todos_da_as_remessas_do_convenio_em_qualquer_status()
    {
        // Both tables are filled before either read, so each repository sees the same three rows.
        Preparar("IV_IB_AdministracaoDeCreditoRemessa");
        Preparar("IV_IB_AdminCreditoRemessaDadosParceiros");

        var remessas = _remessas.ObterPor(1, RemessaCobrancaStatusEnum.Todos);
        var remessasDeDadosCadastrais = _remessasDeDadosCadastrais.ObterPor(1, RemessaCobrancaStatusEnum.Todos);

        // Sorting makes the check independent of the returned order; the absence of
        // "outro-convenio" shows the agreement filter was applied.
        Assert.Equal(["em-aberto", "processada"], remessas.Select(r => r.Descricao).OrderBy(d => d));
        Assert.Equal(["em-aberto", "processada"], remessasDeDadosCadastrais.Select(r => r.Descricao).OrderBy(d => d));
    }

    /// <summary>
    /// Agreement 1 has one remittance Em Aberto and one Processada; agreement 2 has one, which Todos leaves out.
    /// </summary>
    private void Preparar(string tabela)
    {
        // Emptied in the add-on database first, so the three rows below are the only ones present.
        _banco.LimparTabela(tabela, _bancoDoAddon);
        _banco.Inserir(tabela, [
            Remessa("em-aberto", 1, RemessaCobrancaStatusEnum.EmAberto),
            Remessa("processada", 1, RemessaCobrancaStatusEnum.Processada),
            Remessa("outro-convenio", 2, RemessaCobrancaStatusEnum.EmAberto)
        ], _bancoDoAddon);
    }

    /// <summary>
    /// Builds one row as column name to value, with the status stored as its enum's int; date,
    /// sequence and movement type are the same on every row, so only description, agreement and
    /// status tell the rows apart.
    /// </summary>
    private static Dictionary<string, object?> Remessa(string descricao, int convenioId, RemessaCobrancaStatusEnum status) => new()
    {
        ["Descricao"] = descricao, ["DataRemessa"] = new DateTime(2026, 12, 10), ["ConvenioId"] = convenioId,
        ["Status"] = (int)status, ["SequenciaRemessa"] = 1, ["TipoMovimentoId"] = 1
    };
}
