/*
 * Integration tests for the ITodosOsExtratoConfiguracaoCategoria repository against the
 * IV_IB_ExtratoConfiguracaoCategoria table of a test database. Each test clears the table, then
 * seeds rows through one path and reads them through the other. Writes (Incluir, Atualizar,
 * Remover) go through the repository and are checked with direct reads from
 * IBancoDeDadosParaTeste. Reads (ObterPor, ObterTodosPor) are checked against rows put in with
 * IBancoDeDadosParaTeste.Inserir. Ids are generated by the database, so tests look an inserted row
 * up by code or configuration id and copy its Id into the expected object before the full field
 * comparison done by the two private helpers.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes;

/// <summary>
/// Puts the class in the "TestesMigracoesERepositorios" xUnit collection, which supplies the
/// TesteFixture constructor argument. xUnit runs tests in one collection one after another, and
/// this matters because every test here empties the same table.
/// </summary>
[Xunit.Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsExtratoConfiguracaoCategoria
{
    /// <summary>
    /// The repository under test, resolved from the fixture's service provider.
    /// </summary>
    private readonly ITodosOsExtratoConfiguracaoCategoria _todosOsExtratoConfiguracaoCategoria;

    /// <summary>
    /// Reads and writes the table directly, bypassing the repository, so each test can arrange or
    /// verify data independently of the method being tested.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;
    
    /// <summary>
    /// Every test clears this table first, so counts such as Assert.Single and Count == 2 see only
    /// rows that test inserted.
    /// </summary>
    private const string TabelaExtratoConfiguracaoCategoria = "IV_IB_ExtratoConfiguracaoCategoria";
    /// <summary>
    /// A second code, distinct from "TARIFA", so two rows in one test can be told apart by
    /// CategoriaCodigo.
    /// </summary>
    private const string CodigoDaCategoriaDeRendimento = "RENDIMENTO";
    /// <summary>
    /// The filter tests insert one row with this configuration id and one with the next constant,
    /// so exactly one row must match.
    /// </summary>
    private const int ConfiguracaoIdFiltrada = 21;
    private const int ConfiguracaoIdDeOutraConfiguracao = 22;
    /// <summary>
    /// -1 is used as an id no inserted row is expected to get, so lookups with it should find
    /// nothing.
    /// </summary>
    private const int IdDeCategoriaInexistente = -1;
    private const int ConfiguracaoIdInexistente = -1;

    public TesteTodosOsExtratoConfiguracaoCategoria(TesteFixture fixture)
    {
        // GetRequiredService throws if the interface is not registered in the fixture's provider.
        _todosOsExtratoConfiguracaoCategoria = fixture.Provider.GetRequiredService<ITodosOsExtratoConfiguracaoCategoria>()
                                               ?? throw new Exception($"Serviço {nameof(ITodosOsExtratoConfiguracaoCategoria)} não encontrado");
        
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_incluir_categoria_de_configuracao_de_extrato()
    {
        // Starting from an empty table makes the lookup by code below find only the row this test
        // adds.
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        // ObterExtratoConfiguracaoCategoria builds the domain object given to the repository. The
        // tests below use ObterExtratoConfiguracaoCategoriaParaTeste instead for rows passed to
        // _banco.Inserir.
        var categoriaEsperada = DadosDeExtratoConfiguracaoCategoriaParaTeste
                                .ObterExtratoConfiguracaoCategoria(1, "TARIFA", "Tarifas Bancarias");
        
        // Incluir returns the id the database generated for the new row.
        var idDaCategoriaIncluida = _todosOsExtratoConfiguracaoCategoria.Incluir(categoriaEsperada);

        // Reading by CategoriaCodigo rather than by the returned id means a wrong returned id
        // makes the next assertion fail instead of the lookup.
        var categoriaObtidaDoBanco = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.CategoriaCodigo == categoriaEsperada.CategoriaCodigo);
        
        Xunit.Assert.Equal(idDaCategoriaIncluida, categoriaObtidaDoBanco.Id);
        
        // The Id is left out because categoriaEsperada never had its Id set.
        ValidarCamposDaExtratoConfiguracaoCategoriaExcetoId(categoriaEsperada, categoriaObtidaDoBanco);
    }
    
    [Xunit.Fact]
    public void Deve_ser_possivel_incluir_lista_de_categorias_de_configuracao_de_extrato()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        var categoriaTarifa = DadosDeExtratoConfiguracaoCategoriaParaTeste
                              .ObterExtratoConfiguracaoCategoria(1, "TARIFA", "Tarifas Bancarias");
        
        var categoriaRendimento = DadosDeExtratoConfiguracaoCategoriaParaTeste
                                  .ObterExtratoConfiguracaoCategoria(1, CodigoDaCategoriaDeRendimento, "Tarifas Bancarias");

        // The list overload of Incluir returns nothing used here, so the generated ids are checked
        // from the rows read back.
        _todosOsExtratoConfiguracaoCategoria.Incluir(new List<ExtratoConfiguracaoCategoria> { categoriaTarifa, categoriaRendimento });

        var todasAsCategorias = _banco.ObterTodos<ExtratoConfiguracaoCategoria>();
        
        // First by code pairs each stored row with its source object, whatever order ObterTodos
        // returns.
        var tarifaObtidaDoBanco = todasAsCategorias.First(x => x.CategoriaCodigo == "TARIFA");
        
        var rendimentoObtidoDoBanco = todasAsCategorias.First(x => x.CategoriaCodigo == CodigoDaCategoriaDeRendimento);

        // Exactly two rows with positive, distinct ids show that both items were stored as
        // separate rows.
        Xunit.Assert.Equal(2, todasAsCategorias.Count);
        Xunit.Assert.True(tarifaObtidaDoBanco.Id > 0);
        Xunit.Assert.True(rendimentoObtidoDoBanco.Id > 0);
        Xunit.Assert.NotEqual(tarifaObtidaDoBanco.Id, rendimentoObtidoDoBanco.Id);
        
        ValidarCamposDaExtratoConfiguracaoCategoriaExcetoId(categoriaTarifa, tarifaObtidaDoBanco);
        
        ValidarCamposDaExtratoConfiguracaoCategoriaExcetoId(categoriaRendimento, rendimentoObtidoDoBanco);
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_obter_categoria_de_configuracao_de_extrato_por_id()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        // Rows are inserted directly so ObterPor is tested without depending on Incluir. The
        // second row checks that the lookup picks the right one.
        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(1, "TARIFA", "Tarifas Bancarias"));
        
        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(1, CodigoDaCategoriaDeRendimento, "Tarifas Bancarias"));

        // Read back only to learn the id the database generated for the TARIFA row.
        var categoriaQueFoiInserida = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.CategoriaCodigo == "TARIFA");

        var categoriaEsperada = DadosDeExtratoConfiguracaoCategoriaParaTeste
                                .ObterExtratoConfiguracaoCategoria(1, "TARIFA", "Tarifas Bancarias");

        // Copying the generated id lets ValidarExtratoConfiguracaoCategoria also compare Id.
        categoriaEsperada.Id = categoriaQueFoiInserida.Id;

        var categoriaObtidaDoBanco = _todosOsExtratoConfiguracaoCategoria.ObterPor(categoriaQueFoiInserida.Id);

        ValidarExtratoConfiguracaoCategoria(categoriaEsperada, categoriaObtidaDoBanco);
    }
    
    [Xunit.Fact]
    public void Deve_retornar_nulo_ao_obter_categoria_de_configuracao_de_extrato_por_id_inexistente()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        // A row exists, so a null result shows the id did not match, not that the table was empty.
        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(1, "TARIFA", "Tarifas Bancarias"));

        var categoriaObtidaDoBanco = _todosOsExtratoConfiguracaoCategoria.ObterPor(IdDeCategoriaInexistente);

        Xunit.Assert.Null(categoriaObtidaDoBanco);
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_obter_categorias_de_configuracao_de_extrato_por_ids_de_configuracao()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(ConfiguracaoIdFiltrada, "TARIFA", "Tarifas Bancarias"));
        
        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(ConfiguracaoIdDeOutraConfiguracao, CodigoDaCategoriaDeRendimento, "Tarifas Bancarias"));

        // Found by ConfiguracaoId 21; only the TARIFA row has it.
        var categoriaQueFoiInserida = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.ConfiguracaoId == ConfiguracaoIdFiltrada);

        var categoriaEsperada = DadosDeExtratoConfiguracaoCategoriaParaTeste
                                .ObterExtratoConfiguracaoCategoria(ConfiguracaoIdFiltrada, "TARIFA", "Tarifas Bancarias");

        categoriaEsperada.Id = categoriaQueFoiInserida.Id;

        // The configuration 22 row must be left out, so Assert.Single fails if the filter is
        // ignored.
        var categoriaObtidaDoBanco = _todosOsExtratoConfiguracaoCategoria.ObterTodosPor([ConfiguracaoIdFiltrada]);

        Xunit.Assert.Single(categoriaObtidaDoBanco);
        
        ValidarExtratoConfiguracaoCategoria(categoriaEsperada, categoriaObtidaDoBanco.First());
    }

    [Xunit.Fact]
    public void Deve_retornar_lista_vazia_ao_obter_categorias_de_configuracao_de_extrato_por_id_de_configuracao_inexistente()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(ConfiguracaoIdFiltrada, "TARIFA", "Tarifas Bancarias"));

        // With only a configuration 21 row stored, filtering on -1 must return an empty result
        // rather than null.
        var categoriaObtidaDoBanco = _todosOsExtratoConfiguracaoCategoria.ObterTodosPor([ConfiguracaoIdInexistente]);

        Xunit.Assert.Empty(categoriaObtidaDoBanco);
    }

    [Xunit.Fact]
    public void Deve_retornar_lista_vazia_ao_obter_categorias_de_configuracao_de_extrato_sem_ids_de_configuracao()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(ConfiguracaoIdFiltrada, "TARIFA", "Tarifas Bancarias"));

        // An empty id list must return no rows, not every row in the table.
        var categoriaObtidaDoBanco = _todosOsExtratoConfiguracaoCategoria.ObterTodosPor([]);

        Xunit.Assert.Empty(categoriaObtidaDoBanco);
    }

    [Xunit.Fact]
    public void Deve_ser_possivel_atualizar_categorias_de_configuracao_de_extrato()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(1, "TARIFA", "Tarifas Bancarias"));

        // The loaded entity carries the database Id, which Atualizar needs to find the row to
        // change.
        var categoria = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.CategoriaCodigo == "TARIFA");
        
        categoria.CategoriaDescricao = "Tarifas Bancarias Mensais";

        // The expected object keeps every other field of the seed and only has the new
        // description.
        var categoriaEsperada = DadosDeExtratoConfiguracaoCategoriaParaTeste
                                .ObterExtratoConfiguracaoCategoria(1, "TARIFA", "Tarifas Bancarias Mensais");

        categoriaEsperada.Id = categoria.Id;
        
        // Atualizar takes a collection, here with one item.
        _todosOsExtratoConfiguracaoCategoria.Atualizar([categoria]);

        // Reading back by the same Id shows the existing row was changed and no new row was added.
        var categoriaObtidaDoBanco = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.Id == categoria.Id);
        
        ValidarExtratoConfiguracaoCategoria(categoriaEsperada, categoriaObtidaDoBanco);
    }
   
    [Xunit.Fact]
    public void Deve_ser_possivel_remover_categorias_de_configuracao_de_extrato()
    {
        _banco.LimparTabela(TabelaExtratoConfiguracaoCategoria);

        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(1, "TARIFA", "Tarifas Bancarias"));

        _banco.Inserir(TabelaExtratoConfiguracaoCategoria, DadosDeExtratoConfiguracaoCategoriaParaTeste
                                                           .ObterExtratoConfiguracaoCategoriaParaTeste(1, CodigoDaCategoriaDeRendimento, "Tarifas Bancarias"));

        // Both rows are read back so the removal is given a loaded entity with its database Id,
        // and the survivor's Id is known.
        var tarifaQueFoiInserida = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.CategoriaCodigo == "TARIFA");

        var rendimentoQueFoiInserido = _banco.ObterPor<ExtratoConfiguracaoCategoria>(x => x.CategoriaCodigo == CodigoDaCategoriaDeRendimento);

        var categoriaEsperada = DadosDeExtratoConfiguracaoCategoriaParaTeste
                                .ObterExtratoConfiguracaoCategoria(1, CodigoDaCategoriaDeRendimento, "Tarifas Bancarias");

        categoriaEsperada.Id = rendimentoQueFoiInserido.Id;
        
        // Only TARIFA is passed, so the test also checks that Remover leaves other rows alone.
        _todosOsExtratoConfiguracaoCategoria.Remover([tarifaQueFoiInserida]);

        var categoriaObtidaDoBanco = _banco.ObterTodos<ExtratoConfiguracaoCategoria>();
        
        Xunit.Assert.Single(categoriaObtidaDoBanco);

        // The row that remains must be RENDIMENTO, unchanged and with its original Id.
        ValidarExtratoConfiguracaoCategoria(categoriaEsperada, categoriaObtidaDoBanco.First());
    }

    /// <summary>
    /// Full comparison: the Id first, then every other field through the helper below.
    /// </summary>
    private static void ValidarExtratoConfiguracaoCategoria(ExtratoConfiguracaoCategoria objetoEsperado, ExtratoConfiguracaoCategoria objetoDoBanco)
    {
        Xunit.Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
        
        ValidarCamposDaExtratoConfiguracaoCategoriaExcetoId(objetoEsperado, objetoDoBanco);
    }

    /// <summary>
    /// Compares each mapped property one by one. Several fields are checked both in raw form and as
    /// their Enum property, so the stored value and its mapping are both covered. A property not
    /// listed here is not checked by any test in this class.
    /// </summary>
    private static void ValidarCamposDaExtratoConfiguracaoCategoriaExcetoId(ExtratoConfiguracaoCategoria objetoEsperado, ExtratoConfiguracaoCategoria objetoDoBanco)
    {
        Xunit.Assert.Equal(objetoEsperado.ConfiguracaoId, objetoDoBanco.ConfiguracaoId);
        Xunit.Assert.Equal(objetoEsperado.CategoriaCodigo, objetoDoBanco.CategoriaCodigo);
        Xunit.Assert.Equal(objetoEsperado.CategoriaDescricao, objetoDoBanco.CategoriaDescricao);
        Xunit.Assert.Equal(objetoEsperado.TipoOperacao, objetoDoBanco.TipoOperacao);
        Xunit.Assert.Equal(objetoEsperado.TipoOperacaoEnum, objetoDoBanco.TipoOperacaoEnum);
        Xunit.Assert.Equal(objetoEsperado.OrigemContaContabil, objetoDoBanco.OrigemContaContabil);
        Xunit.Assert.Equal(objetoEsperado.OrigemDaContaContabilEnum, objetoDoBanco.OrigemDaContaContabilEnum);
        Xunit.Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
        Xunit.Assert.Equal(objetoEsperado.ContaContabilDescricao, objetoDoBanco.ContaContabilDescricao);
        Xunit.Assert.Equal(objetoEsperado.TipoLancamento, objetoDoBanco.TipoLancamento);
        Xunit.Assert.Equal(objetoEsperado.TipoLancamentoEnum, objetoDoBanco.TipoLancamentoEnum);
        Xunit.Assert.Equal(objetoEsperado.CriterioDeConcilicao, objetoDoBanco.CriterioDeConcilicao);
        Xunit.Assert.Equal(objetoEsperado.CriterioConciliacaoEnum, objetoDoBanco.CriterioConciliacaoEnum);
        Xunit.Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
        Xunit.Assert.Equal(objetoEsperado.Dimensao1, objetoDoBanco.Dimensao1);
        Xunit.Assert.Equal(objetoEsperado.Dimensao2, objetoDoBanco.Dimensao2);
        Xunit.Assert.Equal(objetoEsperado.Dimensao3, objetoDoBanco.Dimensao3);
        Xunit.Assert.Equal(objetoEsperado.Dimensao4, objetoDoBanco.Dimensao4);
        Xunit.Assert.Equal(objetoEsperado.Dimensao5, objetoDoBanco.Dimensao5);
        Xunit.Assert.Equal(objetoEsperado.TransacaoIdentificada, objetoDoBanco.TransacaoIdentificada);
        Xunit.Assert.Equal(objetoEsperado.TransacaoIdentificadaEnum, objetoDoBanco.TransacaoIdentificadaEnum);
        Xunit.Assert.Equal(objetoEsperado.ContaTransitoria, objetoDoBanco.ContaTransitoria);
        Xunit.Assert.Equal(objetoEsperado.ContaTransitoriaDescricao, objetoDoBanco.ContaTransitoriaDescricao);
        Xunit.Assert.Equal(objetoEsperado.ItemDeFormularioPadrao, objetoDoBanco.ItemDeFormularioPadrao);
        Xunit.Assert.Equal(objetoEsperado.CodigoTransacao, objetoDoBanco.CodigoTransacao);
        Xunit.Assert.Equal(objetoEsperado.TipoGerarCreditoRegistroNaoIdentificado, objetoDoBanco.TipoGerarCreditoRegistroNaoIdentificado);
        Xunit.Assert.Equal(objetoEsperado.TipoGerarCreditoRegistroNaoIdentificadoEnum, objetoDoBanco.TipoGerarCreditoRegistroNaoIdentificadoEnum);
    }
}
