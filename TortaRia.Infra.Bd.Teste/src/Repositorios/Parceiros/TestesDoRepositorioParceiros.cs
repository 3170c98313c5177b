/*
 * Integration tests for the partner repository, run against a real database through the shared
 * test fixture. Each test seeds the partner table (and, when needed, the fiscal-data table CRD7)
 * through the test database helper, calls one repository query or update, and checks the rows that
 * come back. A few tests use reflection to flip private flags on the repository instance, and
 * restore them afterwards. Two tests build a separate repository from mocks and check how the
 * private DefinirExtrutura maps the financial category column into a fresh LinqToDB mapping
 * schema.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;
using LinqToDB.Mapping;
using System.Reflection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// xUnit runs tests in the same collection one after another, so these tests and the migration
    /// tests never clear or fill the shared tables at the same moment.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioParceiros
    {
        /// <summary>
        /// Resolved from the fixture's provider, so the instance may be handed out again. Tests
        /// that change its private fields must put the original values back.
        /// </summary>
        private readonly ITodosOsParceiros _todosOsParceiros;
        /// <summary>
        /// Test-only database access: empties tables, inserts raw column dictionaries and reads
        /// mapped entities without going through the repository.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Partner table name, used for clearing, inserting and as the table argument in the mocked
        /// user-field checks below.
        /// </summary>
        private const string TabelaParceiros = "OCRD";

        /// <summary>
        /// The fixture supplies the service provider. Both dependencies are taken once per test
        /// class instance, which xUnit creates anew for every test.
        /// </summary>
        public TestesDoRepositorioParceiros(TesteFixture fixture)
        {
            _todosOsParceiros = fixture.Provider.GetRequiredService<ITodosOsParceiros>()
                                ?? throw new Exception("Serviço ITodosOsParceiros não encontrados");

            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_parceiro_por_uma_lista_de_codigos()
        {
            // Sample rows are column-name dictionaries, so the code is read back with
            // parceiro["CardCode"] rather than a property.
            var parceiro = DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();

            // Clearing first means the single inserted row is the only partner, so exactly one
            // match proves the lookup.
            _banco.LimparTabela(TabelaParceiros);
            _banco.Inserir(TabelaParceiros, parceiro);

            var parceiros = _todosOsParceiros
                .ObterTodosPor([parceiro["CardCode"].ToString()]);

            Assert.NotEmpty(parceiros);
            Assert.Single(parceiros);
        }

        [Fact]
        public void Deve_ser_possivel_obter_parceiro_pelo_codigo()
        {
            var parceiro = DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();

            _banco.LimparTabela(TabelaParceiros);
            _banco.Inserir(TabelaParceiros, parceiro);

            var parceiroObtido = _todosOsParceiros
                .ObterPor(parceiro["CardCode"].ToString());

            Assert.NotNull(parceiroObtido);
            // The assertions check that the raw CardCode and CardName columns map to Codigo and
            // RazaoSocial.
            Assert.Equal(parceiro["CardCode"], parceiroObtido.Codigo);
            Assert.Equal(parceiro["CardName"], parceiroObtido.RazaoSocial);
        }

        [Fact]
        public void Deve_retornar_nulo_quando_nao_existir_parceiro_com_o_codigo_informado()
        {
            _banco.LimparTabela(TabelaParceiros);

            // The table was just emptied, so any code finds nothing and the repository is expected
            // to return null rather than throw.
            var parceiroObtido = _todosOsParceiros.ObterPor("CODIGO_INEXISTENTE");

            Assert.Null(parceiroObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_parceiro_pelo_codigo_e_tipo()
        {
            var parceiro = DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();

            _banco.LimparTabela(TabelaParceiros);
            _banco.Inserir(TabelaParceiros, parceiro);

            // The first sample partner is stored as a supplier, so asking for Fornecedor must
            // return it with that type.
            var parceiroObtido = _todosOsParceiros
                .ObterPor(parceiro["CardCode"].ToString(), TipoDeParceiro.Fornecedor);

            Assert.NotNull(parceiroObtido);
            Assert.Equal(parceiro["CardCode"], parceiroObtido.Codigo);
            Assert.Equal(TipoDeParceiro.Fornecedor, parceiroObtido.TipoDeParceiro);
        }

        [Fact]
        public void Nao_deve_obter_parceiro_quando_o_tipo_for_diferente()
        {
            var parceiro = DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();

            _banco.LimparTabela(TabelaParceiros);
            _banco.Inserir(TabelaParceiros, parceiro);

            // Same code as the previous test but asked as Cliente: the type filters the row out
            // and the result is null.
            var parceiroObtido = _todosOsParceiros
                .ObterPor(parceiro["CardCode"].ToString(), TipoDeParceiro.Cliente);

            Assert.Null(parceiroObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_parceiros_por_tipo()
        {
            var parceiros = DadosDeParceiroParaTeste.ObterParceirosParaTeste();

            _banco.LimparTabela(TabelaParceiros);
            parceiros.ForEach(parceiro =>
                _banco.Inserir(TabelaParceiros, parceiro));

            var parceirosObtidos = _todosOsParceiros
                .ObterPorTipo(TipoDeParceiro.Fornecedor);

            // The count comparison only holds because every sample partner is a supplier. Adding a
            // client row to the sample data would break this test.
            Assert.Equal(parceiros.Count, parceirosObtidos.Count);
            Assert.All(parceirosObtidos,
                parceiro => Assert.Equal(TipoDeParceiro.Fornecedor, parceiro.TipoDeParceiro));
        }

        [Fact]
        public void Deve_retornar_apenas_os_parceiros_dos_codigos_informados()
        {
            var parceiros = DadosDeParceiroParaTeste.ObterParceirosParaTeste();

            _banco.LimparTabela(TabelaParceiros);
            parceiros.ForEach(parceiro =>
                _banco.Inserir(TabelaParceiros, parceiro));

            // One existing code plus one that does not exist: the unknown code is dropped silently
            // and only the last sample partner comes back.
            var codigoEsperado = parceiros.Last()["CardCode"].ToString();
            var parceirosObtidos = _todosOsParceiros.ObterTodosPor(
                [codigoEsperado, "CODIGO_INEXISTENTE"]);

            var parceiroObtido = Assert.Single(parceirosObtidos);
            Assert.Equal(codigoEsperado, parceiroObtido.Codigo);
        }


        /// <summary>
        /// Both document formats are tried: a punctuated company CNPJ maps to F000001 (not a
        /// natural person) and a punctuated individual CPF maps to F000002 (natural person). The
        /// lookup goes through the CRD7 fiscal rows seeded by the helper.
        /// </summary>
        [Theory]
        [InlineData("12.345.678/0001-90", "F000001", false)]
        [InlineData("987.654.321-01", "F000002", true)]
        public void Deve_ser_possivel_obter_parceiro_por_cnpj_ou_cpf(
            string documento,
            string codigoEsperado,
            bool pessoaFisica)
        {
            // Reseeds both OCRD and CRD7, since the document lookups need the fiscal rows.
            InserirParceirosComDadosFiscais();

            var parceiroObtido = _todosOsParceiros.ObterPorCnpj(documento);

            Assert.NotNull(parceiroObtido);
            Assert.Equal(codigoEsperado, parceiroObtido.Codigo);
            Assert.Equal(pessoaFisica, parceiroObtido.PessoaFisica);
        }

        [Fact]
        public void Deve_filtrar_parceiro_por_cnpj_e_tipo()
        {
            InserirParceirosComDadosFiscais();

            // The CNPJ belongs to supplier F000001, so passing Fornecedor keeps the match.
            var parceiroObtido = _todosOsParceiros
                .ObterPorCnpj("12.345.678/0001-90", TipoDeParceiro.Fornecedor);

            Assert.NotNull(parceiroObtido);
            Assert.Equal("F000001", parceiroObtido.Codigo);
        }

        [Fact]
        public void Nao_deve_obter_parceiro_por_cnpj_quando_o_tipo_for_diferente()
        {
            InserirParceirosComDadosFiscais();

            // Same CNPJ with the client type yields null, showing the type narrows the document
            // search.
            var parceiroObtido = _todosOsParceiros
                .ObterPorCnpj("12.345.678/0001-90", TipoDeParceiro.Cliente);

            Assert.Null(parceiroObtido);
        }

        [Fact]
        public void Deve_obter_lista_por_documentos_completos_sem_duplicar_documentos()
        {
            InserirParceirosComDadosFiscais();

            // The first two entries are the same CNPJ, with and without punctuation, and the third
            // is the CPF. Expecting 2 means the lookup normalises the document and returns each
            // partner once.
            var parceirosObtidos = _todosOsParceiros.ObterListaPorCnpj(
                ["12.345.678/0001-90", "12345678000190", "987.654.321-01"]);

            Assert.Equal(2, parceirosObtidos.Count);
        }

        [Fact]
        public void Deve_retornar_lista_vazia_quando_consulta_de_documentos_estiver_vazia()
        {
            // No seeding is needed: an empty document list is expected to return an empty list
            // without reaching any row.
            var parceirosObtidos = _todosOsParceiros.ObterListaPorCnpj([]);

            Assert.Empty(parceirosObtidos);
        }

        [Fact]
        public void Deve_obter_lista_por_cnpj_raiz_e_tipo()
        {
            InserirParceirosComDadosFiscais();

            // "12345678" is only the eight-digit CNPJ root. With usarCnpjRaizNoDda true it still
            // matches F000001's full CNPJ 12.345.678/0001-90, and the supplier type keeps it.
            var parceirosObtidos = _todosOsParceiros
                .ObterListaPorCnpj(["12345678"], null, usarCnpjRaizNoDda: true, TipoDeParceiro.Fornecedor);

            var parceiroObtido = Assert.Single(parceirosObtidos);
            Assert.Equal("F000001", parceiroObtido.Codigo);
        }

        [Fact]
        public void Deve_obter_dados_simples_do_parceiro_por_documento()
        {
            InserirParceirosComDadosFiscais();

            var parceirosObtidos = _todosOsParceiros.ObterSimplesPorCnpj(
                ["12345678"], null, usarCnpjRaizNoDda: true, TipoDeParceiro.Fornecedor);

            var parceiroObtido = Assert.Single(parceirosObtidos);
            Assert.Equal("F000001", parceiroObtido.Codigo);
            // The simple projection returns the document as digits only, so the stored
            // 12.345.678/0001-90 comes back as 12345678000190.
            Assert.Equal("12345678000190", parceiroObtido.CpfCnpj);
        }

        /// <summary>
        /// The supplier also has a default fiscal row (no address) of the payment type, with the
        /// same CNPJ, as the payment remittance reads it: the DDA link's search by document still
        /// finds it once.
        /// </summary>
        [Fact]
        public void Deve_obter_o_parceiro_uma_vez_quando_tem_dados_fiscais_padrao_de_dois_tipos_de_endereco()
        {
            InserirParceirosComDadosFiscais();
            // Adds a second CRD7 row for the same partner and CNPJ with AddrType "B" and an empty
            // address. The partner now has two fiscal rows that both match the document.
            _banco.Inserir("CRD7", new Dictionary<string, object>
            {
                ["CardCode"] = "F000001",
                ["Address"] = "",
                ["AddrType"] = "B",
                ["TaxId0"] = "12.345.678/0001-90",
                ["TaxId4"] = ""
            });

            // Full document, root matching off (false): the join over two fiscal rows must still
            // produce F000001 once, as Assert.Single checks.
            var parceirosObtidos = _todosOsParceiros.ObterSimplesPorCnpj(["12345678000190"], null, false, TipoDeParceiro.Fornecedor);

            var parceiroObtido = Assert.Single(parceirosObtidos);
            Assert.Equal("F000001", parceiroObtido.Codigo);
        }

        [Fact]
        public void Deve_retornar_lista_vazia_quando_nenhum_documento_for_informado()
        {
            // Called with only the document list, relying on the method's defaults for the
            // remaining parameters.
            var parceirosObtidos = _todosOsParceiros
                .ObterSimplesPorCnpj([]);

            Assert.Empty(parceirosObtidos);
        }

        [Fact]
        public void Deve_paginar_consulta_simples_com_mais_de_mil_documentos()
        {
            InserirParceirosComDadosFiscais();
            // Builds 1,001 documents: indices 1 to 1000 formatted as 14 zero-padded digits (1
            // becomes 00000000000001), none of which exist, plus the one real CNPJ at the end. The
            // real match lies past the first thousand, so it is found only if the search covers
            // every document in the list.
            var documentos = Enumerable.Range(1, 1000)
                .Select(indice => $"{indice:00000000000000}")
                .Append("12.345.678/0001-90")
                .ToList();

            var parceirosObtidos = _todosOsParceiros.ObterSimplesPorCnpj(documentos);

            var parceiroObtido = Assert.Single(parceirosObtidos);
            Assert.Equal("F000001", parceiroObtido.Codigo);
        }

        [Fact]
        public void Deve_obter_parceiros_por_filtro_com_limite_e_paginacao()
        {
            InserirParceirosComDadosFiscais();
            // Two suppliers match the type, but the row limit of 1 and one paginated record leave
            // a single result.
            var filtroPorTipo = new FiltroParceiroPorTipo { Tipo = TipoDeParceiro.Fornecedor };
            var filtroPorLimite = new FiltroParceiroPorLimitarLinha { LimiteRegistro = 1 };
            var filtroPorTotalPaginados = new FiltroParceiroPorTotalPaginados
            {
                RegistrosPaginados = 1
            };

            var parceiros = _todosOsParceiros.ObterPor(
                filtroPorTipo, filtroPorLimite, filtroPorTotalPaginados);

            Assert.Single(parceiros);
        }

        [Fact]
        public void Deve_obter_parceiros_por_filtro_sem_limite()
        {
            InserirParceirosComDadosFiscais();
            var filtroPorTipo = new FiltroParceiroPorTipo { Tipo = TipoDeParceiro.Fornecedor };

            // With only the type filter and no limit, both sample suppliers come back.
            var parceiros = _todosOsParceiros.ObterPor(filtroPorTipo);

            Assert.Equal(2, parceiros.Count);
        }

        [Fact]
        public void Deve_limitar_parceiros_sem_aplicar_filtro_de_conteudo()
        {
            InserirParceirosComDadosFiscais();
            var filtroPorLimite = new FiltroParceiroPorLimitarLinha { LimiteRegistro = 1 };

            // A limit filter alone also works, with no filter on content: it caps the full table
            // at one row.
            var parceiros = _todosOsParceiros.ObterPor(filtroPorLimite);

            Assert.Single(parceiros);
        }

        [Fact]
        public void Deve_combinar_multiplos_filtros_de_parceiro()
        {
            InserirParceirosComDadosFiscais();
            var filtroPorTipo = new FiltroParceiroPorTipo
            {
                Tipo = TipoDeParceiro.Fornecedor
            };
            var filtroPorCodigo = new FiltroParceiroPorCodigo
            {
                Codigo = "F000002"
            };

            // Filters combine as AND: the supplier type matches both partners and the code keeps
            // only F000002.
            var parceiros = _todosOsParceiros.ObterPor(filtroPorTipo, filtroPorCodigo);

            var parceiro = Assert.Single(parceiros);
            Assert.Equal("F000002", parceiro.Codigo);
        }

        [Fact]
        public void Deve_pesquisar_parceiro_por_campo()
        {
            InserirParceirosComDadosFiscais();

            // The same repository also serves selection lists. Casting picks that interface's
            // ObterPor(field, value, conditions) overload over the repository's own filter
            // overload. Here the field name is the entity property RazaoSocial.
            var parceirosObtidos = ((ITodasListaDeSelecao<Parceiro>)_todosOsParceiros).ObterPor(
                "RazaoSocial", "Empresa Teste 2", null);

            var parceiro = Assert.Single(parceirosObtidos);
            Assert.Equal("F000002", parceiro.Codigo);
        }

        [Fact]
        public void Deve_obter_todos_quando_pesquisa_nao_possuir_campo_nem_valor()
        {
            InserirParceirosComDadosFiscais();

            // With no field, no value and no conditions the search applies no restriction and
            // returns both sample partners.
            var parceirosObtidos = ((ITodasListaDeSelecao<Parceiro>)_todosOsParceiros).ObterPor(null, null, null);

            Assert.Equal(2, parceirosObtidos.Count);
        }

        [Fact]
        public void Deve_pesquisar_por_condicoes_sem_filtros()
        {
            InserirParceirosComDadosFiscais();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new()
                {
                    // Property names come from nameof, so renaming the entity property updates the
                    // conditions too.
                    Propriedade = nameof(Parceiro.Codigo),
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = "F000001"
                },
                new()
                {
                    Propriedade = nameof(Parceiro.RazaoSocial),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = "Empresa Teste",
                    CriterioConsulta = CriterioConsultaEnum.Or
                }
            };

            // The test expects these two conditions together, an exact code match and an Or-marked
            // contains on the name, to yield only F000001.
            var parceirosObtidos = ((ITodasListaDeSelecao<Parceiro>)_todosOsParceiros).ObterPor(
                null, null, condicoes);

            var parceiro = Assert.Single(parceirosObtidos);
            Assert.Equal("F000001", parceiro.Codigo);
        }

        [Fact]
        public void Deve_combinar_pesquisa_com_filtro_e_limite()
        {
            InserirParceirosComDadosFiscais();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new()
                {
                    // A condition can carry repository filters instead of a property test. Here
                    // they restrict to suppliers and cap the rows at one.
                    Filtros =
                    [
                        new FiltroParceiroPorTipo { Tipo = TipoDeParceiro.Fornecedor },
                        new FiltroParceiroPorLimitarLinha { LimiteRegistro = 1 }
                    ]
                }
            };

            // Field search on RazaoSocial for "Empresa" runs together with the filters from the
            // condition, and the row limit leaves a single result.
            var parceirosObtidos = ((ITodasListaDeSelecao<Parceiro>)_todosOsParceiros).ObterPor(
                "RazaoSocial", "Empresa", condicoes);

            Assert.Single(parceirosObtidos);
        }

        [Fact]
        public void Deve_aplicar_filtro_na_pesquisa_sem_campo_informado()
        {
            InserirParceirosComDadosFiscais();
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new()
                {
                    // Only a code filter, with no field or value passed, still narrows the search
                    // to F000002.
                    Filtros =
                    [
                        new FiltroParceiroPorCodigo { Codigo = "F000002" }
                    ]
                }
            };

            var parceirosObtidos = ((ITodasListaDeSelecao<Parceiro>)_todosOsParceiros).ObterPor(
                null, null, condicoes);

            var parceiro = Assert.Single(parceirosObtidos);
            Assert.Equal("F000002", parceiro.Codigo);
        }

        [Fact]
        public void Deve_obter_todos_quando_nenhum_filtro_for_informado()
        {
            InserirParceirosComDadosFiscais();

            // An explicitly empty filter array behaves like no filtering and returns both
            // partners.
            var parceiros = _todosOsParceiros.ObterPor(Array.Empty<IFiltroParceiro>());

            Assert.Equal(2, parceiros.Count);
        }

        [Fact]
        public void Deve_obter_parceiro_com_lista_vazia_de_campos_de_usuario()
        {
            InserirParceirosComDadosFiscais();

            // An empty list of user fields still returns the partner itself.
            var parceiroObtido = _todosOsParceiros.ObterComCampoDeUsuario(
                "F000001", []);

            Assert.NotNull(parceiroObtido);
            Assert.Equal("F000001", parceiroObtido.Codigo);
        }

        [Fact]
        public void Deve_retornar_nulo_ao_obter_campos_de_usuario_de_parceiro_inexistente()
        {
            InserirParceirosComDadosFiscais();

            // An unknown code gives null even when no user fields are requested.
            var parceiroObtido = _todosOsParceiros.ObterComCampoDeUsuario(
                "INEXISTENTE", []);

            Assert.Null(parceiroObtido);
        }

        [Fact]
        public void Deve_obter_parceiro_padrao_para_teste_conforme_o_tipo()
        {
            // No table seeding happens here. The expected codes C00001 and F00001 are what the
            // repository supplies as default test partners for each type.
            var parceiroCliente = _todosOsParceiros.ObterParceiroParaTeste(
                TipoDeParceiro.Cliente);
            var parceiroFornecedor = _todosOsParceiros.ObterParceiroParaTeste(
                TipoDeParceiro.Fornecedor);

            Assert.Equal("C00001", parceiroCliente.Codigo);
            Assert.Equal(TipoDeParceiro.Cliente, parceiroCliente.TipoDeParceiro);
            Assert.Equal("F00001", parceiroFornecedor.Codigo);
            Assert.Equal(TipoDeParceiro.Fornecedor, parceiroFornecedor.TipoDeParceiro);
        }

        [Fact]
        public void Deve_atualizar_e_consultar_categoria_financeira()
        {
            InserirParceirosComDadosFiscais();

            // Categorises every supplier, which after seeding is the whole table. Afterwards the
            // query for partners without a category must come back empty.
            var parceirosAlterados = _todosOsParceiros
                .ObterPorTipo(TipoDeParceiro.Fornecedor);
            _todosOsParceiros.AtualizarCategoriaFinanceira(parceirosAlterados, "CAT01");

            var parceirosComCategoria = _todosOsParceiros
                .ObterTodosPorCategoriaFinanceira("CAT01");
            var parceirosSemCategoria = _todosOsParceiros.ObterTodosSemCategoriaFinanceira();

            Assert.Equal(2, parceirosComCategoria.Count);
            Assert.Empty(parceirosSemCategoria);
        }

        [Fact]
        public void Atualizar_categoria_financeira_nao_deve_fazer_nada_com_lista_vazia()
        {
            // Record.Exception captures any throw, so a null result shows an empty partner list is
            // a no-op and does not fail.
            var excecao = Record.Exception(() =>
                _todosOsParceiros.AtualizarCategoriaFinanceira([], "CAT01"));

            Assert.Null(excecao);
        }

        [Fact]
        public void Consultas_de_categoria_devem_falhar_quando_o_campo_nao_existir()
        {
            // Reaches the private flag through reflection, using the field name exactly as the
            // repository declares it. The null-forgiving operator assumes that field exists.
            var campoCategoria = _todosOsParceiros.GetType()
                .GetField("_colunaCategociaExiste",
                    BindingFlags.NonPublic | BindingFlags.Instance)!;
            var valorOriginal = campoCategoria.GetValue(_todosOsParceiros);

            try
            {
                // Simulates a company database without the U_IB_Categ_Fin user field.
                campoCategoria.SetValue(_todosOsParceiros, false);

                // xUnit's Assert.Throws<Exception> needs exactly System.Exception, so a derived
                // exception type would make the test fail.
                var excecaoSemCategoria = Assert.Throws<Exception>(() =>
                    _todosOsParceiros.ObterTodosSemCategoriaFinanceira());
                var excecaoComCategoria = Assert.Throws<Exception>(() =>
                    _todosOsParceiros.ObterTodosPorCategoriaFinanceira("CAT01"));

                // Both category queries must name the missing column in their error message.
                Assert.Contains("U_IB_Categ_Fin", excecaoSemCategoria.Message);
                Assert.Contains("U_IB_Categ_Fin", excecaoComCategoria.Message);
            }
            finally
            {
                // The finally block restores the flag even if an assertion above fails, so later
                // uses of this instance see the real value.
                campoCategoria.SetValue(_todosOsParceiros, valorOriginal);
            }
        }

        [Fact]
        public void Deve_atualizar_categoria_financeira_em_lotes_quando_houver_mais_de_dois_mil_parceiros()
        {
            InserirParceirosComDadosFiscais();
            // 2,002 partners in total: P000001 to P002001, which do not exist in the table, plus
            // F000001 at the end. The list is larger than two thousand, so the real partner sits
            // beyond the first 2,000 entries.
            var parceiros = Enumerable.Range(1, 2001)
                .Select(indice => new Parceiro { Codigo = $"P{indice:000000}" })
                .Append(new Parceiro { Codigo = "F000001" })
                .ToList();

            _todosOsParceiros.AtualizarCategoriaFinanceira(parceiros, "LOTE");

            // Only F000001 exists, so it alone has the LOTE category. Finding it proves the update
            // reached the entries after the first two thousand.
            var parceirosComCategoria = _todosOsParceiros
                .ObterTodosPorCategoriaFinanceira("LOTE");
            var parceiroComCategoria = Assert.Single(parceirosComCategoria);
            Assert.Equal("F000001", parceiroComCategoria.Codigo);
        }



        [Fact]
        public void Deve_ser_possivel_obter_parceiro_do_banco()
        {
            var parceiro = DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();

            _banco.LimparTabela(TabelaParceiros);
            _banco.Inserir(TabelaParceiros, parceiro);

            // Reads through the test helper instead of the repository, checking that Parceiro maps
            // to the seeded table at all.
            var parceiros = _banco.ObterTodos<Parceiro>();

            Assert.NotNull(parceiros);
        }

        [Fact]
        public void Deve_ser_possivel_obter_parceiro_do_banco_por_id()
        {
            var parceiro = DadosDeParceiroParaTeste.ObterParceirosParaTeste().First();

            _banco.LimparTabela(TabelaParceiros);
            _banco.Inserir(TabelaParceiros, parceiro);

            var codigo = parceiro["CardCode"].ToString();
            // Uses a LinqToDB predicate on the mapped property Codigo, which must translate to the
            // CardCode column.
            var filtro = _banco.ObterPor<Parceiro>(x => x.Codigo == codigo);

            Assert.NotNull(filtro);
            Assert.Equal(codigo, filtro.Codigo);
        }

        [Fact]
        public void Deve_mapear_categoria_financeira_quando_o_campo_existir()
        {
            // Uses a repository built from mocks where the category user field is reported
            // present. The resulting mapping must bind CategoriaCodigo to U_IB_Categ_Fin.
            var coluna = ObterMapeamentoDaCategoria(
                campoDeCategoriaExiste: true);

            Assert.NotNull(coluna);
            Assert.Equal("U_IB_Categ_Fin", coluna.ColumnName);
        }

        [Fact]
        public void Deve_ignorar_categoria_financeira_quando_o_campo_nao_existir()
        {
            // When the field is reported absent, the mapping leaves CategoriaCodigo out and no
            // column descriptor is found.
            var coluna = ObterMapeamentoDaCategoria(
                campoDeCategoriaExiste: false);

            Assert.Null(coluna);
        }

        [Fact]
        public void Deve_obter_campos_de_dados_cadastrais_quando_o_campo_de_usuario_existir()
        {
            InserirParceirosComDadosFiscais();
            var campoDadosCadastrais = typeof(TodosOsParceiros)
                .GetField("_colunaExisteDadosCadastraisEnviados",
                    BindingFlags.NonPublic | BindingFlags.Instance)!;
            var valorOriginal = campoDadosCadastrais.GetValue(_todosOsParceiros);

            try
            {
                // Forces the repository to treat U_DadosCadastraisEnviados as existing, so the
                // queries load that user field into CamposDeUsuario.
                campoDadosCadastrais.SetValue(_todosOsParceiros, true);

                // Three query paths (by codes, by type and by selection list without filters) must
                // each fill the user field.
                var parceirosPorCodigos = _todosOsParceiros.ObterTodosPor(
                    ["F000001", "F000002"]);
                var parceirosPorTipo = _todosOsParceiros
                    .ObterPorTipo(TipoDeParceiro.Fornecedor);
                var parceirosPorFiltro = ((ITodasListaDeSelecao<Parceiro>)_todosOsParceiros)
                    .ObterPor(null, null, null);

                AssertDadosCadastrais(parceirosPorCodigos);
                AssertDadosCadastrais(parceirosPorTipo);
                AssertDadosCadastrais(parceirosPorFiltro);
            }
            finally
            {
                campoDadosCadastrais.SetValue(_todosOsParceiros, valorOriginal);
            }
        }

        /// <summary>
        /// Empties CRD7 and OCRD, then inserts the two sample partners and their fiscal rows. Each
        /// caller therefore starts from the same known rows, whatever earlier tests left behind.
        /// </summary>
        private void InserirParceirosComDadosFiscais()
        {
            _banco.LimparTabela("CRD7");
            _banco.LimparTabela(TabelaParceiros);

            DadosDeParceiroParaTeste.ObterParceirosParaTeste()
                .ForEach(parceiro =>
                    _banco.Inserir(TabelaParceiros, parceiro));

            DadosDeParceiroParaTeste.ObterDadosFiscaisParaTeste()
                .ForEach(dadosFiscais =>
                    _banco.Inserir("CRD7", dadosFiscais));
        }

        /// <summary>
        /// Builds a repository with no database behind it, used only to run its mapping setup.
        /// </summary>
        private static TodosOsParceiros CriarRepositorioParaTesteDeMapeamento(
            bool campoDeCategoriaExiste)
        {
            var empresaLogada = new Mock<IEmpresaLogada>();
            var camposDeUsuario = new Mock<ITodosOsCamposDeUsuariosDoSap>();
            // The setups match only for this exact empresaLogada object and table OCRD. The same
            // object goes into the constructor, so the repository's calls hit them.
            camposDeUsuario
                .Setup(x => x.ExisteCampo(
                    empresaLogada.Object, TabelaParceiros, "U_IB_Categ_Fin"))
                .Returns(campoDeCategoriaExiste);
            // The registration-data field always reports absent here, so only the category flag
            // changes between the two mapping tests.
            camposDeUsuario
                .Setup(x => x.ExisteCampo(
                    empresaLogada.Object,
                    TabelaParceiros,
                    "U_DadosCadastraisEnviados"))
                .Returns(false);

            // Every other dependency is a loose Moq mock returning defaults. The XML conversion
            // and mapping cache are real instances.
            return new TodosOsParceiros(
                Mock.Of<IControleDeTransacao>(),
                empresaLogada.Object,
                Mock.Of<ITodasAsTemplateDeString>(),
                Mock.Of<ITodosOsDadosFiscaisDoParceiro>(),
                camposDeUsuario.Object,
                Mock.Of<IEmpresaDoSapConectada>(),
                Mock.Of<IUsuarioConectado>(),
                new ConversaoParceiroEmXml(),
                new MapeamentoCache());
        }

        private static ColumnDescriptor? ObterMapeamentoDaCategoria(
            bool campoDeCategoriaExiste)
        {
            var repositorio = CriarRepositorioParaTesteDeMapeamento(
                campoDeCategoriaExiste);
            // A fresh schema keeps this mapping separate from the one used by the database-backed
            // tests.
            var schema = new MappingSchema();
            var construtor = new FluentMappingBuilder(schema);
            // DefinirExtrutura is private, so it is found and called through reflection with the
            // fluent builder as its only argument.
            var definirExtrutura = typeof(TodosOsParceiros).GetMethod(
                "DefinirExtrutura",
                BindingFlags.Instance | BindingFlags.NonPublic)!;

            definirExtrutura.Invoke(repositorio, [construtor]);
            // Build applies the fluent configuration to the schema. Without it the entity
            // descriptor would not reflect DefinirExtrutura's choices.
            construtor.Build();

            var entidade = schema.GetEntityDescriptor(typeof(Parceiro));
            // SingleOrDefault returns null when CategoriaCodigo is not mapped. That null is what
            // the test of the missing field expects.
            return entidade.Columns.SingleOrDefault(coluna =>
                coluna.MemberName == nameof(Parceiro.CategoriaCodigo));
        }

        private static void AssertDadosCadastrais(
            List<Parceiro> parceiros)
        {
            Assert.Equal(2, parceiros.Count);
            // CamposDeUsuario is cast to a string-keyed dictionary. The seeded fiscal data is
            // expected to give F000001 "Y" and F000002 "N" for U_DadosCadastraisEnviados.
            Assert.Equal("Y", ((Dictionary<string, object>)parceiros.Single(
                    x => x.Codigo == "F000001").CamposDeUsuario!)
                ["U_DadosCadastraisEnviados"]);
            Assert.Equal("N", ((Dictionary<string, object>)parceiros.Single(
                    x => x.Codigo == "F000002").CamposDeUsuario!)
                ["U_DadosCadastraisEnviados"]);
        }
    }
}
