using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;

using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Impostos
{
    /// <summary>
    /// xUnit does not run tests in the same collection in parallel. That matters here because every
    /// test truncates and refills the same table.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsSboImpostoVenda
    {
        /// <summary>
        /// Table name passed to both LimparTabela and Inserir; the repository is expected to read
        /// from this same table.
        /// </summary>
        private const string TabelaDeImpostoDeVenda = "OSTC";
        /// <summary>
        /// Chosen to differ from the only codes the tests insert, IC1 and IS1, so a lookup with it
        /// has no matching row.
        /// </summary>
        private const string CodigoInexistenteNaTabela = "ZZ9";
        /// <summary>
        /// These strings name entity properties, not table columns, and are passed to ObterPor as
        /// the field to search or compare.
        /// </summary>
        private const string PropriedadeDeNome = "Nome";
        private const string PropriedadeDeCodigo = "Codigo";
        /// <summary>
        /// With no conditions, an empty search value is expected to return every row rather than
        /// none.
        /// </summary>
        private const string ValorDePesquisaVazio = "";
        /// <summary>
        /// Equals the two rows, IC1 and IS1, inserted by the tests that compare against this count.
        /// </summary>
        private const int QuantidadeDeImpostosCadastrados = 2;

        private readonly TodosOsSboImpostoVenda _todosOsSboImpostoVenda;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Taken from the connection settings so the database-name overload searches the same
        /// database the rows were inserted into.
        /// </summary>
        private readonly string _bancoDeDadosDaEmpresa;

        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor, including the migration
        /// run, executes before every test.
        /// </summary>
        public TesteTodosOsSboImpostoVenda(TesteFixture fixture)
        {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _todosOsSboImpostoVenda = fixture.Provider.GetRequiredService<TodosOsSboImpostoVenda>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        }

        // Deve_ser_possivel_obter_todos_os_impostos_de_venda: valida que ObterTodos devolve todos os impostos
        [Fact]
        public void Deve_ser_possivel_obter_todos_os_impostos_de_venda()
        {
            // Clearing first removes rows left by other tests in the collection, which would
            // otherwise change the expected count of two.
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IS1", "ISS Servicos Prestados", 5));

            // Expected entities reuse the inserted code, name and rate, so any difference points
            // at the repository's column mapping.
            var impostoVendaIcms = DadosDeImpostoVendaParaTeste.ObterImpostoVenda("IC1", "ICMS Interno Goias", 17);
            var impostoVendaIss = DadosDeImpostoVendaParaTeste.ObterImpostoVenda("IS1", "ISS Servicos Prestados", 5);

            // The order of the returned list is not asserted; each row is located by Codigo
            // instead.
            var lista = _todosOsSboImpostoVenda.ObterTodos();

            Assert.Equal(QuantidadeDeImpostosCadastrados, lista.Count);
            // First throws when no element matches, so a missing code fails the test even before
            // the property checks.
            ValidarImpostoVenda(impostoVendaIcms, lista.First(x => x.Codigo == "IC1"));
            ValidarImpostoVenda(impostoVendaIss, lista.First(x => x.Codigo == "IS1"));
        }

        // Deve_devolver_lista_vazia_ao_obter_todos_sem_imposto_de_venda_cadastrado: valida o caso de tabela vazia
        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_todos_sem_imposto_de_venda_cadastrado()
        {
            // The table is only cleared; Assert.Empty requires an empty collection, so a null
            // result would also fail.
            _banco.LimparTabela(TabelaDeImpostoDeVenda);

            var lista = _todosOsSboImpostoVenda.ObterTodos();

            Assert.Empty(lista);
        }

        // Deve_ser_possivel_obter_imposto_de_venda_pelo_codigo: valida que ObterPor(codigo) localiza o imposto cadastrado
        [Fact]
        public void Deve_ser_possivel_obter_imposto_de_venda_pelo_codigo()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IS1", "ISS Servicos Prestados", 5));

            var impostoVenda = DadosDeImpostoVendaParaTeste.ObterImpostoVenda("IS1", "ISS Servicos Prestados", 5);

            // IC1 is also present, so the test checks that the code picks the right row and not
            // simply the only one.
            var retorno = _todosOsSboImpostoVenda.ObterPor("IS1");

            ValidarImpostoVenda(impostoVenda, retorno);
        }

        // Deve_devolver_nulo_ao_obter_imposto_de_venda_com_codigo_inexistente: valida o caso de codigo sem registro
        [Fact]
        public void Deve_devolver_nulo_ao_obter_imposto_de_venda_com_codigo_inexistente()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));

            // A code with no row must come back as null rather than raise an exception.
            var retorno = _todosOsSboImpostoVenda.ObterPor(CodigoInexistenteNaTabela);

            Assert.Null(retorno);
        }

        // Deve_filtrar_imposto_de_venda_pelo_trecho_do_campo_pesquisado: valida que o filtro devolve apenas os impostos compativeis
        [Fact]
        public void Deve_filtrar_imposto_de_venda_pelo_trecho_do_campo_pesquisado()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IS1", "ISS Servicos Prestados", 5));

            var impostoVendaEsperado = DadosDeImpostoVendaParaTeste.ObterImpostoVenda("IC1", "ICMS Interno Goias", 17);

            // Only "ICMS Interno Goias" contains "ICMS", so a substring match on Nome leaves
            // exactly the IC1 row.
            var retorno = _todosOsSboImpostoVenda.ObterPor(PropriedadeDeNome, "ICMS");

            Assert.Single(retorno);
            ValidarImpostoVenda(impostoVendaEsperado, retorno.First());
        }

        // Deve_devolver_todos_os_impostos_de_venda_quando_nao_ha_filtro_nem_condicao: valida o caso de pesquisa vazia sem condicoes
        [Fact]
        public void Deve_devolver_todos_os_impostos_de_venda_quando_nao_ha_filtro_nem_condicao()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IS1", "ISS Servicos Prestados", 5));

            // An empty search value with no condition list applies no restriction, so both
            // inserted rows are expected.
            var retorno = _todosOsSboImpostoVenda.ObterPor(PropriedadeDeNome, ValorDePesquisaVazio);

            Assert.Equal(QuantidadeDeImpostosCadastrados, retorno.Count);
        }

        // Deve_filtrar_imposto_de_venda_pela_condicao_de_igualdade: valida que condicoes de igualdade funcionam como filtro exato
        [Fact]
        public void Deve_filtrar_imposto_de_venda_pela_condicao_de_igualdade()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IS1", "ISS Servicos Prestados", 5));

            var impostoVendaEsperado = DadosDeImpostoVendaParaTeste.ObterImpostoVenda("IC1", "ICMS Interno Goias", 17);
            // One equality condition on Codigo; combined with the empty search value, it alone
            // narrows the result to IC1.
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Propriedade = PropriedadeDeCodigo,
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = "IC1"
                }
            };

            // The third argument carries the condition list, while the empty search value keeps
            // the Nome search from filtering anything.
            var retorno = _todosOsSboImpostoVenda.ObterPor(PropriedadeDeNome, ValorDePesquisaVazio, condicoes);

            Assert.Single(retorno);
            ValidarImpostoVenda(impostoVendaEsperado, retorno.First());
        }

        // Deve_ignorar_a_condicao_que_possui_filtros_preenchidos: valida que uma condicao com filtros preenchidos nao restringe o resultado
        [Fact]
        public void Deve_ignorar_a_condicao_que_possui_filtros_preenchidos()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IS1", "ISS Servicos Prestados", 5));

            // Same equality condition as the previous test, but with Filtros filled in. Both rows
            // are expected back, so a condition carrying filters is not applied as an equality
            // restriction.
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Propriedade = PropriedadeDeCodigo,
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = "IC1",
                    Filtros = ["IC1"]
                }
            };

            var retorno = _todosOsSboImpostoVenda.ObterPor(PropriedadeDeNome, ValorDePesquisaVazio, condicoes);

            Assert.Equal(QuantidadeDeImpostosCadastrados, retorno.Count);
        }

        // Deve_pesquisar_imposto_de_venda_no_banco_de_dados_informado_no_parametro: valida a sobrecarga que aceita outro banco de dados
        [Fact]
        public void Deve_pesquisar_imposto_de_venda_no_banco_de_dados_informado_no_parametro()
        {
            _banco.LimparTabela(TabelaDeImpostoDeVenda);
            _banco.Inserir(TabelaDeImpostoDeVenda, DadosDeImpostoVendaParaTeste.ObterColunasDoImpostoVenda("IC1", "ICMS Interno Goias", 17));

            var impostoVendaEsperado = DadosDeImpostoVendaParaTeste.ObterImpostoVenda("IC1", "ICMS Interno Goias", 17);

            // Conditions are null and the fourth argument is the company database. That is where
            // the row was inserted, so exactly one match on "ICMS" is expected.
            var retorno = _todosOsSboImpostoVenda.ObterPor(PropriedadeDeNome, "ICMS", null, _bancoDeDadosDaEmpresa);

            Assert.Single(retorno);
            ValidarImpostoVenda(impostoVendaEsperado, retorno.First());
        }

        /// <summary>
        /// Asserting non-null first makes a missing result fail with a clear assertion rather than
        /// a NullReferenceException on the property reads. Code, name and rate (17 or 5 in these
        /// tests) are compared one by one, so a failure shows which mapped property differs.
        /// </summary>
        private void ValidarImpostoVenda(SboImpostoVenda objetoEsperado, SboImpostoVenda objetoDoBanco)
        {
            // Post-assert: garante que a entidade retornada carrega as 3 propriedades mapeadas da OSTC
            Assert.NotNull(objetoDoBanco);
            Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
            Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
            Assert.Equal(objetoEsperado.Taxa, objetoDoBanco.Taxa);
        }
    }
}
