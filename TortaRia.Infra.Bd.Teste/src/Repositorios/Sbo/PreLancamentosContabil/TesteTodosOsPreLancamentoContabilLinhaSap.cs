/*
 * Integration tests for the repository that reads pre-posting accounting lines stored in tables
 * OBTF and BTF1. Each test clears and reseeds both tables from a shared test data source. It then
 * queries the repository by lot and line id, by lot alone, or by account, two reference values and
 * a status. Finally it checks counts, lot numbers or every field of a single line. The repository
 * and a test database helper come from the fixture's service provider, and migrations run before
 * either is used.
 */
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PreLancamentosContabil;

/// <summary>
/// Tests in this xUnit collection don't run in parallel with each other, which matters because
/// every test wipes and refills the same two tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsPreLancamentoContabilLinhaSap
{
    /// <summary>
    /// Header table name, passed to the database helper both for clearing and for inserting seed
    /// rows.
    /// </summary>
    private const string TabelaPreLancamento = "OBTF";
    /// <summary>
    /// Line table name; its rows are seeded separately from the header rows.
    /// </summary>
    private const string TabelaLinhaDoPreLancamento = "BTF1";
    
    /// <summary>
    /// In the seed data, lot 101 holds lines with ids 0 and 1, as the lot lookup test asserts.
    /// </summary>
    private const int QuantidadeDeLinhasDoLoteAberto = 2;
    
    /// <summary>
    /// Open lines of account 11201 under the two references; the account test expects them only in
    /// lots 101 and 102.
    /// </summary>
    private const int QuantidadeDeLinhasAbertasDaContaContabil = 2;
    
    private readonly ITodosOsPreLancamentoContabilLinhaSap _todosOsPreLancamentoContabilLinhaSap;
    private readonly IBancoDeDadosParaTeste _banco;

    /// <summary>
    /// xUnit builds a new instance for every test, so migrations run before each test and the
    /// tables exist before seeding.
    /// </summary>
    public TesteTodosOsPreLancamentoContabilLinhaSap(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
    
        // Resolves the concrete repository type registered in the provider rather than the
        // interface stored in the field.
        _todosOsPreLancamentoContabilLinhaSap = fixture.Provider.GetRequiredService<TodosOsPreLancamentoContabilLinhaSap>() ?? throw new System.Exception("Serviço ITodosOsPreLancamentoContabilLinhaSap não encontrado");
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Fact]
    public void Deve_obter_a_linha_pelo_lote_e_pelo_identificador_da_linha()
    {
        // Seeding first gives the test a known table state, whatever earlier tests wrote.
        SemearPreLancamentos();

        // The expected line comes from the same data class that feeds the seed, so both sides stay
        // in step when that data changes.
        var linhaDoBanco = DadosDePreLancamentoContabilParaTeste.ObterLinhaEsperadaDoBanco();
        
        var linhaEsperada = _todosOsPreLancamentoContabilLinhaSap.ObterPor(101, 0);
        
        ValidarPreLancamentoContabilLinha(linhaDoBanco, linhaEsperada);
    }
    
    [Fact]
    public void Nao_deve_obter_a_linha_quando_o_lote_nao_existir()
    {
        SemearPreLancamentos();
        
        // Lot 999 is absent from the seed, and the single-line lookup must return null for it
        // rather than throw.
        var linhaInexistente = _todosOsPreLancamentoContabilLinhaSap.ObterPor(999, 0);

        Assert.Null(linhaInexistente);
    }

    [Fact]
    public void Deve_obter_todas_as_linhas_do_lote()
    {
        SemearPreLancamentos();
        
        var linhas = _todosOsPreLancamentoContabilLinhaSap.ObterPor(101);

        Assert.Equal(QuantidadeDeLinhasDoLoteAberto, linhas.Count);
        Assert.Contains(linhas, l => l.LinhaId == 0);
        Assert.Contains(linhas, l => l.LinhaId == 1);
    }

    [Fact]
    public void Nao_deve_obter_linhas_de_um_lote_inexistente()
    {
        SemearPreLancamentos();
        
        // For an unknown lot, the lot overload must return an empty collection, not null.
        var linhasDeLoteInexistente = _todosOsPreLancamentoContabilLinhaSap.ObterPor(999);

        Assert.Empty(linhasDeLoteInexistente);
    }

    [Fact]
    public void Deve_obter_apenas_as_linhas_abertas_da_conta_contabil()
    {
        SemearPreLancamentos();
        
        // Takes the account, two reference values and the status code "O"; the assertions require
        // lots 101 and 102 and exclude seeded lots 103 and 105.
        var linhasDaConta = _todosOsPreLancamentoContabilLinhaSap.ObterPor("11201", "REF1-TORTARIA", "REF3-TORTARIA", "O");

        Assert.Equal(QuantidadeDeLinhasAbertasDaContaContabil, linhasDaConta.Count);

        Assert.Contains(linhasDaConta, l => l.NumeroLote == 101);
        Assert.Contains(linhasDaConta, l => l.NumeroLote == 102);
        
        Assert.DoesNotContain(linhasDaConta, l => l.NumeroLote == 103);
        Assert.DoesNotContain(linhasDaConta, l => l.NumeroLote == 105);
    }
    
    [Fact]
    public void Nao_deve_obter_linhas_de_uma_conta_contabil_inexistente()
    {
        SemearPreLancamentos();

        // An unknown account with otherwise matching filters must also yield an empty collection.
        var linhasDaContaInexistente = _todosOsPreLancamentoContabilLinhaSap.ObterPor("00000", "REF1-TORTARIA", "REF3-TORTARIA", "O");
    
        Assert.Empty(linhasDaContaInexistente);
    }


    // Métodos auxiliares
    private void ValidarPreLancamentoContabilLinha(PreLancamentoContabilLinha objetoEsperado, PreLancamentoContabilLinha objetoDoBanco)
    {
        // Checked first so a missing row fails here instead of with a NullReferenceException on
        // the property reads below.
        Assert.NotNull(objetoDoBanco);

        // Comparison is field by field, so a property added to the entity is only verified once a
        // line for it is added here.
        Assert.Equal(objetoEsperado.NumeroLote, objetoDoBanco.NumeroLote);
        Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
        Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
        Assert.Equal(objetoEsperado.LinhaId, objetoDoBanco.LinhaId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
        Assert.Equal(objetoEsperado.ValorDebito, objetoDoBanco.ValorDebito);
        Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
        Assert.Equal(objetoEsperado.SaldoDebito, objetoDoBanco.SaldoDebito);
        Assert.Equal(objetoEsperado.SaldoCredito, objetoDoBanco.SaldoCredito);
        Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
        Assert.Equal(objetoEsperado.DataVencimento, objetoDoBanco.DataVencimento);
        Assert.Equal(objetoEsperado.DataReferencia, objetoDoBanco.DataReferencia);
        Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
        Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
        Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Assert.Equal(objetoEsperado.FilialId, objetoDoBanco.FilialId);
        Assert.Equal(objetoEsperado.CentroDeCusto, objetoDoBanco.CentroDeCusto);
        Assert.Equal(objetoEsperado.CentroDeCusto2, objetoDoBanco.CentroDeCusto2);
        Assert.Equal(objetoEsperado.CentroDeCusto3, objetoDoBanco.CentroDeCusto3);
        Assert.Equal(objetoEsperado.CentroDeCusto4, objetoDoBanco.CentroDeCusto4);
        Assert.Equal(objetoEsperado.CentroDeCusto5, objetoDoBanco.CentroDeCusto5);
        Assert.Equal(objetoEsperado.ExtratoCodigo, objetoDoBanco.ExtratoCodigo);
        Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
        Assert.Equal(objetoEsperado.Natureza, objetoDoBanco.Natureza);
        Assert.Equal(objetoEsperado.ContaContrapartida, objetoDoBanco.ContaContrapartida);
        Assert.Equal(objetoEsperado.LinhaOrigem, objetoDoBanco.LinhaOrigem);
        Assert.Equal(objetoEsperado.Fechado, objetoDoBanco.Fechado);
        Assert.Equal(objetoEsperado.TipoLinha, objetoDoBanco.TipoLinha);
        Assert.Equal(objetoEsperado.Referencia1, objetoDoBanco.Referencia1);
        Assert.Equal(objetoEsperado.Referencia2, objetoDoBanco.Referencia2);
        Assert.Equal(objetoEsperado.Referencia3, objetoDoBanco.Referencia3);
    }

    private void SemearPreLancamentos()
    {
        // Lines are cleared before headers and headers inserted before lines, so a line row is
        // never present while its header table is empty.
        _banco.LimparTabela(TabelaLinhaDoPreLancamento);
        _banco.LimparTabela(TabelaPreLancamento);

        _banco.Inserir(TabelaPreLancamento, DadosDePreLancamentoContabilParaTeste.ObterPreLancamentosParaTeste());
        _banco.Inserir(TabelaLinhaDoPreLancamento, DadosDePreLancamentoContabilParaTeste.ObterLinhasParaTeste());
    }
}
