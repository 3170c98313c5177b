/*
 * Checks the message the VAN repository gives for the billing contract that keeps a VAN from being
 * removed. One contract integrated through VAN code 7 is inserted in the add-on database, and its
 * code is read back through the test helper. The repository is then asked about VAN 7, which must
 * name that contract, and about VAN 8, which must give an empty string.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.IntegracaosVanOnline;

/// <summary>
/// A VAN linked to a process cannot be removed: the billing contracts that integrate through it are
/// read from the add-on's database, where they are kept.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsVanOnlineApi
{
    /// <summary>
    /// The add-on table holding the billing contracts, emptied and filled by the test.
    /// </summary>
    private const string TabelaDeContratosDeCobranca = "IV_IB_ContractBank";
    private readonly ITodasAsVanOnlineApi _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsVanOnlineApi(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsVanOnlineApi>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Contrato_de_cobranca_integrado_pela_van_impede_a_exclusao()
    {
        _banco.LimparTabela(TabelaDeContratosDeCobranca, _bancoDoAddon);
        // Only these columns are given; IntegracaoVanApi 1 and VanApiCodigo 7 tie the contract to
        // VAN 7.
        _banco.Inserir(TabelaDeContratosDeCobranca, new Dictionary<string, object>
        {
            ["Description"] = "Contrato via VAN", ["IntegracaoVanApi"] = 1, ["VanApiCodigo"] = 7
        }, _bancoDoAddon);
        // Codigo is not inserted, so it is filled in by the database; it is read back by the
        // description so the expected message can hold it.
        var codigo = _banco.ObterPor<ContratoBancario>(c => c.Descricao == "Contrato via VAN", _bancoDoAddon).Codigo;

        // The message must embed that contract code in exactly this format.
        Assert.Equal($"Contrato de Cobrança Nº [{codigo}]", _repositorio.ValidaVanVinculadaProcesso(7));
        // A VAN code that no contract uses gives an empty string.
        Assert.Equal(string.Empty, _repositorio.ValidaVanVinculadaProcesso(8));
    }
}
