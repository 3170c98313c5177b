/*
 * Integration tests for the parcel repository resolved as ITodasAsTransferenciaParaClienteParcela,
 * run against a real database reached through IBancoDeDadosParaTeste. Each test empties the parcel
 * table, seeds one row, calls one repository or helper method, and compares the result field by
 * field in ValidarTransferenciaParaClienteParcela. Read tests seed rows straight through the
 * helper, and write tests read back through the helper, so no test's check relies on the
 * repository method it is exercising. Assert.Single only holds because every test clears the table
 * first and inserts exactly one row.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasParaClientes;

/// <summary>
/// xUnit does not run tests of the same collection in parallel, so tests here and in the other
/// migration and repository tests cannot clear or fill this table under one another. The
/// TesteFixture taken by the constructor is shared through this collection.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsTransferenciaParaClienteParcela
{
    /// <summary>
    /// Resolved from the fixture's provider. xUnit builds a new instance of this class for each
    /// test.
    /// </summary>
    private readonly ITodasAsTransferenciaParaClienteParcela _todasAsTransferenciaParaClienteParcela;
    /// <summary>
    /// Helper for direct database access: clearing the table, inserting raw rows and reading rows
    /// back.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// Table that both LimparTabela and the direct inserts target. It has to be the table the
    /// repository reads and writes, or the seeded rows are never seen.
    /// </summary>
    private const string TabelaTransferenciaParaClienteParcela = "IV_IB_TransferenciaParaClienteParcela";
    /// <summary>
    /// Shared by seeding and querying, so the queries by transfer id find the row just inserted.
    /// </summary>
    private const int TransferenciaId = 7001;

    public TesteTodasAsTransferenciaParaClienteParcela(TesteFixture fixture)
    {
        _todasAsTransferenciaParaClienteParcela = fixture.Provider.GetRequiredService<ITodasAsTransferenciaParaClienteParcela>()
            ?? throw new Exception("Serviço ITodasAsTransferenciaParaClienteParcela não encontrados");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Builds the expected entity and, separately, the row object that is actually inserted, both
    /// from the same transfer id and document type code 1. The returned entity is not the object
    /// passed to Inserir, so the database-assigned Id never reaches it.
    /// </summary>
    private TransferenciaParaClienteParcela IncluirParcela(int transferenciaId = TransferenciaId)
    {
        var parcela = DadosDeTransferenciaParaClienteParcelaParaTeste
            .ObterTransferenciaParaClienteParcela(transferenciaId, codigoDoTipoDeDocumento: 1);
        // Inserts through the helper rather than the repository, so read tests do not depend on
        // Incluir working.
        _banco.Inserir(TabelaTransferenciaParaClienteParcela,
            DadosDeTransferenciaParaClienteParcelaParaTeste
            .ObterTransferenciaParaClienteParcelaParaTeste(transferenciaId, codigoDoTipoDeDocumento: 1));
        return parcela;
    }

    [Fact]
    public void Deve_ser_possivel_obter_parcelas_pelo_id_da_transferencia()
    {
        // Clearing first guarantees the single result below is the row seeded here and not one
        // left by another test.
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcelaInserida = IncluirParcela();

        List<TransferenciaParaClienteParcela> parcelasEncontradas = _todasAsTransferenciaParaClienteParcela.ObterPor(TransferenciaId);

        Assert.Single(parcelasEncontradas);
        ValidarTransferenciaParaClienteParcela(parcelaInserida, parcelasEncontradas.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_parcelas_por_uma_lista_de_ids_de_transferencia()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcelaInserida = IncluirParcela(TransferenciaId);

        // The collection expression passes a one-element id list. With one seeded row, exactly one
        // parcel should come back.
        List<TransferenciaParaClienteParcela> parcelasEncontradas = _todasAsTransferenciaParaClienteParcela.ObterParcelaVinculadaATransfClientePor([TransferenciaId]);

        Assert.Single(parcelasEncontradas);
        ValidarTransferenciaParaClienteParcela(parcelaInserida, parcelasEncontradas.First());
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_parcelas()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcela = DadosDeTransferenciaParaClienteParcelaParaTeste
            .ObterTransferenciaParaClienteParcela(TransferenciaId, codigoDoTipoDeDocumento: 1);
        // Incluir takes a list, so the single parcel is wrapped in one.
        List<TransferenciaParaClienteParcela> parcelas = [parcela];

        _todasAsTransferenciaParaClienteParcela.Incluir(parcelas);
        // Read back through the helper so the check does not rely on the repository's own queries.
        List<TransferenciaParaClienteParcela> parcelasInseridas = _banco.ObterTodos<TransferenciaParaClienteParcela>();

        Assert.Single(parcelasInseridas);
        ValidarTransferenciaParaClienteParcela(parcela, parcelasInseridas.First());
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_lista_de_parcelas()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcelaInserida = IncluirParcela(TransferenciaId);
        // Loads the stored row so that the entity given to Atualizar carries the Id the database
        // assigned.
        TransferenciaParaClienteParcela parcelaDoBanco = _banco.ObterPor<TransferenciaParaClienteParcela>(x => x.TransferenciaId == TransferenciaId);
        parcelaDoBanco.Observacao = "Observação atualizada";

        _todasAsTransferenciaParaClienteParcela.Atualizar([parcelaDoBanco]);
        TransferenciaParaClienteParcela parcelaAtualizada = _banco.ObterPor<TransferenciaParaClienteParcela>(x => x.TransferenciaId == TransferenciaId);

        // The same change is applied to the expected object, so the comparison checks that
        // Observacao changed and every other compared field stayed the same. Id is skipped because
        // the expected object's Id was never set.
        parcelaInserida.Observacao = "Observação atualizada";
        ValidarTransferenciaParaClienteParcela(parcelaInserida, parcelaAtualizada);
    }

    [Fact]
    public void Deve_ser_possivel_remover_uma_lista_de_parcelas()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        IncluirParcela(TransferenciaId);
        List<TransferenciaParaClienteParcela> parcelasInseridas = _banco.ObterTodos<TransferenciaParaClienteParcela>();

        // Passes the rows as read from the database, so each one carries its stored Id.
        _todasAsTransferenciaParaClienteParcela.Remover(parcelasInseridas);
        List<TransferenciaParaClienteParcela> parcelasAposRemocao = _banco.ObterTodos<TransferenciaParaClienteParcela>();

        Assert.Empty(parcelasAposRemocao);
    }

    [Fact]
    public void Deve_ser_possivel_obter_parcela_vinculada_a_transferencia_cliente()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcelaInserida = IncluirParcela(TransferenciaId);

        List<TransferenciaParaClienteParcela> parcelasEncontradas = _todasAsTransferenciaParaClienteParcela.ObterParcelaVinculadaATransfClientePor([TransferenciaId]);

        Assert.Single(parcelasEncontradas);
        // Passing false leaves CodigoDoTipoDeDocumento, TipoDeDocumento and NumeroDocumento out of
        // the comparison for this call.
        ValidarTransferenciaParaClienteParcela(parcelaInserida, parcelasEncontradas.First(), validarCamposNaoProjetadosPorObterParcelaVinculada: false);
    }

    [Fact]
    public void Deve_ser_possivel_obter_parcela_do_banco()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcelaInserida = IncluirParcela(TransferenciaId);

        // Exercises the helper's own reading, which the other tests use for their checks.
        List<TransferenciaParaClienteParcela> parcelasEncontradas = _banco.ObterTodos<TransferenciaParaClienteParcela>();

        Assert.Single(parcelasEncontradas);
        ValidarTransferenciaParaClienteParcela(parcelaInserida, parcelasEncontradas.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_parcela_do_banco_por_id()
    {
        _banco.LimparTabela(TabelaTransferenciaParaClienteParcela);
        TransferenciaParaClienteParcela parcelaInserida = IncluirParcela(TransferenciaId);
        var parcelasEncontradas = _banco.ObterTodos<TransferenciaParaClienteParcela>();
        // Copies the generated Id into the expected object so the validator compares Id as well.
        // For example, if the stored row got Id 5, the expected Id becomes 5 and the equality
        // check runs.
        int id = parcelasEncontradas.First().Id;
        parcelaInserida.Id = id;

        TransferenciaParaClienteParcela? parcelaEncontrada = _banco.ObterPor<TransferenciaParaClienteParcela>(x => x.Id == id);

        Assert.NotNull(parcelaEncontrada);
        ValidarTransferenciaParaClienteParcela(parcelaInserida, parcelaEncontrada);
    }

    /// <summary>
    /// Asserts equality field by field. The first mismatch fails the test, and xUnit reports that
    /// field's expected and actual values.
    /// </summary>
    private static void ValidarTransferenciaParaClienteParcela(
        TransferenciaParaClienteParcela objetoEsperado,
        TransferenciaParaClienteParcela objetoDoBanco,
        bool validarCamposNaoProjetadosPorObterParcelaVinculada = true)
    {
        // An Id of 0 on the expected object means it never received a database id, so Id is only
        // compared when a test has copied one in.
        if (objetoEsperado.Id != 0) Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
        Assert.Equal(objetoEsperado.NumeroInterno, objetoDoBanco.NumeroInterno);
        Assert.Equal(objetoEsperado.NumeroManual, objetoDoBanco.NumeroManual);
        Assert.Equal(objetoEsperado.NumeroNota, objetoDoBanco.NumeroNota);
        // Document type code and type are compared only when the caller keeps the default flag of
        // true.
        if (validarCamposNaoProjetadosPorObterParcelaVinculada)
        {
            Assert.Equal(objetoEsperado.CodigoDoTipoDeDocumento, objetoDoBanco.CodigoDoTipoDeDocumento);
            Assert.Equal(objetoEsperado.TipoDeDocumento, objetoDoBanco.TipoDeDocumento);
        }
        Assert.Equal(objetoEsperado.DescricaoTipoDeDocumento, objetoDoBanco.DescricaoTipoDeDocumento);
        Assert.Equal(objetoEsperado.CodigoCliente, objetoDoBanco.CodigoCliente);
        Assert.Equal(objetoEsperado.NomeCliente, objetoDoBanco.NomeCliente);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Assert.Equal(objetoEsperado.DataDocumento, objetoDoBanco.DataDocumento);
        Assert.Equal(objetoEsperado.TotalNota, objetoDoBanco.TotalNota);
        Assert.Equal(objetoEsperado.NumeroDaParcela, objetoDoBanco.NumeroDaParcela);
        Assert.Equal(objetoEsperado.ValorParcela, objetoDoBanco.ValorParcela);
        Assert.Equal(objetoEsperado.SaldoParcela, objetoDoBanco.SaldoParcela);
        Assert.Equal(objetoEsperado.TotalAPagar, objetoDoBanco.TotalAPagar);
        Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
        Assert.Equal(objetoEsperado.CodigoDoStatusDaParcela, objetoDoBanco.CodigoDoStatusDaParcela);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.TaxaMoeda, objetoDoBanco.TaxaMoeda);
        Assert.Equal(objetoEsperado.Moeda, objetoDoBanco.Moeda);
        Assert.Equal(objetoEsperado.TransferenciaId, objetoDoBanco.TransferenciaId);
        // NumeroDocumento follows the same flag as the document type fields above.
        if (validarCamposNaoProjetadosPorObterParcelaVinculada)
            Assert.Equal(objetoEsperado.NumeroDocumento, objetoDoBanco.NumeroDocumento);
        Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
    }
}
