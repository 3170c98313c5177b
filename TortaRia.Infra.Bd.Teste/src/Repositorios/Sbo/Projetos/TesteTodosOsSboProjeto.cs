/*
 * Integration tests for two ways of reading projects from a real database. One is a repository
 * that fetches a single row of the OPRJ table by code, or all of its rows, for a given database
 * name. The other is a selection-list query that filters by a search field and value, a list of
 * conditions and an optional database. Each seeded test empties OPRJ, reinserts the rows from
 * DadosDeSboProjetoParaTeste and compares the result with projects built by that same helper, so
 * the seeded rows and the expected objects must change together. Results are paired by PrjCode and
 * checked on code, name and Active. Reads aimed at the database in _bancoDeDadosSemAsTabelasDoSap
 * must throw an exception whose message names OPRJ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Projetos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Projetos
{
    /// <summary>
    /// xUnit does not run test classes in the same collection in parallel with each other. That
    /// matters here because every test empties and refills the same shared table.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsSboProjeto
    {
        /// <summary>
        /// This one constant is both the table the tests clear and seed and the text expected
        /// inside exception messages, so renaming the table affects both uses.
        /// </summary>
        private const string TabelaDeProjeto = "OPRJ";

        private readonly ITodosOsSboProjeto _todosOsSboProjeto;
        private readonly ITodasListaDeSelecao<SboProjeto> _listaDeSelecaoDeProjetos;
        private readonly IBancoDeDadosParaTeste _banco;

        private readonly string _bancoDeDadosDaEmpresa;
        private readonly string _bancoDeDadosSemAsTabelasDoSap;

        /// <summary>
        /// xUnit creates a new instance of this class for each test, so this constructor, including
        /// the migration run, executes before every test.
        /// </summary>
        public TesteTodosOsSboProjeto(TesteFixture fixture)
        {
            // Migrations run first so that the table cleared and filled by SemearProjetos exists
            // before any test touches it.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

            _todosOsSboProjeto = fixture.Provider.GetRequiredService<ITodosOsSboProjeto>();
            _listaDeSelecaoDeProjetos = fixture.Provider.GetRequiredService<ITodasListaDeSelecao<SboProjeto>>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

            var dbConnectionString = fixture.Provider.GetRequiredService<IDbConnectionString>();
            // This is the company database. Tests that pass null instead must get exactly the same
            // rows as tests that pass this name.
            _bancoDeDadosDaEmpresa = dbConnectionString.CompanyDb;
            // This is the add-on database. Every read aimed at it is expected to throw rather than
            // return an empty result.
            _bancoDeDadosSemAsTabelasDoSap = dbConnectionString.BancoDeDadosDoAddon;
        }

        [Fact]
        public void Deve_obter_o_projeto_ativo_pelo_codigo_no_banco_de_dados_informado()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao();

            //Act
            var projetoDoBanco = _todosOsSboProjeto.ObterPor(_bancoDeDadosDaEmpresa, "PRJ-IMPL");

            //Assert
            ValidarSboProjeto(projetoEsperado, projetoDoBanco);
        }

        /// <summary>
        /// The row is stored as inactive. The Active value it must read back as comes from
        /// ObterProjetoDeManutencao, so the repository's translation of the stored situation has to
        /// produce that value.
        /// </summary>
        [Fact]
        public void Deve_obter_o_projeto_inativo_pelo_codigo_com_a_situacao_traduzida_para_nao()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeManutencao();

            //Act
            var projetoDoBanco = _todosOsSboProjeto.ObterPor(_bancoDeDadosDaEmpresa, "PRJ-MANUT");

            //Assert
            ValidarSboProjeto(projetoEsperado, projetoDoBanco);
        }

        /// <summary>
        /// The row has no situation stored. Whatever Active value ObterProjetoSemSituacao supplies
        /// is what the repository must map an empty situation to.
        /// </summary>
        [Fact]
        public void Deve_obter_o_projeto_sem_situacao_gravada_pelo_codigo_com_a_situacao_traduzida_para_nao()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoSemSituacao();

            //Act
            var projetoDoBanco = _todosOsSboProjeto.ObterPor(_bancoDeDadosDaEmpresa, "OBRA-01");

            //Assert
            ValidarSboProjeto(projetoEsperado, projetoDoBanco);
        }

        /// <summary>
        /// A null database argument has to resolve to a database holding the seeded rows. Otherwise
        /// PRJ-IMPL would not be found.
        /// </summary>
        [Fact]
        public void Deve_obter_o_projeto_pelo_codigo_no_banco_de_dados_da_empresa_logada_quando_o_banco_nao_for_informado()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao();

            //Act
            var projetoDoBanco = _todosOsSboProjeto.ObterPor(null, "PRJ-IMPL");

            //Assert
            ValidarSboProjeto(projetoEsperado, projetoDoBanco);
        }

        /// <summary>
        /// An unknown code must give null, not an exception and not an empty object.
        /// </summary>
        [Fact]
        public void Deve_retornar_nulo_ao_obter_o_projeto_por_um_codigo_inexistente()
        {
            //Arrange
            SemearProjetos();

            //Act
            var projetoDoBanco = _todosOsSboProjeto.ObterPor(_bancoDeDadosDaEmpresa, "ZZZ99");

            //Assert
            Assert.Null(projetoDoBanco);
        }

        /// <summary>
        /// Nothing is seeded here, because the call must fail on the missing table before any row
        /// matters. ThrowsAny accepts any exception type, so only the message is pinned down.
        /// </summary>
        [Fact]
        public void Deve_estourar_ao_obter_o_projeto_pelo_codigo_em_um_banco_de_dados_sem_as_tabelas_do_sap()
        {
            //Act
            var exception = Assert.ThrowsAny<Exception>(() => _todosOsSboProjeto.ObterPor(_bancoDeDadosSemAsTabelasDoSap, "PRJ-IMPL"));

            //Assert
            Assert.Contains(TabelaDeProjeto, exception.Message);
        }

        [Fact]
        public void Deve_obter_todos_os_projetos_do_banco_de_dados_informado()
        {
            //Arrange
            SemearProjetos();
            var projetosEsperados = DadosDeSboProjetoParaTeste.ObterTodosOsProjetosEsperados();

            //Act
            var projetosDoBanco = _todosOsSboProjeto.ObterTodosPor(_bancoDeDadosDaEmpresa);

            //Assert
            ValidarProjetos(projetosEsperados, projetosDoBanco);
        }

        [Fact]
        public void Deve_obter_todos_os_projetos_do_banco_de_dados_da_empresa_logada_quando_o_banco_nao_for_informado()
        {
            //Arrange
            SemearProjetos();
            var projetosEsperados = DadosDeSboProjetoParaTeste.ObterTodosOsProjetosEsperados();

            //Act
            var projetosDoBanco = _todosOsSboProjeto.ObterTodosPor(null);

            //Assert
            ValidarProjetos(projetosEsperados, projetosDoBanco);
        }

        /// <summary>
        /// The table is cleared but nothing is inserted. The result must be an empty list, and a
        /// null result would also fail Assert.Empty.
        /// </summary>
        [Fact]
        public void Deve_retornar_vazio_ao_obter_todos_os_projetos_com_a_tabela_de_projetos_vazia()
        {
            //Arrange
            _banco.LimparTabela(TabelaDeProjeto, null);

            //Act
            var projetosDoBanco = _todosOsSboProjeto.ObterTodosPor(_bancoDeDadosDaEmpresa);

            //Assert
            Assert.Empty(projetosDoBanco);
        }

        [Fact]
        public void Deve_estourar_ao_obter_todos_os_projetos_em_um_banco_de_dados_sem_as_tabelas_do_sap()
        {
            //Act
            var exception = Assert.ThrowsAny<Exception>(() => _todosOsSboProjeto.ObterTodosPor(_bancoDeDadosSemAsTabelasDoSap));

            //Assert
            Assert.Contains(TabelaDeProjeto, exception.Message);
        }

        /// <summary>
        /// The first argument is a column name and the second a value. Of the seeded names, only
        /// the implantation project's name matches "Implantacao".
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_projetos_pelo_campo_e_valor_de_pesquisa()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao();

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor("PrjName", "Implantacao", null, null);

            //Assert
            Assert.Single(projetosDoBanco);
            ValidarSboProjeto(projetoEsperado, projetosDoBanco.First());
        }

        /// <summary>
        /// When all four arguments are null, no filter applies and every seeded row comes back.
        /// </summary>
        [Fact]
        public void Deve_obter_todos_os_projetos_ao_pesquisar_sem_campo_valor_e_condicoes()
        {
            //Arrange
            SemearProjetos();
            var projetosEsperados = DadosDeSboProjetoParaTeste.ObterTodosOsProjetosEsperados();

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, null, null);

            //Assert
            ValidarProjetos(projetosEsperados, projetosDoBanco);
        }

        /// <summary>
        /// A single equality condition on the code must narrow the result to the OBRA-01 row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_projetos_por_uma_condicao_de_igualdade()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoSemSituacao();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorCodigo("OBRA-01", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            Assert.Single(projetosDoBanco);
            ValidarSboProjeto(projetoEsperado, projetosDoBanco.First());
        }

        /// <summary>
        /// "Sistema" appears in the names of the implantation and maintenance projects but not in
        /// the name of OBRA-01, so exactly those two rows are expected.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_projetos_por_uma_condicao_que_contenha_o_valor_pesquisado()
        {
            //Arrange
            SemearProjetos();
            var projetosEsperados = new List<SboProjeto>
            {
                DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao(),
                DadosDeSboProjetoParaTeste.ObterProjetoDeManutencao(),
            };
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorNome("Sistema", CondicaoOperacaoEnum.Contem, CriterioConsultaEnum.And),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            ValidarProjetos(projetosEsperados, projetosDoBanco);
        }

        /// <summary>
        /// With Or, each condition adds rows. OBRA-01 matches by code and PRJ-IMPL matches by name,
        /// giving two rows.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_projetos_por_duas_condicoes_combinadas_com_o_criterio_or()
        {
            //Arrange
            SemearProjetos();
            var projetosEsperados = new List<SboProjeto>
            {
                DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao(),
                DadosDeSboProjetoParaTeste.ObterProjetoSemSituacao(),
            };
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorCodigo("OBRA-01", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.Or),
                DadosDeSboProjetoParaTeste.ObterCondicaoPorNome("Implantacao", CondicaoOperacaoEnum.Contem, CriterioConsultaEnum.Or),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            ValidarProjetos(projetosEsperados, projetosDoBanco);
        }

        /// <summary>
        /// With And, both conditions must hold. "PRJ" is contained in PRJ-IMPL and PRJ-MANUT, and
        /// situation "Sim" then drops the inactive maintenance project, leaving one row.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_projetos_por_duas_condicoes_combinadas_com_o_criterio_and()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorCodigo("PRJ", CondicaoOperacaoEnum.Contem, CriterioConsultaEnum.And),
                DadosDeSboProjetoParaTeste.ObterCondicaoPorSituacao("Sim", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            Assert.Single(projetosDoBanco);
            ValidarSboProjeto(projetoEsperado, projetosDoBanco.First());
        }

        /// <summary>
        /// The situation condition is compared against the translated text "Sim" and not against
        /// the raw stored value.
        /// </summary>
        [Fact]
        public void Deve_obter_somente_os_projetos_ativos_ao_pesquisar_pela_situacao_traduzida()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorSituacao("Sim", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            Assert.Single(projetosDoBanco);
            ValidarSboProjeto(projetoEsperado, projetosDoBanco.First());
        }

        /// <summary>
        /// The counterpart of the previous test: searching for the stored value "Y" must match
        /// nothing, because conditions see only the translated situation.
        /// </summary>
        [Fact]
        public void Deve_retornar_vazio_ao_pesquisar_a_situacao_pelo_valor_gravado_no_sap()
        {
            //Arrange
            SemearProjetos();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorSituacao("Y", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            Assert.Empty(projetosDoBanco);
        }

        /// <summary>
        /// A condition that carries filters is skipped entirely, so the result has to equal the
        /// unfiltered list of every seeded project.
        /// </summary>
        [Fact]
        public void Deve_ignorar_a_condicao_que_possui_filtros_preenchidos()
        {
            //Arrange
            SemearProjetos();
            var projetosEsperados = DadosDeSboProjetoParaTeste.ObterTodosOsProjetosEsperados();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoIgnoradaPorPossuirFiltros(),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor(null, null, condicoes, null);

            //Assert
            ValidarProjetos(projetosEsperados, projetosDoBanco);
        }

        /// <summary>
        /// The search field and the condition apply together. "Sistema" matches two names, and
        /// "Sim" keeps only the active one.
        /// </summary>
        [Fact]
        public void Deve_combinar_o_campo_de_pesquisa_com_a_condicao_ao_obter_projetos()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeImplantacao();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                DadosDeSboProjetoParaTeste.ObterCondicaoPorSituacao("Sim", CondicaoOperacaoEnum.Igual, CriterioConsultaEnum.And),
            };

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor("PrjName", "Sistema", condicoes, null);

            //Assert
            Assert.Single(projetosDoBanco);
            ValidarSboProjeto(projetoEsperado, projetosDoBanco.First());
        }

        /// <summary>
        /// A search value that matches no code gives an empty list, not null.
        /// </summary>
        [Fact]
        public void Deve_retornar_vazio_ao_obter_projetos_por_um_valor_de_pesquisa_inexistente()
        {
            //Arrange
            SemearProjetos();

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor("PrjCode", "ZZZ99", null, null);

            //Assert
            Assert.Empty(projetosDoBanco);
        }

        /// <summary>
        /// The fourth argument picks the database explicitly, the same database the repository
        /// tests pass by name.
        /// </summary>
        [Fact]
        public void Deve_obter_projetos_pela_lista_de_selecao_no_banco_de_dados_informado()
        {
            //Arrange
            SemearProjetos();
            var projetoEsperado = DadosDeSboProjetoParaTeste.ObterProjetoDeManutencao();

            //Act
            var projetosDoBanco = _listaDeSelecaoDeProjetos.ObterPor("PrjCode", "PRJ-MANUT", null, _bancoDeDadosDaEmpresa);

            //Assert
            Assert.Single(projetosDoBanco);
            ValidarSboProjeto(projetoEsperado, projetosDoBanco.First());
        }

        /// <summary>
        /// The selection-list path has to fail like the repository path does, with OPRJ named in
        /// the message.
        /// </summary>
        [Fact]
        public void Deve_estourar_ao_obter_projetos_pela_lista_de_selecao_em_um_banco_de_dados_sem_as_tabelas_do_sap()
        {
            //Act
            var exception = Assert.ThrowsAny<Exception>(() => _listaDeSelecaoDeProjetos.ObterPor("PrjCode", "PRJ-IMPL", null, _bancoDeDadosSemAsTabelasDoSap));

            //Assert
            Assert.Contains(TabelaDeProjeto, exception.Message);
        }

        #region Metodos Privados
        /// <summary>
        /// Clearing before inserting leaves exactly the helper's rows in the table, so counts do
        /// not grow across tests and earlier tests leave nothing behind.
        /// </summary>
        private void SemearProjetos()
        {
            _banco.LimparTabela(TabelaDeProjeto, null);
            _banco.Inserir(TabelaDeProjeto, DadosDeSboProjetoParaTeste.ObterProjetosParaTeste(), null);
        }

        /// <summary>
        /// Compares two project lists regardless of the order the database returns them in.
        /// </summary>
        private void ValidarProjetos(List<SboProjeto> projetosEsperados, List<SboProjeto> projetosDoBanco)
        {
            // The count is checked first because the loop below looks up only expected codes.
            // Without this check, extra rows returned from the database would go unnoticed.
            Assert.Equal(projetosEsperados.Count, projetosDoBanco.Count);

            foreach (var projetoEsperado in projetosEsperados)
            {
                // First throws if no returned row has the expected code, which fails the test. If
                // codes were duplicated, only the first match would be checked.
                var projetoDoBanco = projetosDoBanco.First(projeto => projeto.PrjCode == projetoEsperado.PrjCode);
                ValidarSboProjeto(projetoEsperado, projetoDoBanco);
            }
        }

        /// <summary>
        /// Only code, name and Active are compared, so no other SboProjeto property is verified by
        /// these tests.
        /// </summary>
        private void ValidarSboProjeto(SboProjeto objetoEsperado, SboProjeto objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.PrjCode, objetoDoBanco.PrjCode);
            Assert.Equal(objetoEsperado.PrjName, objetoDoBanco.PrjName);
            // Active is the translated situation, the value the inactive and missing-situation
            // tests depend on.
            Assert.Equal(objetoEsperado.Active, objetoDoBanco.Active);
        }
        #endregion
    }
}
