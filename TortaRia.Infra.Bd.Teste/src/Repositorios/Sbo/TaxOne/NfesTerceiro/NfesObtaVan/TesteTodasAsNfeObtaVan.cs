/*
 * Integration tests for the NFe repository against a migrated test database. Each test clears and
 * seeds the OINV or ORIN document tables and the @LGNFEREF, @LGNFEXML and @LGNFECONF tables, calls
 * one of the two ObterPor overloads, and compares the returned NfeTerceiro field by field. The
 * tables are shared between tests, so every seeding step clears a table before inserting into it.
 * The exception is PrepararDevolucaoComNfe, which appends to the NFe tables and so has to run
 * after PrepararDocumentosENfes. The tests cover status filtering, a missing XML, fallback of the
 * PDF path to the general configuration, mixed document types, and fallback to the connected
 * company database.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using LinqToDB;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesObtaVan;

/// <summary>
/// Every class in this xUnit collection shares one fixture and does not run in parallel with the
/// others, so the seeded tables are not touched by other tests while one is running.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsNfeObtaVan
{
    /// <summary>
    /// This is the count expected from the list overload, because the list tests pass exactly two
    /// document ids and each one has a seeded NFe row.
    /// </summary>
    private const int QuantidadeDeNfesDosDocumentos = 2;
    private readonly ITodasAsNfeObtaVan _todasAsNfeObtaVan;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly EmpresaLocal _empresaLocal;

    public TesteTodasAsNfeObtaVan(TesteFixture fixture)
    {
        // Migrations run before anything is resolved or seeded, so that the tables these tests
        // clear and insert into exist. xUnit builds a new instance for each test, so this runs
        // once per test.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todasAsNfeObtaVan = fixture.Provider.GetRequiredService<ITodasAsNfeObtaVan>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // This EmpresaLocal names the company database explicitly. Two of the tests use an empty
        // EmpresaLocal instead, to exercise the fallback to the connected database.
        _empresaLocal = new EmpresaLocal
        {
            BancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb,
        };
    }

    [Fact]
    public void Deve_ser_possivel_obter_a_nfe_autorizada_do_documento_com_xml_e_caminho_do_pdf_da_filial()
    {
        // Arrange
        PrepararDocumentosENfes(2, 2);

        // Document 101 is seeded with status 2, an XML row and only the branch configuration, so
        // the expected PDF path is the branch one.
        var nfeEsperada = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(101, 2, "\\\\servidor\\pdf\\filial-principal");
        var idDoDocumento = ObterIdDoDocumento(101);

        // Act
        var nfeDoBanco = _todasAsNfeObtaVan.ObterPor(_empresaLocal, idDoDocumento);

        ValidarNfe(nfeEsperada, nfeDoBanco!);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_nfe_nao_autorizada_do_documento()
    {
        // Arrange
        PrepararDocumentosENfes(1, 2);
        // The first NFe is seeded with status 1, and the single-id overload is expected to return
        // null for it even though its XML exists.
        var idDoDocumento = ObterIdDoDocumento(101);

        // Act
        var nfeDoBanco = _todasAsNfeObtaVan.ObterPor(_empresaLocal, idDoDocumento);

        // Assert
        Assert.Null(nfeDoBanco);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_nfe_de_documento_sem_xml()
    {
        // Arrange
        PrepararDocumentosENfes(2, 2);
        // The XML table is cleared after the shared seeding. The document and NFe rows remain, so
        // the only missing piece is the XML, and that alone must give null.
        _banco.LimparTabela("@LGNFEXML");
        var idDoDocumento = ObterIdDoDocumento(101);

        // Act
        var nfeDoBanco = _todasAsNfeObtaVan.ObterPor(_empresaLocal, idDoDocumento);

        // Assert
        Assert.Null(nfeDoBanco);
    }

    [Fact]
    public void Deve_usar_o_caminho_do_pdf_da_configuracao_geral_quando_a_filial_nao_possui_configuracao()
    {
        // Arrange
        _banco.LimparTabela("OINV");
        // Here the invoice is seeded on its own with different columns instead of going through
        // PrepararDocumentosENfes. Both configuration rows exist, yet the expected path is the
        // general one.
        _banco.Inserir(
            "OINV",
            DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(101, 13, 99)
        );

        _banco.LimparTabela("@LGNFEREF");
        _banco.Inserir("@LGNFEREF", DadosDeNfeObtaVanParaTeste.ObterColunasDaNfe(101, 2));

        _banco.LimparTabela("@LGNFEXML");
        _banco.Inserir("@LGNFEXML", DadosDeNfeObtaVanParaTeste.ObterColunasDoXmlDaNfe(101));

        _banco.LimparTabela("@LGNFECONF");
        _banco.Inserir(
            "@LGNFECONF",
            [
                DadosDeNfeObtaVanParaTeste.ObterColunasDaConfiguracaoDaFilialPrincipal(),
                DadosDeNfeObtaVanParaTeste.ObterColunasDaConfiguracaoGeral(),
            ]
        );

        var nfeEsperada = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(101, 2, "\\\\servidor\\pdf\\geral");
        var idDoDocumento = ObterIdDoDocumento(101);

        // Act
        var nfeDoBanco = _todasAsNfeObtaVan.ObterPor(_empresaLocal, idDoDocumento);

        // Assert
        ValidarNfe(nfeEsperada, nfeDoBanco!);
    }

    [Fact]
    public void Deve_obter_as_nfes_dos_documentos_informados_independente_do_status()
    {
        // Arrange
        PrepararDocumentosENfes(2, 1);

        // The list overload must return the NFe with status 1 as well, unlike the single-id
        // overload, which returns null for that status.
        var nfeAutorizada = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(101, 2, "\\\\servidor\\pdf\\filial-principal");
        var nfeNaoAutorizada = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(102, 1, "\\\\servidor\\pdf\\filial-principal");

        List<IdDoDocumento> idsDoDocumento =
        [
            ObterIdDoDocumento(101),
            ObterIdDoDocumento(102),
        ];

        // Act
        var nfesDoBanco = _todasAsNfeObtaVan.ObterPor(_empresaLocal, idsDoDocumento);

        // Assert
        Assert.Equal(QuantidadeDeNfesDosDocumentos, nfesDoBanco.Count);
        // First throws if a document is missing from the result, which fails the test. The Count
        // assertion before it rules out extra rows.
        ValidarNfe(nfeAutorizada, nfesDoBanco.First(x => x.DocumentoId == nfeAutorizada.DocumentoId));
        ValidarNfe(nfeNaoAutorizada, nfesDoBanco.First(x => x.DocumentoId == nfeNaoAutorizada.DocumentoId));
    }

    [Fact]
    public void Deve_obter_as_nfes_de_documentos_de_tipos_diferentes()
    {
        // Arrange
        PrepararDocumentosENfes(2, 2);
        // This appends the return document's NFe rows to those already seeded for 101 and 102, so
        // it must come after PrepararDocumentosENfes.
        PrepararDevolucaoComNfe();

        var nfeDaNota = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(101, 2, "\\\\servidor\\pdf\\filial-principal");
        // The fourth argument, 14, matches the document type seeded in ORIN, so the expected
        // DocumentoTipo differs from that of the invoice.
        var nfeDaDevolucao = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(
            201,
            2,
            "\\\\servidor\\pdf\\filial-principal",
            14
        );

        // Document 101 takes the default type 13, and 201 is passed type 14. The repository has to
        // resolve each id against its own document table.
        List<IdDoDocumento> idsDoDocumento =
        [
            ObterIdDoDocumento(101),
            ObterIdDoDocumento(201, 14),
        ];

        // Act
        var nfesDoBanco = _todasAsNfeObtaVan.ObterPor(_empresaLocal, idsDoDocumento);

        // Assert
        Assert.Equal(QuantidadeDeNfesDosDocumentos, nfesDoBanco.Count);
        ValidarNfe(nfeDaNota, nfesDoBanco.First(x => x.DocumentoId == nfeDaNota.DocumentoId));
        ValidarNfe(nfeDaDevolucao, nfesDoBanco.First(x => x.DocumentoId == nfeDaDevolucao.DocumentoId));
    }

    [Fact]
    public void Deve_usar_o_banco_da_empresa_conectada_quando_a_empresa_local_nao_informa_o_banco()
    {
        // Arrange
        PrepararDocumentosENfes(2, 2);
        // BancoDeDados is left unset here, yet the expected result is the same as with the
        // explicit company database.
        var empresaLocal = new EmpresaLocal();

        var nfeEsperada = DadosDeNfeObtaVanParaTeste.ObterNfeEsperada(101, 2, "\\\\servidor\\pdf\\filial-principal");
        var idDoDocumento = ObterIdDoDocumento(101);

        // Act
        var nfeDoBanco = _todasAsNfeObtaVan.ObterPor(empresaLocal, idDoDocumento);

        // Assert
        ValidarNfe(nfeEsperada, nfeDoBanco!);
    }

    [Fact]
    public void Deve_usar_o_banco_da_empresa_conectada_ao_obter_nfes_quando_a_empresa_local_nao_informa_o_banco()
    {
        // Arrange
        PrepararDocumentosENfes(2, 2);
        var empresaLocal = new EmpresaLocal();

        List<IdDoDocumento> idsDoDocumento =
        [
            ObterIdDoDocumento(101),
            ObterIdDoDocumento(102),
        ];

        // Act
        var nfesDoBanco = _todasAsNfeObtaVan.ObterPor(empresaLocal, idsDoDocumento);

        // Assert
        Assert.Equal(QuantidadeDeNfesDosDocumentos, nfesDoBanco.Count);
    }

    private void PrepararDevolucaoComNfe()
    {
        _banco.LimparTabela("ORIN");
        _banco.Inserir(
            "ORIN",
            DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(201, 14, 1)
        );

        _banco.Inserir("@LGNFEREF", DadosDeNfeObtaVanParaTeste.ObterColunasDaNfe(201, 2, 14));

        _banco.Inserir("@LGNFEXML", DadosDeNfeObtaVanParaTeste.ObterColunasDoXmlDaNfe(201, 14));
    }

    /// <summary>
    /// Seeds invoices 101 and 102 with the given NFe statuses, one XML each, and only the branch
    /// configuration. Each test picks the statuses that make the NFe either qualify or not.
    /// </summary>
    private void PrepararDocumentosENfes(int statusDaPrimeiraNfe, int statusDaSegundaNfe)
    {
        _banco.LimparTabela("OINV");
        _banco.Inserir(
            "OINV",
            DadosDeDocumentoDeVendaParaTeste.ObterColunasDosDocumentos(101, 102)
        );

        _banco.LimparTabela("@LGNFEREF");
        _banco.Inserir(
            "@LGNFEREF",
            [
                DadosDeNfeObtaVanParaTeste.ObterColunasDaNfe(101, statusDaPrimeiraNfe),
                DadosDeNfeObtaVanParaTeste.ObterColunasDaNfe(102, statusDaSegundaNfe),
            ]
        );

        _banco.LimparTabela("@LGNFEXML");
        _banco.Inserir(
            "@LGNFEXML",
            [
                DadosDeNfeObtaVanParaTeste.ObterColunasDoXmlDaNfe(101),
                DadosDeNfeObtaVanParaTeste.ObterColunasDoXmlDaNfe(102),
            ]
        );

        _banco.LimparTabela("@LGNFECONF");
        _banco.Inserir("@LGNFECONF", DadosDeNfeObtaVanParaTeste.ObterColunasDaConfiguracaoDaFilialPrincipal());
    }

    /// <summary>
    /// The default type, 13, is the type used for the invoices seeded in OINV. Return documents in
    /// ORIN must pass 14.
    /// </summary>
    private static IdDoDocumento ObterIdDoDocumento(int documentoId, int tipoDoDocumento = 13) =>
        new()
        {
            TipoDoDocumento = tipoDoDocumento,
            DocumentoId = documentoId,
        };

    /// <summary>
    /// Callers pass possibly-null results with the null-forgiving operator, so the NotNull check
    /// here turns a null into a test failure instead of a NullReferenceException. Fields are
    /// compared one by one, so a failure names the exact mismatched property.
    /// </summary>
    private void ValidarNfe(NfeTerceiro objetoEsperado, NfeTerceiro objetoDoBanco)
    {
        Assert.NotNull(objetoDoBanco);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.DocumentoTipo, objetoDoBanco.DocumentoTipo);
        Assert.Equal(objetoEsperado.Chave, objetoDoBanco.Chave);
        Assert.Equal(objetoEsperado.DataEmissao, objetoDoBanco.DataEmissao);
        Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
        Assert.Equal(objetoEsperado.ValorNota, objetoDoBanco.ValorNota);
        Assert.Equal(objetoEsperado.StatusNota, objetoDoBanco.StatusNota);
        Assert.Equal(objetoEsperado.Protocolo, objetoDoBanco.Protocolo);
        Assert.Equal(objetoEsperado.XmlNfe, objetoDoBanco.XmlNfe);
        Assert.Equal(objetoEsperado.XmlRecibo, objetoDoBanco.XmlRecibo);
        Assert.Equal(objetoEsperado.XmlCancelamento, objetoDoBanco.XmlCancelamento);
        Assert.Equal(objetoEsperado.CaminhoPdf, objetoDoBanco.CaminhoPdf);
    }
}
