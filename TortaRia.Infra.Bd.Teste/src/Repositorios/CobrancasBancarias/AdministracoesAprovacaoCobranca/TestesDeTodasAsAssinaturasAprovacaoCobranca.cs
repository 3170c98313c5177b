/*
 * Checks the repository for approval-signature records against a real test database. Each test
 * clears the table, seeds signatures either through the repository or directly through the test
 * database helper, calls one repository operation, then queries the table through the helper to
 * confirm the result. Reading through the helper keeps the checks from depending on the
 * repository's own queries. Both overloads are covered for adding (one signature or a list) and
 * for removing (by entity or by Codigo). The repository, the helper and the database name come
 * from the fixture's service provider.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.AdministracoesAprovacaoCobranca;

[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodasAsAssinaturasAprovacaoCobranca
{
    /// <summary>
    /// Seeding and clearing go to this table directly, so it must be the table the repository
    /// writes to and reads from.
    /// </summary>
    private const string Tabela = "IV_IB_AssinaturasAprovacaoCobranca";

    private readonly ITodasAsAssinaturasAprovacaoCobranca _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodasAsAssinaturasAprovacaoCobranca(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsAssinaturasAprovacaoCobranca>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Every helper call gets this database name, so seeds, reads and clears all hit the same
        // database.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_adicionar_uma_assinatura()
    {
        LimparTabela();
        // This call exercises the single-object overload of Adicionar; the list overload is
        // covered by the next test.
        var asssinatura = DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinatura("ana", "DOC1");

        _repositorio.Adicionar(asssinatura);

        var quantidade = _banco.ObterTodos<AssinaturasAprovacaoCobranca>(_bancoDoAddon).Count;
        Assert.Equal(1, quantidade);
    }

    [Fact]
    public void Deve_adicionar_uma_lista_de_assinaturas()
    {
        LimparTabela();
        // The three signatures mix one user with two documents and a second user with a repeated
        // document. The repeated document shows the list insert keeps all three rather than
        // merging by document.
        List<AssinaturasAprovacaoCobranca> assinaturas =
        [
            DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinatura("ana", "DOC1", new DateTime(2026, 8, 1)),
            DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinatura("ana", "DOC2", new DateTime(2026, 8, 2)),
            DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinatura("bia", "DOC1", new DateTime(2026, 8, 3))
        ];

        _repositorio.Adicionar(assinaturas);

        var quantidade = _banco.ObterTodos<AssinaturasAprovacaoCobranca>(_bancoDoAddon).Count;
        Assert.Equal(3, quantidade);
    }

    [Fact]
    public void Deve_obter_assinaturas_por_documentos_e_usuario()
    {
        const string usuario = "ana";
        const string doc1 = "DOC1";
        const string doc2 = "DOC2";
        var data1 = new DateTime(2026, 8, 1);
        var data2 = new DateTime(2026, 8, 2);
        LimparTabela();
        // The third row matches the first document but not the user, so the query has to apply
        // both filters to return only two.
        _banco.Inserir(
            Tabela,
            [
                DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinaturaParaInsercao(usuario, doc1, data1),
                DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinaturaParaInsercao(usuario, doc2, data2),
                DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinaturaParaInsercao("bia", doc1, new DateTime(2026, 8, 3))
            ],
            _bancoDoAddon);

        // Both the document list and the user must match, so the other user's matching document
        // stays out.
        var doBanco = _repositorio.ObterPor([doc1, doc2], usuario);

        Assert.Equal(2, doBanco.Count);
        Assert.All(doBanco, x => Assert.Equal(usuario, x.Usuario));
        // Documents and dates are sorted before comparing, since the repository's return order is
        // not assumed.
        Assert.Equal([doc1, doc2], doBanco.Select(x => x.DocumentoId).OrderBy(x => x));
        Assert.Equal([data1, data2], doBanco.Select(x => x.DataAssinatura).OrderBy(x => x));
    }

    [Fact]
    public void Deve_atualizar_assinatura()
    {
        const string usuario = "ana";
        const string documentoId = "DOC1";
        var dataAtualizada = new DateTime(2026, 8, 10);
        LimparTabela();
        _banco.Inserir(
            Tabela,
            DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinaturaParaInsercao(usuario, documentoId, new DateTime(2026, 8, 1)),
            _bancoDoAddon);
        // The stored row is read back to get its Codigo, and only its signature date is then
        // changed.
        var assinaturaEsperada = _banco.ObterPor<AssinaturasAprovacaoCobranca>(
            x => x.Usuario == usuario && x.DocumentoId == documentoId, _bancoDoAddon);
        assinaturaEsperada.DataAssinatura = dataAtualizada;

        _repositorio.Atualizar(assinaturaEsperada);

        // Reading by Codigo and comparing all four fields confirms the date changed and the other
        // columns kept their values.
        var doBanco = _banco.ObterPor<AssinaturasAprovacaoCobranca>(
            x => x.Codigo == assinaturaEsperada.Codigo, _bancoDoAddon);
        ValidarAssinaturasAprovacaoCobranca(assinaturaEsperada, doBanco);
    }

    [Fact]
    public void Deve_remover_assinatura()
    {
        const string usuario = "ana";
        const string documentoId = "DOC2";
        LimparTabela();
        _banco.Inserir(
            Tabela,
            DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinaturaParaInsercao(usuario, documentoId, new DateTime(2026, 8, 2)),
            _bancoDoAddon);
        var assinaturaEsperada = _banco.ObterPor<AssinaturasAprovacaoCobranca>(
            x => x.Usuario == usuario && x.DocumentoId == documentoId, _bancoDoAddon);

        // This removal passes the whole entity; the next test removes by Codigo alone.
        _repositorio.RemoverPor(assinaturaEsperada);

        // The test expects the lookup to give null once no row matches this user and document.
        var assinatura = _banco.ObterPor<AssinaturasAprovacaoCobranca>(
            x => x.Usuario == usuario && x.DocumentoId == documentoId, _bancoDoAddon);
        Assert.Null(assinatura);
    }

    [Fact]
    public void Deve_remover_assinatura_por_codigo()
    {
        LimparTabela();
        _banco.Inserir(
            Tabela,
            DadosDeAssinaturasAprovacaoCobrancaParaTeste.ObterAssinaturaParaInsercao("ana", "DOC1", new DateTime(2026, 8, 1)),
            _bancoDoAddon);
        var assinaturaEsperada = _banco.ObterPor<AssinaturasAprovacaoCobranca>(
            x => x.Usuario == "ana" && x.DocumentoId == "DOC1", _bancoDoAddon);
        // Codigo is saved before removal so the follow-up lookup can search for the same key.
        var codigo = assinaturaEsperada.Codigo;

        _repositorio.RemoverPor(codigo);

        var assinatura = _banco.ObterPor<AssinaturasAprovacaoCobranca>(x => x.Codigo == codigo, _bancoDoAddon);
        Assert.Null(assinatura);
    }

    /// <summary>
    /// Compares key, user, document and date field by field, so a change to any stored column fails
    /// the check.
    /// </summary>
    private static void ValidarAssinaturasAprovacaoCobranca(AssinaturasAprovacaoCobranca esperado, AssinaturasAprovacaoCobranca doBanco)
    {
        Assert.Equal(esperado.Codigo, doBanco.Codigo);
        Assert.Equal(esperado.Usuario, doBanco.Usuario);
        Assert.Equal(esperado.DocumentoId, doBanco.DocumentoId);
        Assert.Equal(esperado.DataAssinatura, doBanco.DataAssinatura);
    }

    /// <summary>
    /// Each test calls this first, so rows left by an earlier or failed test cannot change counts
    /// or lookups.
    /// </summary>
    private void LimparTabela() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
