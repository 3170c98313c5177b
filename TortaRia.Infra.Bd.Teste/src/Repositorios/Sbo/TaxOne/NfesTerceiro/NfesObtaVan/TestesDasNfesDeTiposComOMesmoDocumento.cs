/*
 * This xUnit test belongs to the shared collection, so it never runs in parallel with the other
 * tests in that collection that use the same database. It migrates the schema and then seeds an
 * invoice in OINV as type 13 and a return in ORIN as type 14, both with the same DocumentoId. Each
 * of them gets its own NF-e row and its own XML row. The test then checks that ObterPor tells the
 * two documents apart by type and id together.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesObtaVan;

/// <summary>
/// An invoice and a return that share the document id 101: each keeps its own NF-e and XML.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDasNfesDeTiposComOMesmoDocumento
{
    /// <summary>
    /// Both documents share this id, so only the document type can tell their NF-e and XML rows
    /// apart.
    /// </summary>
    private const int DocumentoId = 101;
    private const string XmlDaDevolucao = "<nfeProc><NFe>devolucao</NFe></nfeProc>";
    private readonly ITodasAsNfeObtaVan _todasAsNfeObtaVan;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly EmpresaLocal _empresaLocal;

    public TestesDasNfesDeTiposComOMesmoDocumento(TesteFixture fixture)
    {
        // xUnit creates a new instance for each test, so migrations run before every test in this
        // class.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        _todasAsNfeObtaVan = fixture.Provider.GetRequiredService<ITodasAsNfeObtaVan>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _empresaLocal = new EmpresaLocal { BancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb };
    }

    [Fact]
    public void Deve_obter_de_cada_tipo_somente_a_nfe_e_o_xml_do_proprio_tipo()
    {
        // The four tables are cleared first so rows left by other tests cannot raise the count
        // above two.
        foreach (var tabela in new[] { "OINV", "ORIN", "@LGNFEREF", "@LGNFEXML" })
            _banco.LimparTabela(tabela);
        _banco.Inserir("OINV", DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(DocumentoId, 13));
        _banco.Inserir("ORIN", DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(DocumentoId, 14));
        var nfeDaDevolucao = DadosDeNfeObtaVanParaTeste.ObterColunasDaNfe(DocumentoId, tipoDoDocumento: 14);
        // The return's rows get Code values of their own, and a different XML body, so the
        // assertions can tell which row came back for which type.
        nfeDaDevolucao["Code"] = "NFE101DEV";
        var xmlDaDevolucao = DadosDeNfeObtaVanParaTeste.ObterColunasDoXmlDaNfe(DocumentoId, 14);
        xmlDaDevolucao["Code"] = "XML101DEV";
        xmlDaDevolucao["U_XMLNFe"] = XmlDaDevolucao;
        // The invoice's rows come from the helpers' defaults, with no type argument, next to the
        // customised return rows.
        _banco.Inserir("@LGNFEREF", [DadosDeNfeObtaVanParaTeste.ObterColunasDaNfe(DocumentoId), nfeDaDevolucao]);
        _banco.Inserir("@LGNFEXML", [DadosDeNfeObtaVanParaTeste.ObterColunasDoXmlDaNfe(DocumentoId), xmlDaDevolucao]);

        var nfes = _todasAsNfeObtaVan.ObterPor(_empresaLocal,
            [new IdDoDocumento { TipoDoDocumento = 13, DocumentoId = DocumentoId }, new IdDoDocumento { TipoDoDocumento = 14, DocumentoId = DocumentoId }]);

        Assert.Equal(2, nfes.Count);
        // The expected invoice XML is the body the helper produces by default for id 101.
        Assert.Equal("<nfeProc><NFe>101</NFe></nfeProc>", Assert.Single(nfes, n => n.DocumentoTipo == "13").XmlNfe);
        Assert.Equal(XmlDaDevolucao, Assert.Single(nfes, n => n.DocumentoTipo == "14").XmlNfe);
    }
}
