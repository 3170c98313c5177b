/*
 * Integration tests for two readers of the form items table OCFW:
 * ITodosOsSboItensDeFormulario.ObterTodos, which must leave out the non-launchable group, and the
 * pick-list reader ITodasListaDeSelecao, whose ObterPor takes a search field and value, a list of
 * conditions and a database name. The constructor resolves both readers from the fixture's service
 * provider after running the migrations. Each test first clears the table and, in most cases,
 * reseeds it with the three rows from DadosDeSboItensDeFormularioParaTeste. It then calls one
 * reader and checks the row count and, through ValidarSboItensDeFormulario, the code, description
 * and ItemDaLinhaDoAtivo flag of the rows it gets back.
 */
using Xunit;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ItensDeFormulario
{
  /// <summary>
  /// xUnit runs the tests of one named collection one after another, which these tests need because
  /// each one clears and rewrites the same table.
  /// </summary>
  [Collection("TestesMigracoesERepositorios")]
  public class TesteTodosOsSboItensDeFormulario
  {
    private const string TabelaDeItensDeFormulario = "OCFW";
    /// <summary>
    /// Three seeded rows minus the group at position 0, which ObterTodos must skip.
    /// </summary>
    private const int QuantidadeDeItensLancaveis = 2;
    private const int QuantidadeDeItensComOTrechoComumNaDescricao = 2;
    /// <summary>
    /// Rows the OR test expects back: the receipt item and the non-launchable group.
    /// </summary>
    private const int QuantidadeDeItensAtendidosPelasCondicoesComOr = 2;
    private const int QuantidadeTotalDeItensSemeados = 3;
    /// <summary>
    /// Index of the group in the list returned by ObterItensDeFormularioParaTeste; both seeding
    /// methods insert that row first.
    /// </summary>
    private const int PosicaoDoGrupoNaoLancavelNaSemeadura = 0;

    private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
    private readonly ITodasListaDeSelecao<SboItensDeFormulario> _listaDeSelecaoDeItensDeFormulario;
    private readonly IBancoDeDadosParaTeste _banco;
    /// <summary>
    /// Name of the add-on database, passed to ObterPor to show that the database argument does not
    /// change which table is read.
    /// </summary>
    private readonly string _bancoDeDadosSemAsTabelasDoSap;

    public TesteTodosOsSboItensDeFormulario(TesteFixture fixture)
    {
      // xUnit builds a new instance of this class for each test, so the migrations run before
      // every test and the table exists before it is cleared or seeded.
      fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

      _todosOsSboItensDeFormulario = fixture.Provider.GetRequiredService<ITodosOsSboItensDeFormulario>()
        ?? throw new Exception($"Serviço {nameof(ITodosOsSboItensDeFormulario)} não encontrados");

      _listaDeSelecaoDeItensDeFormulario = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<SboItensDeFormulario>>()
        ?? throw new Exception("Serviço ITodasListaDeSelecao<SboItensDeFormulario> não encontrados");

      _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

      // The add-on database name comes from the connection-string service; the tests use it only
      // as an argument to ObterPor.
      _bancoDeDadosSemAsTabelasDoSap = fixture.Provider.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon;
    }

    [Fact]
    public void Deve_obter_apenas_os_itens_de_formulario_marcados_como_item_da_linha_do_ativo()
    {
      SemearItensDeFormulario();

      var itemDeRecebimentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDeRecebimento();
      var itemDePagamentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDePagamento();

      var itensDeFormularioDoBanco = _todosOsSboItensDeFormulario.ObterTodos();

      // Three rows were seeded, so a count of 2 means only the group was left out.
      Assert.Equal(QuantidadeDeItensLancaveis, itensDeFormularioDoBanco.Count);

      // Rows are looked up by code rather than by position, so this test does not depend on the
      // order ObterTodos returns them in.
      ValidarSboItensDeFormulario(itemDeRecebimentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDeRecebimentoEsperado.Codigo));
      ValidarSboItensDeFormulario(itemDePagamentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDePagamentoEsperado.Codigo));
    }

    [Fact]
    public void Deve_obter_lista_vazia_de_itens_de_formulario_quando_a_tabela_do_sap_estiver_vazia()
    {
      // The table is cleared and left empty, so no seeding helper is called.
      _banco.LimparTabela(TabelaDeItensDeFormulario);

      var itensDeFormularioDoBanco = _todosOsSboItensDeFormulario.ObterTodos();

      Assert.Empty(itensDeFormularioDoBanco);
    }

    [Fact]
    public void Deve_obter_lista_vazia_quando_nenhum_item_de_formulario_estiver_marcado_como_item_da_linha_do_ativo()
    {
      // Only the row ObterTodos must skip is present, so an empty result proves the filter works
      // rather than reflecting an empty table.
      SemearApenasOGrupoNaoLancavel();

      var itensDeFormularioDoBanco = _todosOsSboItensDeFormulario.ObterTodos();

      Assert.Empty(itensDeFormularioDoBanco);
    }

    [Fact]
    public void Deve_obter_todos_os_itens_de_formulario_inclusive_os_nao_lancaveis_quando_a_pesquisa_nao_tiver_filtro()
    {
      SemearItensDeFormulario();

      var itemDeRecebimentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDeRecebimento();
      var itemDePagamentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDePagamento();
      var grupoNaoLancavelEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterGrupoNaoLancavel();

      // With no arguments ObterPor applies no filter, so unlike ObterTodos it also returns the
      // group, giving 3 rows.
      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor();

      Assert.Equal(QuantidadeTotalDeItensSemeados, itensDeFormularioDoBanco.Count);

      ValidarSboItensDeFormulario(itemDeRecebimentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDeRecebimentoEsperado.Codigo));
      ValidarSboItensDeFormulario(itemDePagamentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDePagamentoEsperado.Codigo));
      ValidarSboItensDeFormulario(grupoNaoLancavelEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == grupoNaoLancavelEsperado.Codigo));
    }

    [Fact]
    public void Deve_obter_os_itens_de_formulario_ordenados_pelo_codigo_mesmo_semeados_fora_de_ordem()
    {
      SemearItensDeFormulario();

      // Seeding inserts rows by list index 0, 1, 2, whatever their codes; the result must still
      // come back as 1001, 1002, 1003.
      var codigosEmOrdemCrescente = new List<int>
      {
        1001,
        1002,
        1003
      };

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor();

      // Comparing the whole list checks both the order and the count.
      Assert.Equal(codigosEmOrdemCrescente,
        itensDeFormularioDoBanco.Select(item => item.Codigo).ToList());
    }

    [Fact]
    public void Deve_obter_apenas_o_item_de_formulario_cuja_descricao_contenha_o_valor_pesquisado()
    {
      SemearItensDeFormulario();

      var itemDeRecebimentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDeRecebimento();

      // The search value "Recebimento" only has to be contained in the description, so a partial
      // text is enough; only the receipt item contains it.
      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(
        campoDePesquisa: nameof(SboItensDeFormulario.Descricao),
        valorParaPesquisa: "Recebimento");

      Assert.Single(itensDeFormularioDoBanco);
      ValidarSboItensDeFormulario(itemDeRecebimentoEsperado, itensDeFormularioDoBanco.First());
    }

    [Fact]
    public void Deve_obter_lista_vazia_quando_nenhuma_descricao_contiver_o_valor_pesquisado()
    {
      SemearItensDeFormulario();

      const string pesquisaInexistente = "Nenhuma Descricao Com Este Texto";

      // A text absent from every description yields an empty list, not an error.
      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(
        campoDePesquisa: nameof(SboItensDeFormulario.Descricao),
        valorParaPesquisa: pesquisaInexistente);

      Assert.Empty(itensDeFormularioDoBanco);
    }

    [Fact]
    public void Deve_obter_apenas_o_item_de_formulario_com_descricao_exatamente_igual_a_condicao()
    {
      SemearItensDeFormulario();

      var itemDePagamentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDePagamento();

      // An equality condition on the full description; the test expects exactly one row, the
      // payment item.
      var condicoes = new List<CondicaoListaDeSelecao>
      {
        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoIgualA("Pagamento a Fornecedores")
      };

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(condicaoLista: condicoes);

      Assert.Single(itensDeFormularioDoBanco);
      ValidarSboItensDeFormulario(itemDePagamentoEsperado, itensDeFormularioDoBanco.First());
    }

    [Fact]
    public void Deve_obter_todos_os_itens_de_formulario_cuja_descricao_contenha_o_trecho_da_condicao()
    {
      SemearItensDeFormulario();

      var itemDeRecebimentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDeRecebimento();
      var itemDePagamentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDePagamento();

      // "mento" appears in both "Recebimento" and "Pagamento", so a contains match
      // returns both items.
      const string trechoComum = "mento";

      var condicoes = new List<CondicaoListaDeSelecao>
      {
        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoQueContenha(trechoComum, CriterioConsultaEnum.And)
      };

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(condicaoLista: condicoes);

      Assert.Equal(QuantidadeDeItensComOTrechoComumNaDescricao, itensDeFormularioDoBanco.Count);

      ValidarSboItensDeFormulario(itemDeRecebimentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDeRecebimentoEsperado.Codigo));
      ValidarSboItensDeFormulario(itemDePagamentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDePagamentoEsperado.Codigo));
    }

    [Fact]
    public void Deve_obter_os_itens_de_formulario_que_atendem_a_qualquer_uma_das_condicoes_combinadas_com_or()
    {
      SemearItensDeFormulario();

      var itemDeRecebimentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDeRecebimento();

      // The first condition is marked And and the second Or; the test expects rows matching either
      // text, so a row needs to match only one of them.
      var condicoes = new List<CondicaoListaDeSelecao>
      {
        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoQueContenha("Recebimento", CriterioConsultaEnum.And),

        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoQueContenha("Movimenta", CriterioConsultaEnum.Or)
      };

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(condicaoLista: condicoes);

      // The receipt item matches "Recebimento" and the test expects the group to match
      // "Movimenta", giving 2.
      Assert.Equal(QuantidadeDeItensAtendidosPelasCondicoesComOr, itensDeFormularioDoBanco.Count);

      ValidarSboItensDeFormulario(itemDeRecebimentoEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == itemDeRecebimentoEsperado.Codigo));

      var grupoNaoLancavelEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterGrupoNaoLancavel();
      ValidarSboItensDeFormulario(grupoNaoLancavelEsperado, itensDeFormularioDoBanco.First(item => item.Codigo == grupoNaoLancavelEsperado.Codigo));
    }

    [Fact]
    public void Deve_obter_apenas_o_item_de_formulario_que_atende_a_todas_as_condicoes_combinadas_com_and()
    {
      SemearItensDeFormulario();

      var itemDePagamentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDePagamento();

      // "mento" alone matches both the receipt and payment items; adding "Fornecedores" with And
      // leaves only the payment item.
      var condicoes = new List<CondicaoListaDeSelecao>
      {
        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoQueContenha("mento", CriterioConsultaEnum.And),

        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoQueContenha("Fornecedores", CriterioConsultaEnum.And)
      };

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(condicaoLista: condicoes);

      Assert.Single(itensDeFormularioDoBanco);
      ValidarSboItensDeFormulario(itemDePagamentoEsperado, itensDeFormularioDoBanco.First());
    }

    [Fact]
    public void Deve_ignorar_a_condicao_que_tiver_filtros_preenchidos_e_devolver_todos_os_itens_de_formulario()
    {
      SemearItensDeFormulario();

      const string pesquisaInexistente = "Nenhuma Descricao Com Este Texto";

      // ObterCondicaoComFiltroPreenchido builds a condition whose filter fields are filled in;
      // ObterPor must skip it, so even a search text that matches nothing still returns all 3
      // rows.
      var condicoes = new List<CondicaoListaDeSelecao>
      {
        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoComFiltroPreenchido(pesquisaInexistente)
      };

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(condicaoLista: condicoes);

      Assert.Equal(QuantidadeTotalDeItensSemeados, itensDeFormularioDoBanco.Count);
    }

    [Fact]
    public void Deve_combinar_o_campo_de_pesquisa_com_a_condicao_ao_obter_os_itens_de_formulario()
    {
      SemearItensDeFormulario();

      var itemDePagamentoEsperado = DadosDeSboItensDeFormularioParaTeste
        .ObterItemDeFormularioDePagamento();

      var condicoes = new List<CondicaoListaDeSelecao>
      {
        DadosDeSboItensDeFormularioParaTeste
          .ObterCondicaoDeDescricaoIgualA("Pagamento a Fornecedores")
      };

      // The search field alone would match two rows through "mento"; the equality condition
      // narrows that to one, showing that both filters are applied together.
      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(
        campoDePesquisa: nameof(SboItensDeFormulario.Descricao),
        valorParaPesquisa: "mento",
        condicaoLista: condicoes);

      Assert.Single(itensDeFormularioDoBanco);
      ValidarSboItensDeFormulario(itemDePagamentoEsperado, itensDeFormularioDoBanco.First());
    }

    [Fact]
    public void Deve_ignorar_o_banco_de_dados_informado_e_consultar_sempre_o_banco_da_empresa_logada()
    {
      SemearItensDeFormulario();

      // Passing the add-on database name must not move the query away from the table seeded here;
      // all 3 rows still come back.
      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor(bancoDeDados: _bancoDeDadosSemAsTabelasDoSap);

      Assert.Equal(QuantidadeTotalDeItensSemeados, itensDeFormularioDoBanco.Count);
    }

    [Fact]
    public void Deve_obter_lista_vazia_na_pesquisa_quando_a_tabela_do_sap_estiver_vazia()
    {
      // Same empty-table case as above, but through the pick-list reader.
      _banco.LimparTabela(TabelaDeItensDeFormulario);

      var itensDeFormularioDoBanco = _listaDeSelecaoDeItensDeFormulario.ObterPor();

      Assert.Empty(itensDeFormularioDoBanco);
    }

    /// <summary>
    /// Clears the table before inserting, so every test starts from exactly the three rows in list
    /// order, with nothing left over from earlier tests.
    /// </summary>
    private void SemearItensDeFormulario()
    {
      var itensBase = DadosDeSboItensDeFormularioParaTeste.ObterItensDeFormularioParaTeste();

      _banco.LimparTabela(TabelaDeItensDeFormulario);
      _banco.Inserir(TabelaDeItensDeFormulario, itensBase[PosicaoDoGrupoNaoLancavelNaSemeadura]);
      _banco.Inserir(TabelaDeItensDeFormulario, itensBase[1]);
      _banco.Inserir(TabelaDeItensDeFormulario, itensBase[2]);
    }

    private void SemearApenasOGrupoNaoLancavel()
    {
      // Fetches the full list but inserts only the group at position 0.
      var itensBase = DadosDeSboItensDeFormularioParaTeste.ObterItensDeFormularioParaTeste();

      _banco.LimparTabela(TabelaDeItensDeFormulario);
      _banco.Inserir(TabelaDeItensDeFormulario, itensBase[PosicaoDoGrupoNaoLancavelNaSemeadura]);
    }

    /// <summary>
    /// Compares only the code, the description and the ItemDaLinhaDoAtivo flag; other fields of the
    /// two objects are not checked.
    /// </summary>
    private void ValidarSboItensDeFormulario(SboItensDeFormulario objetoEsperado, SboItensDeFormulario objetoDoBanco)
    {
      Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
      Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
      Assert.Equal(objetoEsperado.ItemDaLinhaDoAtivo, objetoDoBanco.ItemDaLinhaDoAtivo);
    }
  }
}
