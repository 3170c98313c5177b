/*
 * Tests the transfer-to-client repository against the database reached through the fixture's
 * service provider, and also checks the date filters' lambda expressions in memory. Each database
 * test clears the IV_IB_TransferenciaParaCliente table, seeds one row with the raw
 * IBancoDeDadosParaTeste helper, and calls one repository method. It then reads the result back,
 * through the repository or the helper, and compares every field with
 * ValidarTransferenciaParaCliente. These tests all depend on that one table holding exactly the
 * rows they put there, so they must not overlap in time. The tests after the Banco de Dados region
 * use no database: they compile each filter's expression and run it over a fixed list.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes.Filtros;
using LinqToDB;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes.TransferenciasParaClientes;

/// <summary>
/// xUnit runs the tests of one named collection one at a time. Every test here clears and reseeds
/// the same table, so they rely on that serial order; a test in another collection touching this
/// table could run alongside them.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasTransferenciaParaCliente
{
    /// <summary>
    /// Repository under test, resolved from the fixture's container so the tests exercise the
    /// registered implementation and its mapping.
    /// </summary>
    private readonly ITodasAsTransferenciaParaCliente _todasAsTransferenciaParaCliente;
    /// <summary>
    /// Raw database helper used to seed, clear and read rows without going through the repository.
    /// Assertions therefore compare repository behaviour against data the repository did not
    /// produce.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _banco;


    /// <summary>
    /// Must name the same table the repository and the entity mapping use. Otherwise seeding and
    /// clearing would hit a different table from the one the repository reads, and the Single
    /// assertions below would fail.
    /// </summary>
    private const string TabelaTransferenciaParaCliente = "IV_IB_TransferenciaParaCliente";

    /// <summary>
    /// xUnit builds a new instance of this class for each test, so these fields are set afresh per
    /// test while the fixture's Provider is reused.
    /// </summary>
    public TesteTodasTransferenciaParaCliente(TesteFixture fixture)
    {
        _todasAsTransferenciaParaCliente = fixture.Provider.GetRequiredService<ITodasAsTransferenciaParaCliente>() ?? throw new Exception("Serviço ITodasAsTransferenciaParaCliente não encontrados");
        // Every test in the first three regions calls LimparTabela on this helper before seeding,
        // so no test depends on rows left by another.
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Seeds one row through the raw helper, not the repository, so repository reads are checked
    /// against data the repository did not write. The defaults give a Gerado status and Gerado
    /// situation row, which the filter tests below rely on.
    /// </summary>
    private TransferenciaParaCliente IncluirTransferenciaParaCliente(
        BoletoStatus status = BoletoStatus.Gerado, BoletoSituacao situacao = BoletoSituacao.Gerado)
    {
        // The seed data comes as a dictionary of column values, built with the requested status
        // and situation, and is written directly to the table.
        var dictTransferenciaParaCliente = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaClienteParaTeste(status, situacao);
        _banco.Inserir(TabelaTransferenciaParaCliente, dictTransferenciaParaCliente);
        // Single() throws unless the table holds exactly one row. That is why every caller clears
        // the table first and seeds only once per test. The returned object carries the
        // database-assigned Id, which the repository lookups below use.
        return _banco.ObterTodos<TransferenciaParaCliente>().Single();
    }


    #region Repositório

        /// <summary>
        /// Round-trips through ObterPor(id): the row seeded by the helper must come back from the
        /// repository with every field equal.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_pelo_id()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(transferencia.Id);
            Assert.NotNull(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco);
        }

        /// <summary>
        /// Pins the current behaviour of the NrTransferencia overload. The call must fail with a
        /// LinqToDBException whose message mentions NrTransferencia, rather than return a row. A
        /// change that makes this lookup succeed will break this test.
        /// </summary>
        [Fact]
        public void Deve_lancar_excecao_ao_obter_transferencia_para_cliente_pelo_numero_de_transferencia()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Assert.Throws also fails if a different exception type is raised, including a
            // subclass, so the exact LinqToDBException type is part of what is checked.
            var exception = Assert.Throws<LinqToDBException>(() => _todasAsTransferenciaParaCliente.ObterPor(transferencia.NrTransferencia));
            Assert.Contains("NrTransferencia", exception.Message);
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_uma_lista_de_ids()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Passes a one-element id list; with one seeded row, exactly one result must come
            // back, matching it field for field.
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor([transferencia.Id]);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_nao_cancelada()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // The default seed has Gerado situation, so this test requires that a Gerado row
            // counts as not cancelled and is the only row returned.
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterTransferenciaNaoCancelada();
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_incluir_uma_transferencia_para_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            // Builds an entity in memory instead of seeding, because this test checks that Incluir
            // itself writes the row.
            var transferenciaParaCliente = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciaParaCliente();
            // Incluir returns the generated key. The assertion below requires it to be positive,
            // so a zero or negative return is treated as a failed insert.
            var id = _todasAsTransferenciaParaCliente.Incluir(transferenciaParaCliente);
            var transferenciaParaClienteBanco = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == id);
            // The in-memory object has no database key until now. Copying the returned id onto it
            // lets the full field comparison check Id along with the other columns.
            transferenciaParaCliente.Id = id;
            Assert.True(id > 0);
            Assert.NotNull(transferenciaParaClienteBanco);
            ValidarTransferenciaParaCliente(transferenciaParaCliente, transferenciaParaClienteBanco);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_uma_lista_de_transferencia_para_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Only Finalidade is changed. The full comparison after the update then shows both
            // that the change was stored and that Atualizar left every other column as seeded.
            transferencia.Finalidade = "Finalidade atualizada";
            _todasAsTransferenciaParaCliente.Atualizar([transferencia]);
            var transfAtualizada = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == transferencia.Id);
            ValidarTransferenciaParaCliente(transferencia, transfAtualizada);
        }

        [Fact]
        public void Deve_ser_possivel_remover_uma_lista_de_transferencia_para_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            _todasAsTransferenciaParaCliente.Remover([transferencia]);
            // After Remover, the helper's ObterPor must return null for the old id; the assertion
            // relies on a missing row giving null rather than an exception.
            var transfRemovida = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == transferencia.Id);
            Assert.Null(transfRemovida);
        }

        [Fact]
        public void Deve_ser_possivel_remover_por_uma_transferencia_para_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Same check as the list removal, but through RemoverPor with the entity itself.
            _todasAsTransferenciaParaCliente.RemoverPor(transferencia);
            var transfRemovida = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == transferencia.Id);
            Assert.Null(transfRemovida);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_a_situacao_de_uma_lista_de_transferencia_para_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Updates the situation by id list rather than by entity. The expected object is then
            // given the same situation locally, so the comparison shows that only the situation
            // changed in the stored row.
            _todasAsTransferenciaParaCliente.AtualizarSituacao([transferencia.Id], BoletoSituacao.Agendado);
            var transfRemovida = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == transferencia.Id);
            transferencia.SituacaoEnum = BoletoSituacao.Agendado;
            ValidarTransferenciaParaCliente(transferencia, transfRemovida);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_a_situacao_de_processamento_de_uma_transferencia_para_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // This method takes the situation as an int, so the enum is cast. The expected object
            // is set to the matching enum value before comparing.
            _todasAsTransferenciaParaCliente.AtualizarSituacaoDeProcessamento(transferencia.Id, (int)BoletoSituacao.EmProcessamento);
            var transfRemovida = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == transferencia.Id);
            transferencia.SituacaoEnum = BoletoSituacao.EmProcessamento;
            ValidarTransferenciaParaCliente(transferencia, transfRemovida);
        }

        [Fact]
        public void Deve_ser_possivel_obter_os_campos_da_transferencia_para_cliente_e_valor()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Reads the entity's fields into a dictionary keyed by field name. The test checks the
            // dictionary is not empty and that the CodigoCliente entry holds the seeded client
            // code.
            var dicionario = _todasAsTransferenciaParaCliente.ObterCamposDaTransferenciaParaClienteEValor(transferencia);
            Assert.NotEmpty(dicionario);
            // C000001 must equal the client code written by the seed data, the same code the
            // client filter test below searches for.
            Assert.Equal("C000001", dicionario["CodigoCliente"]);
        }
        #endregion


        #region Filtro

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_codigo_cliente()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            // Filters by the client code the seed data writes. Exactly one match is expected
            // because the table holds only the seeded row.
            var filtro = new FiltraTransferenciaParaClientePorCodigoCliente
            {
                CodigoCliente = "C000001"
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_contrato()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            var filtro = new FiltraTransferenciaParaClientePorContrato()
            {
                ContratosCodigo = [30]
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_data_de_lancamento()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            var filtro = new FiltraTransferenciaParaClientePorDataDeLancamento()
            {
                DataDeInicio = DateTime.Today,
                DataDeTermino = DateTime.Today.AddDays(5),
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_data_de_pagamento()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();

            var filtro = new FiltraTransferenciaParaClientePorDataPagamento()
            {
                DataDeInicio = DateTime.Today,
                DataDeTermino = DateTime.Today
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_ids()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();

            var filtro = new FiltraTransferenciaParaClientePorIds()
            {
                ListaDeIds = [transferencia.Id]
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_protocolo_de_pagamento_online()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();

            var filtro = new FiltraTransferenciaParaClientePorProtocoloPagamentoOnline()
            {
                Protocolos = ["PROTO-TPC-001"]
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_situacao()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();

            // Situation 1 and status 1 (below) must equal the values stored for the default Gerado
            // situation and Gerado status seeded by IncluirTransferenciaParaCliente.
            var filtro = new FiltraTransferenciaParaClientePorSituacao()
            {
                ListaDeSituacao = [1]
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_status()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();

            var filtro = new FiltraTransferenciaParaClientePorStatus()
            {
                ListaDeStatus = [1]
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_transferencia_para_cliente_por_filtro_de_vencimento()
        {
            _banco.LimparTabela(TabelaTransferenciaParaCliente);
            var transferencia = IncluirTransferenciaParaCliente();
            var filtro = new FiltraTransferenciaParaClientePorVencimento()
            {
                DataDeInicio = DateTime.Today,
                DataDeTermino = DateTime.Today.AddDays(5),
            };
            var objetoDoBanco = _todasAsTransferenciaParaCliente.ObterPor(filtro);
            Assert.Single(objetoDoBanco);
            ValidarTransferenciaParaCliente(transferencia, objetoDoBanco.First());
        }
        #endregion

        #region Banco de Dados

            /// <summary>
            /// This test and the next exercise the helper itself, which every repository test above
            /// depends on for seeding and for reading results back.
            /// </summary>
            [Fact]
            public void Deve_ser_possivel_obter_transferencia_para_cliente_do_banco()
            {
                _banco.LimparTabela(TabelaTransferenciaParaCliente);
                var transferencia = IncluirTransferenciaParaCliente();
                var objetosDoBanco = _banco.ObterTodos<TransferenciaParaCliente>();
                Assert.Single(objetosDoBanco);
                ValidarTransferenciaParaCliente(transferencia, objetosDoBanco.First());
            }

            [Fact]
            public void Deve_ser_possivel_obter_transferencia_para_cliente_do_banco_por_id()
            {
                _banco.LimparTabela(TabelaTransferenciaParaCliente);
                var transferencia = IncluirTransferenciaParaCliente();
                // Checks that the helper's predicate lookup finds the seeded row by id; the
                // repository tests use the same call to read rows after writes.
                var objetoDoBanco = _banco.ObterPor<TransferenciaParaCliente>(x => x.Id == transferencia.Id);
                Assert.NotNull(objetoDoBanco);
                ValidarTransferenciaParaCliente(transferencia, objetoDoBanco);
            }

        #endregion


        #region Filtro

             /// <summary>
             /// These filter tests touch no database: the filter's expression is compiled to a
             /// delegate and run with LINQ to Objects over a fixed list of entities with ids 1 to
             /// 3.
             /// </summary>
             [Fact]
            public void FiltraTransferenciaParaClientePorDataDeLancamento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
            {
                var lista = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciasParaTesteDeFiltro();

                var filtro = new FiltraTransferenciaParaClientePorDataDeLancamento
                {
                    DataDeTermino = DateTime.Today
                };

                var resultadoLista = lista
                    .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                    .ToList();

                // With only an upper bound, ids 1 and 3 pass and id 2 is excluded. Together with
                // the start-only case below, this means id 1 satisfies both one-sided bounds, id 2
                // only the lower and id 3 only the upper.
                Assert.Equal(2, resultadoLista.Count);
                // Each match is compared with its source item, so the filter must select items
                // without altering them.
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 1), resultadoLista.Single(t => t.Id == 1));
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 3), resultadoLista.Single(t => t.Id == 3));
            }

            [Fact]
            public void FiltraTransferenciaParaClientePorDataDeLancamento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
            {
                var lista = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciasParaTesteDeFiltro();

                var filtro = new FiltraTransferenciaParaClientePorDataDeLancamento
                {
                    DataDeInicio = DateTime.Today
                };

                var resultadoLista = lista
                    .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                    .ToList();

                // With only a lower bound, ids 1 and 2 pass and id 3 is excluded, the mirror image
                // of the end-only case.
                Assert.Equal(2, resultadoLista.Count);
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 1), resultadoLista.Single(t => t.Id == 1));
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 2), resultadoLista.Single(t => t.Id == 2));
            }

            [Fact]
            public void FiltraTransferenciaParaClientePorDataDeLancamento_deve_retornar_nulo_quando_sem_nenhuma_data()
            {
                var filtro = new FiltraTransferenciaParaClientePorDataDeLancamento();

                var expressao = filtro.ObterExpressaoLambdaParaFiltro();

                // With neither date set the filter produces no expression at all, rather than one
                // that matches everything. A caller applying it must therefore handle null.
                Assert.Null(expressao);
            }

            #endregion

            #region FiltraTransferenciaParaClientePorDataPagamento

            [Fact]
            public void FiltraTransferenciaParaClientePorDataPagamento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
            {
                // The payment date tests expect the same id sets as the launch date tests, so the
                // shared list must arrange its payment dates around today in the same way.
                var lista = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciasParaTesteDeFiltro();

                var filtro = new FiltraTransferenciaParaClientePorDataPagamento
                {
                    DataDeTermino = DateTime.Today
                };

                var resultadoLista = lista
                    .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                    .ToList();

                // End-only payment filter: ids 1 and 3 must pass, so id 2's payment date has to
                // fall after today.
                Assert.Equal(2, resultadoLista.Count);
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 1), resultadoLista.Single(t => t.Id == 1));
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 3), resultadoLista.Single(t => t.Id == 3));
            }

            [Fact]
            public void FiltraTransferenciaParaClientePorDataPagamento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
            {
                var lista = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciasParaTesteDeFiltro();

                var filtro = new FiltraTransferenciaParaClientePorDataPagamento
                {
                    DataDeInicio = DateTime.Today
                };

                var resultadoLista = lista
                    .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                    .ToList();

                // Start-only payment filter: ids 1 and 2 must pass, so id 3's payment date has to
                // fall before today.
                Assert.Equal(2, resultadoLista.Count);
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 1), resultadoLista.Single(t => t.Id == 1));
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 2), resultadoLista.Single(t => t.Id == 2));
            }

            [Fact]
            public void FiltraTransferenciaParaClientePorDataPagamento_deve_retornar_nulo_quando_sem_nenhuma_data()
            {
                var filtro = new FiltraTransferenciaParaClientePorDataPagamento();

                var expressao = filtro.ObterExpressaoLambdaParaFiltro();

                // As with the launch date filter, an empty payment filter yields no expression
                // rather than a match-all one.
                Assert.Null(expressao);
            }

            #endregion

            #region FiltraTransferenciaParaClientePorVencimento

            [Fact]
            public void FiltraTransferenciaParaClientePorVencimento_deve_filtrar_apenas_ate_a_data_de_termino_quando_sem_data_de_inicio()
            {
                // The due date tests reuse the same list and expect the same ids. Changing the
                // dates of one item in the shared data can therefore break all three date filter
                // regions at once.
                var lista = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciasParaTesteDeFiltro();

                var filtro = new FiltraTransferenciaParaClientePorVencimento
                {
                    DataDeTermino = DateTime.Today
                };

                var resultadoLista = lista
                    .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                    .ToList();

                // End-only due date filter: ids 1 and 3 pass, as in the other two date filters.
                Assert.Equal(2, resultadoLista.Count);
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 1), resultadoLista.Single(t => t.Id == 1));
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 3), resultadoLista.Single(t => t.Id == 3));
            }

            [Fact]
            public void FiltraTransferenciaParaClientePorVencimento_deve_filtrar_apenas_a_partir_da_data_de_inicio_quando_sem_data_de_termino()
            {
                var lista = DadosDeTransferenciaParaClienteParaTeste.ObterTransferenciasParaTesteDeFiltro();

                var filtro = new FiltraTransferenciaParaClientePorVencimento
                {
                    DataDeInicio = DateTime.Today
                };

                var resultadoLista = lista
                    .Where(filtro.ObterExpressaoLambdaParaFiltro()!.Compile())
                    .ToList();

                // Start-only due date filter: ids 1 and 2 pass, as in the other two date filters.
                Assert.Equal(2, resultadoLista.Count);
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 1), resultadoLista.Single(t => t.Id == 1));
                ValidarTransferenciaParaCliente(lista.Single(t => t.Id == 2), resultadoLista.Single(t => t.Id == 2));
            }

            [Fact]
            public void FiltraTransferenciaParaClientePorVencimento_deve_retornar_nulo_quando_sem_nenhuma_data()
            {
                var filtro = new FiltraTransferenciaParaClientePorVencimento();

                var expressao = filtro.ObterExpressaoLambdaParaFiltro();

                // An empty due date filter also yields null, so all three date filters share this
                // rule.
                Assert.Null(expressao);
            }

            #endregion
    
        
        /// <summary>
        /// Compares the entity field by field with Assert.Equal and stops at the first mismatch,
        /// naming the values that differ. Status, situation and transfer type are checked in both
        /// their raw and enum forms, so the two must stay consistent. A property added to the
        /// entity is not covered until a line is added here.
        /// </summary>
        private static void ValidarTransferenciaParaCliente(TransferenciaParaCliente objetoEsperado, TransferenciaParaCliente objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
            Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
            Assert.Equal(objetoEsperado.DataTransferencia, objetoDoBanco.DataTransferencia);
            Assert.Equal(objetoEsperado.CodigoCliente, objetoDoBanco.CodigoCliente);
            Assert.Equal(objetoEsperado.NomeCliente, objetoDoBanco.NomeCliente);
            Assert.Equal(objetoEsperado.ContratoOrigem, objetoDoBanco.ContratoOrigem);
            Assert.Equal(objetoEsperado.ValorDaTransferencia, objetoDoBanco.ValorDaTransferencia);
            Assert.Equal(objetoEsperado.TipoDeTransfrencia, objetoDoBanco.TipoDeTransfrencia);
            Assert.Equal(objetoEsperado.TiposDeTransferenciaEnum, objetoDoBanco.TiposDeTransferenciaEnum);
            Assert.Equal(objetoEsperado.FormaDePagamentoBanco, objetoDoBanco.FormaDePagamentoBanco);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.StatusEnum, objetoDoBanco.StatusEnum);
            Assert.Equal(objetoEsperado.Situacao, objetoDoBanco.Situacao);
            Assert.Equal(objetoEsperado.SituacaoEnum, objetoDoBanco.SituacaoEnum);
            Assert.Equal(objetoEsperado.Finalidade, objetoDoBanco.Finalidade);
            Assert.Equal(objetoEsperado.ValorPorExtenso, objetoDoBanco.ValorPorExtenso);
            Assert.Equal(objetoEsperado.AutenticacaoDoPagamento, objetoDoBanco.AutenticacaoDoPagamento);
            Assert.Equal(objetoEsperado.NossoNumeroBanco, objetoDoBanco.NossoNumeroBanco);
            Assert.Equal(objetoEsperado.DataDoPagamento, objetoDoBanco.DataDoPagamento);
            Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
            Assert.Equal(objetoEsperado.QuantidadeAssinaturas, objetoDoBanco.QuantidadeAssinaturas);
            Assert.Equal(objetoEsperado.ProtocoloPagamentoOnline, objetoDoBanco.ProtocoloPagamentoOnline);
            Assert.Equal(objetoEsperado.DataCriacaoPagamento, objetoDoBanco.DataCriacaoPagamento);
            Assert.Equal(objetoEsperado.Usuario, objetoDoBanco.Usuario);
            Assert.Equal(objetoEsperado.TipoChavePix, objetoDoBanco.TipoChavePix);
            Assert.Equal(objetoEsperado.ChavePix, objetoDoBanco.ChavePix);
            Assert.Equal(objetoEsperado.TxIdPix, objetoDoBanco.TxIdPix);
            Assert.Equal(objetoEsperado.CodigoTransferenciaSap, objetoDoBanco.CodigoTransferenciaSap);
            Assert.Equal(objetoEsperado.ItemDeFormulario, objetoDoBanco.ItemDeFormulario);
        }
}
