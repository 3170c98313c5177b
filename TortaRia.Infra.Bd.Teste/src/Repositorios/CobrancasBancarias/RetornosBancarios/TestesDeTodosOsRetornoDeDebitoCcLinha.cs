/*
 * Integration tests for the debit-return line repository, run against a test database. Each test
 * resets the line table, either leaving it empty or seeding it from the shared line fixtures, then
 * calls one repository operation. It checks the stored rows through the test database helper,
 * which reads them without going through the repository. The asserts expect the seeded data to
 * hold two lines under return 1 and one line under return 2.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

/// <summary>
/// xUnit runs test classes in the same collection one after another. These tests need that because
/// each one wipes and reseeds a shared table.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsRetornoDeDebitoCcLinha
{
    private const string Tabela = "IV_IB_RetornoDeDebitoCcLinha";
    private const int RetornoComDuasLinhas = 1;
    private const int RetornoComUmaLinha = 2;
    /// <summary>
    /// Return id used only by the insert test. That test empties the table first, so a lookup by
    /// this id can find only the line it inserted.
    /// </summary>
    private const int RetornoParaNovaLinha = 9;
    /// <summary>
    /// Control number of the single line expected under return 2; the update and remove tests
    /// locate their row by it.
    /// </summary>
    private const string NumeroDeControleDaLinhaDoRetornoComUmaLinha = "CTRL-D3";
    private readonly ITodosOsRetornoDeDebitoCcLinha _repositorio;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Database name resolved from the addon settings and passed to every helper call, so setup,
    /// reads and cleanup all target that one database.
    /// </summary>
    private readonly string _bancoDoAddon;

    public TestesDeTodosOsRetornoDeDebitoCcLinha(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsRetornoDeDebitoCcLinha>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
    }

    [Fact]
    public void Deve_obter_linhas_pelos_retornos()
    {
        Preparar();

        var resultado = _repositorio.ObterTodosPor([RetornoComDuasLinhas]);

        Assert.Equal(2, resultado.Count);
    }

    [Fact]
    public void Deve_incluir_linhas()
    {
        Limpar();
        var linhaEsperada = DadosDeRetornoDeDebitoCcLinhaParaTeste.ObterRetornoDeDebitoCcLinha(
            retornoId: RetornoParaNovaLinha,
            situacao: 1,
            identificado: true,
            ocorrencia: "Nova ocorrência",
            clienteNaEmpresa: "C0009",
            valorDebito: 90,
            numeroDeControle: "CTRL-D9",
            clienteNaEmpresaNovo: "C0009-N");

        _repositorio.Incluir([linhaEsperada]);

        var linhaDoBanco =
            _banco.ObterPor<RetornoDeDebitoCcLinha>(x => x.RetornoId == RetornoParaNovaLinha, _bancoDoAddon);
        ValidarLinha(linhaEsperada, linhaDoBanco);
    }

    [Fact]
    public void Deve_atualizar_linhas()
    {
        Preparar();
        // Reads the seeded row through the helper rather than the repository, changes one column,
        // then saves it. Comparing every field afterwards shows that the change persisted and the
        // other columns kept their values.
        var linhaAlterada = _banco.ObterPor<RetornoDeDebitoCcLinha>(
            x => x.NumeroDeControle == NumeroDeControleDaLinhaDoRetornoComUmaLinha, _bancoDoAddon);
        linhaAlterada.ErroDeProcessamento = "Erro atualizado";

        _repositorio.Atualizar([linhaAlterada]);

        var linhaDoBanco = _banco.ObterPor<RetornoDeDebitoCcLinha>(
            x => x.NumeroDeControle == NumeroDeControleDaLinhaDoRetornoComUmaLinha, _bancoDoAddon);
        ValidarLinha(linhaAlterada, linhaDoBanco);
    }

    [Fact]
    public void Deve_remover_linhas()
    {
        Preparar();
        var linha = _banco.ObterPor<RetornoDeDebitoCcLinha>(
            x => x.NumeroDeControle == NumeroDeControleDaLinhaDoRetornoComUmaLinha, _bancoDoAddon);

        _repositorio.Remover([linha]);

        var removida = _banco.ObterPor<RetornoDeDebitoCcLinha>(
            x => x.NumeroDeControle == NumeroDeControleDaLinhaDoRetornoComUmaLinha, _bancoDoAddon);
        Assert.Null(removida);
    }

    [Fact]
    public void Deve_remover_todas_as_linhas_pelos_retornos()
    {
        Preparar();

        // Removes by return id 1. The second assert checks that return 2's single line survives,
        // showing the delete is limited to the ids given.
        _repositorio.RemoverTodosPor([RetornoComDuasLinhas]);

        var restantes = _banco.ObterTodos<RetornoDeDebitoCcLinha>(_bancoDoAddon)
            .Where(x => x.RetornoId == RetornoComDuasLinhas);
        Assert.Empty(restantes);

        var comUmaLinha = _banco.ObterTodos<RetornoDeDebitoCcLinha>(_bancoDoAddon)
            .Where(x => x.RetornoId == RetornoComUmaLinha);
        Assert.Single(comUmaLinha);
    }

    /// <summary>
    /// Checks each mapped field of the stored row against the expected object. If the lookup found
    /// no row, the first assert dereferences null and the test fails there.
    /// </summary>
    private void ValidarLinha(RetornoDeDebitoCcLinha objetoEsperado, RetornoDeDebitoCcLinha objetoDoBanco)
    {
        Assert.Equal(objetoEsperado.RetornoId, objetoDoBanco.RetornoId);
        Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
        Assert.Equal(objetoEsperado.Identificado, objetoDoBanco.Identificado);
        Assert.Equal(objetoEsperado.TipoOcorrencia, objetoDoBanco.TipoOcorrencia);
        Assert.Equal(objetoEsperado.Ocorrencia, objetoDoBanco.Ocorrencia);
        Assert.Equal(objetoEsperado.ClienteNaEmpresa, objetoDoBanco.ClienteNaEmpresa);
        Assert.Equal(objetoEsperado.ClienteNaEmpresaNovo, objetoDoBanco.ClienteNaEmpresaNovo);
        Assert.Equal(objetoEsperado.AgenciaDebito, objetoDoBanco.AgenciaDebito);
        Assert.Equal(objetoEsperado.ClienteNoBanco, objetoDoBanco.ClienteNoBanco);
        Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Assert.Equal(objetoEsperado.ValorDebito, objetoDoBanco.ValorDebito);
        Assert.Equal(objetoEsperado.DataMovimento, objetoDoBanco.DataMovimento);
        Assert.Equal(objetoEsperado.CodigoMoeda, objetoDoBanco.CodigoMoeda);
        Assert.Equal(objetoEsperado.NumeroDeControle, objetoDoBanco.NumeroDeControle);
        Assert.Equal(objetoEsperado.CodigoDeRetorno, objetoDoBanco.CodigoDeRetorno);
        Assert.Equal(objetoEsperado.CodigoMovimento, objetoDoBanco.CodigoMovimento);
        Assert.Equal(objetoEsperado.CodigoMovimento, objetoDoBanco.CodigoMovimento);
        Assert.Equal(objetoEsperado.NomeDoCliente, objetoDoBanco.NomeDoCliente);
        Assert.Equal(objetoEsperado.TipoCnpjCpf, objetoDoBanco.TipoCnpjCpf);
        Assert.Equal(objetoEsperado.CnpjCpf, objetoDoBanco.CnpjCpf);
        Assert.Equal(objetoEsperado.CidadeDoCliente, objetoDoBanco.CidadeDoCliente);
        Assert.Equal(objetoEsperado.UfDoCliente, objetoDoBanco.UfDoCliente);
        Assert.Equal(objetoEsperado.Processado, objetoDoBanco.Processado);
        Assert.Equal(objetoEsperado.ErroDeProcessamento, objetoDoBanco.ErroDeProcessamento);
    }

    /// <summary>
    /// Clearing first keeps rows from earlier tests out of the counts. Without it, a second seeding
    /// would leave four lines under return 1 and the two-line assertion would fail.
    /// </summary>
    private void Preparar()
    {
        Limpar();
        _banco.Inserir(Tabela, DadosDeRetornoDeDebitoCcLinhaParaTeste.ObterLinhasDeDebitoParaTeste(), _bancoDoAddon);
    }

    private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
}
