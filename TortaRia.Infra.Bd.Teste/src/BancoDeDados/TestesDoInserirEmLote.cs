/*
 * Tests for the batch overload of Inserir, run on a schema migrated in the constructor. They clear
 * a table, insert a list of column-to-value dictionaries in one call, and count the rows read back
 * through domain mappings. Other cases check that an empty list adds nothing and throws nothing,
 * and that too many parameters raise an InvalidOperationException naming the limit.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.BancoDeDados;

[Collection("TestesMigracoesERepositorios")]
public class TestesDoInserirEmLote
{
    private readonly IBancoDeDadosParaTeste _banco;
    private const string TabelaBoletoDoSap = "OBOE";
    private const string TabelaColaboradores = "OHEM";

    public TestesDoInserirEmLote(TesteFixture fixture)
    {
        // xUnit builds a new instance for each test, so the migrations run before every test and
        // the tables exist even after TestesDoBancoDeDados has rolled migrations down and back up.
        var fabricaDeMigracoes = fixture.Provider.GetRequiredService<IFabricaDeMigracoes>();
        fabricaDeMigracoes.RodarTodasMigracoes();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_inserir_todas_as_linhas_de_uma_vez()
    {
        _banco.LimparTabela("OTRC");

        // 50 rows of two columns make 100 parameters, well under the limit, so the whole list is
        // expected to go in with one call.
        var linhas = Enumerable.Range(1, 50).Select(i => new Dictionary<string, object?>
        {
            ["TrnsCode"] = $"T{i:D3}",
            ["TrnsCodDsc"] = $"Codigo de transacao teste {i}"
        }).ToList();

        _banco.Inserir("OTRC", linhas);

        // The count covers the whole table, so it depends on LimparTabela having emptied OTRC
        // first.
        var inseridos = _banco.ObterTodos<MeldeVel.Dominio.Sbo.CodigosTransacao.CodigoTransacao>();
        Assert.Equal(50, inseridos.Count);
    }

    public void Deve_ser_possivel_inserir_um_lote_com_multiplas_linhas_em_uma_unica_chamada()
    {
        // Arrange
        var linhas = new List<Dictionary<string, object?>>
        {
            new()
            {
                ["empID"] = 9001,
                ["firstName"] = "Lote",
                ["userId"] = 9001
            },
            new()
            {
                ["empID"] = 9002,
                ["firstName"] = "Lote2",
                ["userId"] = 9002
            }
        };

        // Ajuste na tabela para evitar erro de constraint por já existir registro na migration anterior
        _banco.LimparTabela(TabelaColaboradores);
        // Act
        _banco.Inserir(TabelaColaboradores, linhas);
        // Assert
        var resultado = _banco.ObterTodos<MeldeVel.Dominio.Sbo.Colaboradores.Colaborador>()
            .Where(x => x.UsuarioCodigo == 9001 || x.UsuarioCodigo == 9002).ToList();
        Assert.Equal(linhas.Count, resultado.Count);
    }

    [Fact]
    public void Nao_deve_executar_nenhum_insert_quando_o_lote_esta_vazio()
    {
        // Arrange
        var linhas = new List<Dictionary<string, object?>>();
        // Ajuste na tabela para evitar erro de constraint por já existir registro na migration anterior
        _banco.LimparTabela(TabelaColaboradores);
        // Act
        var exception = Record.Exception(() => _banco.Inserir(TabelaColaboradores, linhas));
        // Assert
        Assert.Null(exception);
        // Reads every collaborator, so this also checks that LimparTabela left the table empty and
        // the empty batch added nothing.
        Assert.Empty(_banco.ObterTodos<MeldeVel.Dominio.Sbo.Colaboradores.Colaborador>());
    }

    [Fact]
    public void Deve_lancar_excecao_clara_quando_lote_excede_limite_de_parametros_do_sql_server()
    {
        // 2000 rows times 2 columns needs 4000 parameters, past the 2100 the message is expected
        // to quote.
        var linhas = Enumerable.Range(1, 2000).Select(i => new Dictionary<string, object?>
        {
            ["TrnsCode"] = $"T{i:D4}",
            ["TrnsCodDsc"] = $"Codigo de transacao teste {i}"
        }).ToList();

        var erro = Assert.Throws<InvalidOperationException>(() => _banco.Inserir("OTRC", linhas));

        // Only fragments of the message are checked, so its wording can change as long as it keeps
        // these.
        Assert.Contains("limite de", erro.Message);
        Assert.Contains("2100", erro.Message);
    }

    [Fact]
    public void Nao_deve_fazer_nada_quando_a_lista_esta_vazia()
    {
        // The first half checks the empty-list case on OTRC; the second half checks the parameter
        // limit on OHEM.
        _banco.LimparTabela("OTRC");

        var vazia = new List<Dictionary<string, object?>>();
        _banco.Inserir("OTRC", vazia);

        var resultado = _banco.ObterTodos<MeldeVel.Dominio.Sbo.CodigosTransacao.CodigoTransacao>();
        Assert.Empty(resultado);

        // Quantidade de parâmetros acima do limite do SQL Server (~2100).
        const int quantidadeDeLinhas = 701;
        // 701 rows times 3 columns gives 2103 parameters; 700 rows would give exactly 2100, so 701
        // is the smallest count that goes past it.
        var linhas = Enumerable.Range(1, quantidadeDeLinhas).Select(i => new Dictionary<string, object?>
        {
            ["empID"] = i,
            ["firstName"] = $"Colaborador{i}",
            ["userId"] = i
        }).ToList();

        var erro = Assert.Throws<InvalidOperationException>(() => _banco.Inserir(TabelaColaboradores, linhas));

        Assert.Contains("limite de", erro.Message);
        Assert.Contains((2100).ToString(), erro.Message);
    }
}
