/*
 * Integration tests that check ITodasAsLinhaDocumentoDoSap.ObterPor against a migrated test
 * database. Each test clears the line tables it uses, inserts known rows through
 * IBancoDeDadosParaTeste, and queries by a list of IdDoDocumento. It then compares the returned
 * LinhaDocumentoDoSap objects with the expected objects from DadosDeLinhaDocumentoDoSapParaTeste.
 * The expected objects and the inserted columns come from the same helper, so they must stay
 * consistent with each other.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.Documentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

/// <summary>
/// xUnit runs tests that share this collection name one after another, not in parallel. This
/// matters because each test empties and refills shared tables that other tests depend on.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsLinhaDocumentoDoSap
{
    private readonly ITodasAsLinhaDocumentoDoSap _todasAsLinhaDocumentoDoSap;
    private readonly IBancoDeDadosParaTeste _banco;

    private const string TabelaDeLinhaDaNotaFiscalDeEntrada = "PCH1";
    private const string TabelaDeLinhaDaNotaDeCreditoDeCompra = "RPC1";
    /// <summary>
    /// The count is 2, not 3, because the third row inserted into the same table belongs to another
    /// document and must be filtered out.
    /// </summary>
    private const int QuantidadeDeLinhasDaNotaFiscalDeEntrada = 2;
    /// <summary>
    /// The count is 3: two invoice lines for document 100 plus one credit note line for document
    /// 300.
    /// </summary>
    private const int QuantidadeDeLinhasDosDoisTiposDeDocumento = 3;

    /// <summary>
    /// xUnit creates a new instance for each test, so the migrations run before every test. This
    /// guarantees the tables exist before any test clears or inserts into them.
    /// </summary>
    public TesteTodasAsLinhaDocumentoDoSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todasAsLinhaDocumentoDoSap = fixture.Provider.GetRequiredService<ITodasAsLinhaDocumentoDoSap>()
                                      ?? throw new Exception("Serviço ITodasAsLinhaDocumentoDoSap não encontrados");

        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_linhas_sem_informar_nenhum_id_de_documento()
    {
        var listaSemNenhumIdDeDocumento = new List<IdDoDocumento>();
        var linhasDocumentosSap = _todasAsLinhaDocumentoDoSap.ObterPor(listaSemNenhumIdDeDocumento);

        Assert.NotNull(linhasDocumentosSap);
        Assert.Empty(linhasDocumentosSap);
    }

    [Fact]
    public void Deve_ser_possivel_obter_apenas_as_linhas_do_documento_informado()
    {
        var linhaDeServicoEsperada = DadosDeLinhaDocumentoDoSapParaTeste.ObterLinhaDeServicoEsperada();
        var linhaDeMaterialEsperada = DadosDeLinhaDocumentoDoSapParaTeste.ObterLinhaDeMaterialEsperada();

        // Emptying the table first keeps rows left by earlier tests from inflating the count
        // asserted below.
        _banco.LimparTabela(TabelaDeLinhaDaNotaFiscalDeEntrada);

        _banco.Inserir(TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeServico());

        _banco.Inserir(TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeMaterial());

        // This row shares the table but not the document. It checks that ObterPor filters by
        // document and does not return the whole table.
        _banco.Inserir(
            TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeOutroDocumento());

        // Type 18 with document 100 matches the service and material rows inserted above, but not
        // the row from the other document.
        var idDosDocumentos = new List<IdDoDocumento>
        {
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100)
        };

        var linhasDocumentosSap = _todasAsLinhaDocumentoDoSap.ObterPor(idDosDocumentos);

        Assert.Equal(QuantidadeDeLinhasDaNotaFiscalDeEntrada, linhasDocumentosSap.Count);

        // Lines are located by LinhaId rather than by position, so the test does not depend on the
        // order the query returns them in.
        ValidarLinhaDocumentoDoSap(linhaDeServicoEsperada,
            linhasDocumentosSap.First(x => x.LinhaId == linhaDeServicoEsperada.LinhaId));

        ValidarLinhaDocumentoDoSap(linhaDeMaterialEsperada,
            linhasDocumentosSap.First(x => x.LinhaId == linhaDeMaterialEsperada.LinhaId));
    }

    [Fact]
    public void Deve_ser_possivel_obter_as_linhas_de_dois_tipos_de_documento_unindo_as_duas_tabelas()
    {
        var linhaDeServicoEsperada = DadosDeLinhaDocumentoDoSapParaTeste.ObterLinhaDeServicoEsperada();
        var linhaDeMaterialEsperada = DadosDeLinhaDocumentoDoSapParaTeste.ObterLinhaDeMaterialEsperada();
        var linhaDaNotaDeCreditoEsperada = DadosDeLinhaDocumentoDoSapParaTeste.ObterLinhaDaNotaDeCreditoDeCompraEsperada();

        _banco.LimparTabela(TabelaDeLinhaDaNotaFiscalDeEntrada);
        _banco.LimparTabela(TabelaDeLinhaDaNotaDeCreditoDeCompra);

        _banco.Inserir(
            TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeServico()
        );

        _banco.Inserir(
            TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeMaterial()
        );

        _banco.Inserir(
            TabelaDeLinhaDaNotaDeCreditoDeCompra,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDaNotaDeCreditoDeCompra()
        );

        // The two ids have different document types, so the query has to read both tables and
        // combine their rows into one list.
        var idDosDocumentos = new List<IdDoDocumento>
        {
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 100),
            
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(19, 300)
        };

        var linhasDocumentosSap = _todasAsLinhaDocumentoDoSap.ObterPor(idDosDocumentos);

        Assert.Equal(QuantidadeDeLinhasDosDoisTiposDeDocumento, linhasDocumentosSap.Count);

        // The lookup matches on both DocumentoId and LinhaId, because rows from the two tables
        // could share a line number while belonging to different documents.
        ValidarLinhaDocumentoDoSap(linhaDeServicoEsperada,
            linhasDocumentosSap.First(x =>
                x.DocumentoId == linhaDeServicoEsperada.DocumentoId
                && x.LinhaId == linhaDeServicoEsperada.LinhaId));

        ValidarLinhaDocumentoDoSap(linhaDeMaterialEsperada,
            linhasDocumentosSap.First(x =>
                x.DocumentoId == linhaDeMaterialEsperada.DocumentoId
                && x.LinhaId == linhaDeMaterialEsperada.LinhaId));

        // Only DocumentoId is matched here, because the credit note contributes a single line and
        // is the only row with that document id.
        ValidarLinhaDocumentoDoSap(linhaDaNotaDeCreditoEsperada,
            linhasDocumentosSap.First(x =>
                x.DocumentoId == linhaDaNotaDeCreditoEsperada.DocumentoId));
    }

    [Fact]
    public void Deve_ler_a_tabela_do_documento_original_ao_informar_um_tipo_de_documento_negativo()
    {
        var linhaDeServicoEsperada = DadosDeLinhaDocumentoDoSapParaTeste.ObterLinhaDeServicoEsperada();

        _banco.LimparTabela(TabelaDeLinhaDaNotaFiscalDeEntrada);

        _banco.Inserir(
            TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeServico()
        );

        // Type -18 with document 100 is expected to return the row stored in the invoice line
        // table. In other words, a negative type reads the same table as its positive value.
        var idDosDocumentos = new List<IdDoDocumento>
        {
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(-18, 100)
        };

        var linhasDocumentosSap = _todasAsLinhaDocumentoDoSap.ObterPor(idDosDocumentos);

        // Exactly one row is expected, since only the service line was inserted in this test.
        Assert.Single(linhasDocumentosSap);

        ValidarLinhaDocumentoDoSap(linhaDeServicoEsperada,
            linhasDocumentosSap.First());
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_linhas_de_um_documento_inexistente()
    {
        _banco.LimparTabela(TabelaDeLinhaDaNotaFiscalDeEntrada);

        _banco.Inserir(
            TabelaDeLinhaDaNotaFiscalDeEntrada,
            DadosDeLinhaDocumentoDoSapParaTeste.ObterColunasDaLinhaDeServico()
        );

        // Document 999 does not match the inserted row, which belongs to document 100, so the
        // result should be empty rather than null or an error.
        var idDosDocumentos = new List<IdDoDocumento>
        {
            DadosDeIdDoDocumentoParaTeste.ObterIdDoDocumento(18, 999)
        };

        var linhasDocumentosSap = _todasAsLinhaDocumentoDoSap.ObterPor(idDosDocumentos);

        Assert.Empty(linhasDocumentosSap);
    }

    /// <summary>
    /// Compares the objects field by field instead of using object equality. Any new field mapped
    /// by the repository needs its own assertion here, or it goes unchecked.
    /// </summary>
    private void ValidarLinhaDocumentoDoSap(LinhaDocumentoDoSap objetoEsperado, LinhaDocumentoDoSap objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Assert.Equal(objetoEsperado.LinhaId, objetoDoBanco.LinhaId);
        Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
        Assert.Equal(objetoEsperado.ItemCodigo, objetoDoBanco.ItemCodigo);
        Assert.Equal(objetoEsperado.ItemNome, objetoDoBanco.ItemNome);
        Assert.Equal(objetoEsperado.SiglaMoeda, objetoDoBanco.SiglaMoeda);
        Assert.Equal(objetoEsperado.Quantidade, objetoDoBanco.Quantidade);
        Assert.Equal(objetoEsperado.ValorUnitario, objetoDoBanco.ValorUnitario);
        Assert.Equal(objetoEsperado.ValorTotal, objetoDoBanco.ValorTotal);
    }
}
