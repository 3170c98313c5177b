/*
 * Tests the partner group repository against a test database resolved from a shared fixture's
 * service provider. Tests that read data first clear OCRG and insert the two rows from
 * DadosDeGrupoParceiroParaTeste, so counts do not depend on earlier tests. The collection
 * attribute places the class in an xUnit collection, and tests in one collection do not run in
 * parallel with one another. The mapping test calls the private DefinirExtrutura by reflection on
 * a fresh MappingSchema and checks the table and column names it sets.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// Testes do repositório de grupo de parceiro.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteDoRepositorioGrupoDeParceiro
    {
        private const string TabelaGrupos = "OCRG";
        private readonly ITodosOsGrupoParceiro _todosOsGrupoParceiro;
        private readonly EstruturaParaTestes.IBancoDeDadosParaTeste _banco;
        private readonly IEmpresaLogada _empresaLogada;

        /// <summary>
        /// xUnit supplies the fixture; GetRequiredService throws if a service is not registered.
        /// </summary>
        public TesteDoRepositorioGrupoDeParceiro(EstruturaParaTestes.TesteFixture fixture)
        {
            _todosOsGrupoParceiro = fixture.Provider.GetRequiredService<ITodosOsGrupoParceiro>();
            _banco = fixture.Provider.GetRequiredService<EstruturaParaTestes.IBancoDeDadosParaTeste>();
            _empresaLogada = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        }

        [Fact]
        public void Deve_obter_todos_os_grupos_de_parceiros()
        {
            InserirGruposParaTeste();

            var grupos = _todosOsGrupoParceiro.ObterTodos();

            Assert.Equal(2, grupos.Count);
            Assert.Contains(grupos, grupo => grupo.Codigo == 1 && grupo.Nome == "Fornecedores nacionais");
            Assert.Contains(grupos, grupo => grupo.Codigo == 2 && grupo.Nome == "Fornecedores internacionais");
        }

        [Fact]
        public void Deve_retornar_lista_vazia_quando_nao_houver_grupos_de_parceiros()
        {
            // Clearing the table with no insert afterwards leaves OCRG with zero rows for
            // ObterTodos.
            _banco.LimparTabela(TabelaGrupos);

            var grupos = _todosOsGrupoParceiro.ObterTodos();

            Assert.Empty(grupos);
        }

        [Fact]
        public void Deve_obter_grupos_quando_o_banco_de_dados_for_informado()
        {
            InserirGruposParaTeste();

            // Passes the logged company's CompanyDb to the overload and expects the same two rows.
            var grupos = _todosOsGrupoParceiro.ObterTodos(_empresaLogada.CompanyDb);

            Assert.Equal(2, grupos.Count);
        }

        [Fact]
        public void Deve_definir_o_mapeamento_da_estrutura_de_grupo_de_parceiro()
        {
            var mappingSchema = new MappingSchema();
            var builder = new FluentMappingBuilder(mappingSchema);
            // The method is looked up by name among non-public instance methods. If it is renamed,
            // GetMethod returns null and the call below throws.
            var metodo = typeof(TodosOsGrupoParceiro).GetMethod(
                "DefinirExtrutura",
                BindingFlags.NonPublic | BindingFlags.Instance)!;

            metodo.Invoke(_todosOsGrupoParceiro, [builder]);
            // Build commits the fluent configuration into mappingSchema, which GetEntityDescriptor
            // then reads.
            builder.Build();

            var descricaoEntidade = mappingSchema.GetEntityDescriptor(typeof(GrupoParceiro));
            // Single throws unless exactly one column maps each member.
            var colunaCodigo = descricaoEntidade.Columns.Single(coluna => coluna.MemberName == "Codigo");
            var colunaNome = descricaoEntidade.Columns.Single(coluna => coluna.MemberName == "Nome");

            Assert.Equal(TabelaGrupos, descricaoEntidade.TableName);
            Assert.Equal("GroupCode", colunaCodigo.ColumnName);
            Assert.True(colunaCodigo.IsPrimaryKey);
            Assert.Equal("GroupName", colunaNome.ColumnName);
        }

        private void InserirGruposParaTeste()
        {
            _banco.LimparTabela(TabelaGrupos);
            DadosDeGrupoParceiroParaTeste.ObterGruposParaTeste()
                .ForEach(grupo => _banco.Inserir(TabelaGrupos, grupo));
        }
    }
}
