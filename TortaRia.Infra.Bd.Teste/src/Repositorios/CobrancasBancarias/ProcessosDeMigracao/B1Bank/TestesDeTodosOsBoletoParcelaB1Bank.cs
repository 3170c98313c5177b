/*
 * Checks that the boleto-parcel repository reads rows back from the "@DRARORIO_IB_TITULOS1" table
 * by boleto id. The repository and the database helper both come from the fixture's service
 * provider. Each test calls Preparar first, which wipes and reseeds the table, so its result never
 * depends on rows another test left behind. The "TestesMigracoesERepositorios" collection keeps
 * xUnit from running this class in parallel with other classes that share the same tables.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsBoletoParcelaB1Bank
{
    private const string Tabela = "@DRARORIO_IB_TITULOS1";
    /// <summary>
    /// The seed rows from DadosDeBoletoParcelaB1BankParaTeste must hold exactly one parcel for
    /// boleto 202 and none for 999, or the Single and Empty asserts fail.
    /// </summary>
    private const int BoletoIdComParcela = 202;
    private const int BoletoIdInexistente = 999;
    private readonly ITodosOsBoletoParcelaB1Bank _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDeTodosOsBoletoParcelaB1Bank(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsBoletoParcelaB1Bank>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_parcelas_pelos_ids_dos_boletos()
    {
        Preparar();

        var parcelas = _repositorio.ObterTodosPor([BoletoIdComParcela]);

        Assert.Single(parcelas);
        ValidarBoletoParcelaB1Bank(parcelas.First());
    }

    [Fact]
    public void Deve_retornar_lista_vazia_quando_boleto_nao_existir()
    {
        Preparar();

        var parcelas = _repositorio.ObterTodosPor([BoletoIdInexistente]);

        Assert.Empty(parcelas);
    }

    /// <summary>
    /// These expected values mirror the seeded parcel for boleto 202, so editing that seed row
    /// means editing these asserts.
    /// </summary>
    private void ValidarBoletoParcelaB1Bank(BoletoParcelaB1Bank parcela)
    {
        Assert.Equal(BoletoIdComParcela, parcela.BoletoId);
        Assert.Equal(502, parcela.DocumentoId);
        Assert.Equal(13, parcela.DocumentoTipo);
        Assert.Equal(1, parcela.ParcelaId);
        Assert.Equal("NF-502", parcela.SerialNf);
        Assert.Equal(300.00m, parcela.ValorParcela);
        Assert.Equal(2, parcela.FilialId);
        Assert.Equal("C0002", parcela.ParceiroCodigo);
        Assert.Equal("Cliente Dois", parcela.ParceiroNome);
    }

    private void Preparar()
    {
        _banco.LimparTabela(Tabela);
        _banco.Inserir(Tabela, DadosDeBoletoParcelaB1BankParaTeste.ObterParcelasParaTeste());
    }
}
