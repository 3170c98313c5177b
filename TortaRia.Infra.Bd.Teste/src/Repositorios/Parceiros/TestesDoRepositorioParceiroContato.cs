/*
 * Integration tests for the partner-contact repository, run against the partner table OCRD and the
 * contact table OCPR of the fixture's test database. PrepararDados resets both tables and seeds
 * partners first, then their contacts, and a partner with no contact. The query tests then check
 * lookups by code, name, partner and beneficiary flag. Filter tests pass Moq stubs of
 * IFiltroParceiroContato whose only behaviour is returning a given expression, so the repository's
 * own combining and skipping of filters is what gets tested. The API query tests show that partner
 * data fills gaps that the default query leaves as empty text.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using System.Linq.Expressions;
using System.Reflection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioParceiroContato
    {
        private const string TabelaParceiros = "OCRD";
        private const string TabelaContatos = "OCPR";

        private readonly ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly IBancoDeDadosParaTeste _banco;

        public TestesDoRepositorioParceiroContato(TesteFixture fixture)
        {
            // The returned collection is discarded; the call runs once against the provider before
            // the contact repository is resolved.
            fixture.Provider.GetRequiredService<ITodosOsParceiros>().ObterTodosPor([], null);
            _todosOsParceiroContato = fixture.Provider.GetRequiredService<ITodosOsParceiroContato>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_obter_contato_pelo_codigo()
        {
            PrepararDados();

            // The seeded contact is still expected with this database argument, just as other
            // tests pass null.
            var contato = _todosOsParceiroContato.ObterPor(1, "BANCO_IGNORADO");

            Assert.NotNull(contato);
            Assert.Equal("Contato principal", contato.Nome);
            // ParceiroNome is not a column of OCPR (see the mapping test), so this value and the
            // partner type code must come from the partner row.
            Assert.Equal("Empresa Teste LTDA", contato.ParceiroNome);
            Assert.Equal("S", contato.CodigoDoTipoDeParceiro);
        }

        [Fact]
        public void Deve_retornar_nulo_quando_o_codigo_do_contato_nao_existir()
        {
            PrepararDados();

            var contato = _todosOsParceiroContato.ObterPor(999, null);

            Assert.Null(contato);
        }

        [Fact]
        public void Deve_obter_apenas_contatos_beneficiarios_dos_parceiros_informados()
        {
            PrepararDados();

            // With true, only beneficiary contacts are kept: contact 1 of F000001 and contact 3 of
            // F000002.
            var contatos = _todosOsParceiroContato.ObterTodosPor(["F000001", "F000002"], true);

            Assert.Equal(2, contatos.Count);
            Assert.All(contatos, contato => Assert.True(contato.BeneficiarioPagamento));
        }

        [Fact]
        public void Deve_obter_todos_os_contatos_quando_filtro_de_beneficiario_for_falso()
        {
            PrepararDados();

            // With false, no beneficiary filtering happens, so F000001 returns both its
            // beneficiary contact 1 and its non-beneficiary contact 2.
            var contatos = _todosOsParceiroContato.ObterTodosPor(["F000001"], false, "BANCO_IGNORADO");

            Assert.Equal(2, contatos.Count);
            Assert.Contains(contatos, contato => contato.BeneficiarioPagamento);
            Assert.Contains(contatos, contato => !contato.BeneficiarioPagamento);
        }

        [Fact]
        public void Deve_obter_contatos_pelos_codigos_dos_parceiros()
        {
            PrepararDados();

            var contatos = _todosOsParceiroContato.ObterPor(["F000002"], "BANCO_IGNORADO");

            var contato = Assert.Single(contatos);
            Assert.Equal(3, contato.Codigo);
        }

        [Fact]
        public void Deve_obter_apenas_contatos_beneficiarios_pelos_codigos_dos_contatos()
        {
            PrepararDados();

            // Contact 2 is the non-beneficiary, so lookup by codes 1, 2, 3 yields only 1 and 3,
            // which shows this overload also applies the beneficiary rule.
            var contatos = _todosOsParceiroContato.ObterPor([1, 2, 3], "BANCO_IGNORADO");

            Assert.Equal([1, 3], contatos.Select(contato => contato.Codigo).OrderBy(codigo => codigo));
        }

        [Fact]
        public void Deve_obter_todos_os_contatos_quando_nao_houver_filtros()
        {
            PrepararDados();

            // An empty filter list applies no condition and returns every seeded contact whose
            // partner exists: three rows.
            var contatos = _todosOsParceiroContato.ObterPor([]);

            Assert.Equal(3, contatos.Count);
        }

        [Fact]
        public void Deve_aplicar_um_filtro_de_contato()
        {
            PrepararDados();
            var filtro = CriarFiltro(contato => contato.Email == "principal@empresa.com");

            var contatos = _todosOsParceiroContato.ObterPor([filtro.Object]);

            var contato = Assert.Single(contatos);
            Assert.Equal(1, contato.Codigo);
        }

        [Fact]
        public void Deve_combinar_filtros_de_contato_com_and()
        {
            PrepararDados();
            var filtroParceiro = CriarFiltro(contato => contato.ParceiroCodigo == "F000001");
            var filtroBeneficiario = CriarFiltro(contato => contato.BeneficiarioPagamento);

            // The filters are combined with AND. Partner F000001 matches contacts 1 and 2,
            // beneficiary matches 1 and 3, and their intersection is contact 1 alone.
            var contatos = _todosOsParceiroContato.ObterPor([filtroParceiro.Object, filtroBeneficiario.Object]);

            var contato = Assert.Single(contatos);
            Assert.Equal(1, contato.Codigo);
        }

        [Fact]
        public void Deve_ignorar_filtro_sem_expressao()
        {
            PrepararDados();
            // A filter whose expression is null must be skipped rather than make the query fail or
            // return nothing, leaving only the partner filter in effect.
            var filtroVazio = CriarFiltro(null);
            var filtroParceiro = CriarFiltro(contato => contato.ParceiroCodigo == "F000002");

            var contatos = _todosOsParceiroContato.ObterPor([filtroVazio.Object, filtroParceiro.Object]);

            Assert.Single(contatos);
            Assert.Equal("F000002", contatos[0].ParceiroCodigo);
        }

        [Fact]
        public void Deve_substituir_telefones_nulos_por_texto_vazio_na_consulta_padrao()
        {
            PrepararDados();

            // Contact 2's phone fields are null in the seed; the default query turns each into an
            // empty string, unlike the API query, which falls back to partner phones.
            var contato = _todosOsParceiroContato.ObterPor(2, null);

            Assert.Equal(string.Empty, contato.Telefone1);
            Assert.Equal(string.Empty, contato.Telefone2);
            Assert.Equal(string.Empty, contato.Celular);
        }

        [Fact]
        public void Nao_deve_retornar_contato_de_parceiro_inexistente()
        {
            PrepararDados();
            // Contact 4 points at a partner code absent from OCRD, so the query must require a
            // matching partner row to leave it out.
            _banco.Inserir(TabelaContatos, DadosDeParceiroContatoParaTeste.ObterContatoDeParceiroInexistenteParaTeste());

            var contatos = _todosOsParceiroContato.ObterPor([]);

            Assert.DoesNotContain(contatos, contato => contato.Codigo == 4);
        }

        [Fact]
        public void Deve_obter_contato_pelo_nome_e_codigo_do_parceiro()
        {
            PrepararDados();

            // Name plus partner code narrows the result to one contact, the secondary contact of
            // F000001 with code 2.
            var contato = _todosOsParceiroContato.ObterPor("Contato secundario", "F000001", "BANCO_IGNORADO");

            Assert.NotNull(contato);
            Assert.Equal(2, contato.Codigo);
        }

        [Fact]
        public void Deve_retornar_nulo_quando_nome_e_parceiro_nao_identificarem_um_contato()
        {
            PrepararDados();

            var contato = _todosOsParceiroContato.ObterPor("Contato inexistente", "F000001", null);

            Assert.Null(contato);
        }

        [Fact]
        public void Deve_usar_dados_do_parceiro_quando_ele_nao_possuir_contato_na_consulta_da_api()
        {
            PrepararDados();

            // Partner F000003 has no contact, yet the API query yields a row for it whose name,
            // email and phones come from the partner record.
            var contatos = _todosOsParceiroContato.ObterContatoParaApiPor([]);

            var contato = Assert.Single(contatos, x => x.ParceiroCodigo == "F000003");
            Assert.Equal("Fornecedor sem contato", contato.Nome);
            Assert.Equal("Fornecedor sem contato", contato.PrimeiroNome);
            Assert.Equal("semcontato@empresa.com", contato.Email);
            Assert.Equal("3001", contato.Telefone1);
            Assert.Equal("3002", contato.Telefone2);
            Assert.Equal("3003", contato.Celular);
        }

        [Fact]
        public void Deve_usar_telefones_do_parceiro_quando_estiverem_nulos_no_contato_da_api()
        {
            PrepararDados();

            var contatos = _todosOsParceiroContato.ObterContatoParaApiPor([]);

            // Contact 2 has null phones, so each one is taken from its partner instead.
            var contato = Assert.Single(contatos, x => x.Codigo == 2);
            Assert.Equal("62999999999", contato.Telefone1);
            Assert.Equal("6233333333", contato.Telefone2);
            Assert.Equal("62988888888", contato.Celular);
        }

        [Fact]
        public void Deve_manter_telefones_do_contato_quando_preenchidos_na_consulta_da_api()
        {
            PrepararDados();

            var contatos = _todosOsParceiroContato.ObterContatoParaApiPor([]);

            // Contact 1 has its own phones, and those take precedence over the partner's.
            var contato = Assert.Single(contatos, x => x.Codigo == 1);
            Assert.Equal("1111", contato.Telefone1);
            Assert.Equal("2222", contato.Telefone2);
            Assert.Equal("3333", contato.Celular);
        }

        [Fact]
        public void Deve_aplicar_filtros_na_consulta_de_contatos_da_api()
        {
            PrepararDados();
            var filtro = CriarFiltro(contato => contato.ParceiroCodigo == "F000003");

            var contatos = _todosOsParceiroContato.ObterContatoParaApiPor([filtro.Object]);

            Assert.Single(contatos);
            Assert.Equal("F000003", contatos[0].ParceiroCodigo);
        }

        [Fact]
        public void Deve_ignorar_filtro_sem_expressao_na_consulta_da_api()
        {
            PrepararDados();
            var filtroVazio = CriarFiltro(null);

            var contatos = _todosOsParceiroContato.ObterContatoParaApiPor([filtroVazio.Object]);

            // Four rows means the three contacts plus the synthesized row for contactless partner
            // F000003, with the empty filter ignored.
            Assert.Equal(4, contatos.Count);
        }

        [Fact]
        public void Deve_definir_o_mapeamento_da_estrutura_de_contato()
        {
            var schema = new MappingSchema();
            var builder = new FluentMappingBuilder(schema);
            // Found by name through reflection; renaming the private method makes GetMethod return
            // null and the Invoke call throw.
            var metodo = typeof(TodosOsParceiroContato).GetMethod(
                "DefinirExtrutura",
                BindingFlags.Instance | BindingFlags.NonPublic)!;

            metodo.Invoke(_todosOsParceiroContato, [builder]);
            builder.Build();

            var descritor = schema.GetEntityDescriptor(typeof(ParceiroContato));
            Assert.Equal(TabelaContatos, descritor.TableName);
            // These members must stay unmapped, because they are filled from the partner side
            // rather than stored in OCPR.
            Assert.DoesNotContain(descritor.Columns, coluna => coluna.MemberName == "ParceiroNome");
            Assert.DoesNotContain(descritor.Columns, coluna => coluna.MemberName == "NomeDoContato");
            Assert.Equal("CntctCode", ObterColuna(descritor, nameof(ParceiroContato.Codigo)).ColumnName);
            // Codigo must be the key column, because single-contact lookups go by this code.
            Assert.True(ObterColuna(descritor, nameof(ParceiroContato.Codigo)).IsPrimaryKey);
            Assert.Equal("CardCode", ObterColuna(descritor, nameof(ParceiroContato.ParceiroCodigo)).ColumnName);
            Assert.Equal("FirstName", ObterColuna(descritor, nameof(ParceiroContato.PrimeiroNome)).ColumnName);
            Assert.Equal("MiddleName", ObterColuna(descritor, nameof(ParceiroContato.SegundoNome)).ColumnName);
            Assert.Equal("LastName", ObterColuna(descritor, nameof(ParceiroContato.SobrenomeNome)).ColumnName);
            Assert.Equal("U_TX_IdFiscalAut", ObterColuna(descritor, nameof(ParceiroContato.CnpjCpfAutorizado)).ColumnName);
            Assert.Equal("U_EhBeneficPag", ObterColuna(descritor, nameof(ParceiroContato.BeneficiarioPagamento)).ColumnName);
            Assert.Equal("E_MailL", ObterColuna(descritor, nameof(ParceiroContato.Email)).ColumnName);
            Assert.Equal("Tel1", ObterColuna(descritor, nameof(ParceiroContato.Telefone1)).ColumnName);
            Assert.Equal("Tel2", ObterColuna(descritor, nameof(ParceiroContato.Telefone2)).ColumnName);
            Assert.Equal("Name", ObterColuna(descritor, nameof(ParceiroContato.Nome)).ColumnName);
            // Column names are compared literally, so they must match the database's spelling
            // exactly.
            Assert.Equal("Cellolar", ObterColuna(descritor, nameof(ParceiroContato.Celular)).ColumnName);
        }

        private void PrepararDados()
        {
            // Both tables are emptied so each test sees exactly the seeded partners and contacts
            // and nothing from earlier tests.
            _banco.LimparTabela(TabelaContatos);
            _banco.LimparTabela(TabelaParceiros);

            var parceiros = DadosDeParceiroParaTeste.ObterParceirosParaTeste();
            parceiros.ForEach(parceiro => _banco.Inserir(TabelaParceiros, parceiro));
            // Inserted separately from the main partner list, this is partner F000003, which has
            // no contact and which the API tests expect to surface.
            _banco.Inserir(TabelaParceiros, DadosDeParceiroParaTeste.ObterParceiroSemContatoParaTeste());

            var contatos = DadosDeParceiroContatoParaTeste.ObterContatosParaTeste();
            contatos.ForEach(contato => _banco.Inserir(TabelaContatos, contato));
        }

        /// <summary>
        /// The stub returns the given expression, or null, from ObterExpressaoLambdaParaFiltro; the
        /// mock is returned so callers pass its Object into the repository.
        /// </summary>
        private static Mock<IFiltroParceiroContato> CriarFiltro(Expression<Func<ParceiroContato, bool>>? expressao)
        {
            var filtro = new Mock<IFiltroParceiroContato>();
            filtro.Setup(x => x.ObterExpressaoLambdaParaFiltro()).Returns(expressao);

            return filtro;
        }

        /// <summary>
        /// Single throws when the member has no column or more than one, so a missing mapping fails
        /// the test here instead of yielding a null descriptor.
        /// </summary>
        private static ColumnDescriptor ObterColuna(EntityDescriptor descritor, string propriedade)
            => descritor.Columns.Single(coluna => coluna.MemberName == propriedade);
    }
}
