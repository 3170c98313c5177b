/*
 * Integration tests that run the remittance-file repository against the real IV_IB_RemittanceFile
 * table in the add-on database. Each test first empties the table through PrepararTabela, then
 * seeds rows or calls the repository. It checks the outcome through a separate test database
 * helper, so no test depends on rows left by another. The repository, the helper and the database
 * name all come from the shared fixture's service provider.
 */
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca;

using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Tests in the same xUnit collection never run in parallel, which matters because they share real
/// tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteDoRepositorioRemessaCobrancaArquivo
{
    private const string Tabela = "IV_IB_RemittanceFile";
    /// <summary>
    /// The lookup test expects ObterArquivosParaTeste to seed exactly one row for remessa 71, and
    /// that row must carry file 81 and modality 1.
    /// </summary>
    private const int RemessaId = 71;
    private const int ArquivoId = 81;
    private const int ModalidadeId = 1;

    private readonly ITodasAsRemessaCobrancaArquivo _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TesteDoRepositorioRemessaCobrancaArquivo(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodasAsRemessaCobrancaArquivo>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_arquivo_pela_remessa()
    {
        PrepararTabela();

        _banco.Inserir(Tabela, DadosDeRemessaCobrancaArquivoParaTeste.ObterArquivosParaTeste(), _bancoDoAddon);

        var arquivos = _repositorio.ObterPor(RemessaId);
        var arquivo = Assert.Single(arquivos);

        Assert.True(arquivo.Codigo > 0);
        Assert.Equal(RemessaId, arquivo.RemessaId);
        Assert.Equal(ArquivoId, arquivo.ArquivoId);
        Assert.Equal(ModalidadeId, arquivo.ModalidadeId);
    }

    [Fact]
    public void Deve_incluir_arquivo()
    {
        PrepararTabela();
        var arquivo = DadosDeRemessaCobrancaArquivoParaTeste.ObterRemessaCobrancaArquivo(0, RemessaId, ArquivoId, ModalidadeId);

        _repositorio.Incluir(arquivo);

        var arquivoDoBanco = _banco.ObterPor<RemessaCobrancaArquivo>(
            x => x.RemessaId == RemessaId,
            _bancoDoAddon);

        Assert.NotNull(arquivoDoBanco);
        Assert.Equal(ArquivoId, arquivoDoBanco.ArquivoId);
        Assert.Equal(ModalidadeId, arquivoDoBanco.ModalidadeId);
    }

    [Fact]
    public void Deve_remover_arquivo()
    {
        PrepararTabela();

        _banco.Inserir(Tabela, DadosDeRemessaCobrancaArquivoParaTeste.ObterArquivoParaTeste(RemessaId, ArquivoId, ModalidadeId), _bancoDoAddon);

        // The entity handed to Remover is read back from the table rather than built in memory, so
        // it carries the stored row's values.
        var arquivoDoBanco = _banco.ObterPor<RemessaCobrancaArquivo>(x => x.RemessaId == RemessaId, _bancoDoAddon);

        _repositorio.Remover(arquivoDoBanco);

        Assert.Null(_banco.ObterPor<RemessaCobrancaArquivo>(x => x.RemessaId == RemessaId, _bancoDoAddon));
    }

    [Fact]
    public void Deve_remover_arquivos_pelo_codigo_da_remessa()
    {
        PrepararTabela();

        _banco.Inserir(Tabela, DadosDeRemessaCobrancaArquivoParaTeste.ObterArquivosParaTeste(), _bancoDoAddon);

        _repositorio.Remover(RemessaId);

        // A null result here means no row with remessa 71 is left, so the overload taking a
        // remittance code must remove every seeded row of that remittance.
        Assert.Null(_banco.ObterPor<RemessaCobrancaArquivo>(x => x.RemessaId == RemessaId, _bancoDoAddon));
    }

    private void PrepararTabela() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
