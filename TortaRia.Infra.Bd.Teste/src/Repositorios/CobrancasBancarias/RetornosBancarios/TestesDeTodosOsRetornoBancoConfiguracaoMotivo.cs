/*
 * Integration tests that run the bank return configuration reason repository against a real table
 * and check each result by reading the table directly. Each test first empties the table, and most
 * then seed it with a fixed set of rows, so counts never depend on rows left by another test.
 * Reads are checked through the repository's own results, while inserts, updates and deletes are
 * checked by querying the table through the test database helper.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// Sharing this xUnit collection keeps these tests from running in parallel with others that use
/// the same database, which matters because each test wipes the table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoBancoConfiguracaoMotivo
{
    private const string Tabela = "IV_IB_ReturnOfBankConfigurationReason";
    /// <summary>
    /// The seeded rows give configuration 1 two reasons and configuration 2 one, which is what the
    /// counts 2 and 3 asserted below depend on.
    /// </summary>
    private const int ConfiguracaoComDoisMotivos = 1;
    private const int ConfiguracaoComUmMotivo = 2;
    private const int ConfiguracaoParaNovoMotivo = 9;
    private const string MotivoCodigoDaConfiguracaoComUmMotivo = "03";
    private readonly ITodosOsRetornoBancoConfiguracaoMotivo _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoBancoConfiguracaoMotivo(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoBancoConfiguracaoMotivo>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        // Every direct read, insert and wipe below passes this database name, so they all act on
        // the add-on database.
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    #region ***** OBTER *****

    [Fact]
    public void Deve_obter_motivos_pela_configuracao()
    {
        //arrange
        Preparar();

        //act
        var solicitacoes = _repositorio.ObterPor(ConfiguracaoComDoisMotivos);

        //assert
        Assert.Equal(2, solicitacoes.Count);
    }

    /// <summary>
    /// Passing both configuration ids must return the union of their reasons: 2 plus 1 gives the
    /// expected 3.
    /// </summary>
    [Fact]
    public void Deve_obter_motivos_pelas_configuracoes()
    {
        //arrange
        Preparar();

        //act
        var motivos = _repositorio.ObterPor([ConfiguracaoComDoisMotivos, ConfiguracaoComUmMotivo]);

        //assert
        Assert.Equal(3, motivos.Count);
    }

    #endregion

    #region ***** MÉTODOS NÃO MARCADOS COMO LEGADO ******

    #region ***** INCLUIR *****

    [Fact]
    public void Deve_incluir_motivos()
    {
        //arrange
        Limpar();
        // The table was just emptied, so the lookup by configuration 9 can only find the row
        // inserted here.
        var motivoEsperado = DadosDeRetornoBancoConfiguracaoMotivoParaTeste.ObterRetornoBancoConfiguracaoMotivo(ConfiguracaoParaNovoMotivo, 1, "10", "Novo motivo", 1, 1, 2);

        //act
        _repositorio.Incluir([motivoEsperado]);
        var motivoDoBanco = _banco.ObterPor<RetornoBancoConfiguracaoMotivo>(x => x.ConfiguracaoId == ConfiguracaoParaNovoMotivo, _bancoDoAddon);

        //assert
        ValidarMotivo(motivoEsperado, motivoDoBanco);
    }

    #endregion

    #region ***** ATUALIZAR *****

    [Fact]
    public void Deve_atualizar_motivos()
    {
        //arrange
        Preparar();
        var motivoDoBanco = _banco.ObterPor<RetornoBancoConfiguracaoMotivo>(x => x.MotivoCodigo == MotivoCodigoDaConfiguracaoComUmMotivo, _bancoDoAddon);
        // The same changed object serves as the expected value, so the update passes only if the
        // new description is written back.
        motivoDoBanco.MotivoDescricao = "Motivo atualizado";

        //act
        _repositorio.Atualizar([motivoDoBanco]);

        var motivoAtualizado = _banco.ObterPor<RetornoBancoConfiguracaoMotivo>(x => x.MotivoCodigo == MotivoCodigoDaConfiguracaoComUmMotivo, _bancoDoAddon);

        //assert
        ValidarMotivo(motivoDoBanco, motivoAtualizado);
    }

    #endregion

    #region ***** REMOVER *****

    [Fact]
    public void Deve_remover_motivos()
    {
        //arrange
        Preparar();
        var motivoDoBanco = _banco.ObterPor<RetornoBancoConfiguracaoMotivo>(x => x.MotivoCodigo == MotivoCodigoDaConfiguracaoComUmMotivo, _bancoDoAddon);

        //act
        _repositorio.Remover([motivoDoBanco]);

        // The repository deletion is confirmed by the lookup finding nothing and returning null.
        motivoDoBanco = _banco.ObterPor<RetornoBancoConfiguracaoMotivo>(x => x.MotivoCodigo == MotivoCodigoDaConfiguracaoComUmMotivo, _bancoDoAddon);

        //assert
        Assert.Null(motivoDoBanco);
    }

    /// <summary>
    /// This overload deletes by configuration id, and configuration 2 must keep its single reason
    /// to show that only configuration 1 was removed.
    /// </summary>
    [Fact]
    public void Deve_remover_motivos_pelas_configuracoes()
    {
        //arrange
        Preparar();

        //act
        _repositorio.Remover([1]);

        var motivosDoBanco = _banco.ObterTodos<RetornoBancoConfiguracaoMotivo>(_bancoDoAddon).Where(x => x.ConfiguracaoId == 1);
        //assert
        Assert.Empty(motivosDoBanco);

        motivosDoBanco = _banco.ObterTodos<RetornoBancoConfiguracaoMotivo>(_bancoDoAddon).Where(x => x.ConfiguracaoId == 2);
        //assert
        Assert.Single(motivosDoBanco);
    }

    #endregion

    #endregion

    #region ***** MÉTODOS AUXILIARES *****

    /// <summary>
    /// Compares only the listed columns one by one, so a column left out here is never checked.
    /// </summary>
    private void ValidarMotivo(RetornoBancoConfiguracaoMotivo objetoEsperado, RetornoBancoConfiguracaoMotivo objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.ConfiguracaoId, objetoDoBanco.ConfiguracaoId);
        Assert.Equal(objetoEsperado.Prioridade, objetoDoBanco.Prioridade);
        Assert.Equal(objetoEsperado.MotivoCodigo, objetoDoBanco.MotivoCodigo);
        Assert.Equal(objetoEsperado.MotivoDescricao, objetoDoBanco.MotivoDescricao);
        Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        Assert.Equal(objetoEsperado.ModalidadeId, objetoDoBanco.ModalidadeId);
        Assert.Equal(objetoEsperado.ModalidadeEnum, objetoDoBanco.ModalidadeEnum);
        Assert.Equal(objetoEsperado.BoletoStatus, objetoDoBanco.BoletoStatus);
        Assert.Equal(objetoEsperado.BoletoStatusEnum, objetoDoBanco.BoletoStatusEnum);
    }

    /// <summary>
    /// Clearing before inserting keeps the seed from piling up on earlier rows, which would break
    /// the fixed counts the tests assert.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoBancoConfiguracaoMotivoParaTeste.ObterMotivosDeConfiguracaoParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);

    #endregion
}
