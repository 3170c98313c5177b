/*
 * Integration tests for the ITodosOsContratos contract repository, run against a real test
 * database. Every test follows the same order: wipe the branch-link and contract tables, insert
 * one or two contracts built by the test data factory, call one repository method, then read the
 * result back. Reads go either through the repository itself or straight through
 * IBancoDeDadosParaTeste, and results are compared with ValidarContrato. The database is the only
 * state the tests share, so each test depends on clearing it first and on tests in the collection
 * not running at the same time.
 */
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos.FiliaisDoContratoDePagamento;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another, not in parallel.
    /// Every test here deletes and refills the same tables, so running it alongside other
    /// repository or migration tests in this collection would mix their rows and break the
    /// single-item and empty-list assertions.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsContratos
    {
        /// <summary>
        /// Repository under test. It is resolved from the fixture's service provider, so it is
        /// whatever implementation the fixture registers.
        /// </summary>
        private readonly ITodosOsContratos _todosOsContratos;
        /// <summary>
        /// Helper for direct table access: clearing, raw inserts and lookups. Tests use it to check
        /// writes without relying on the repository's own read methods.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Table names given to the helper for clearing and raw inserts. If they stop matching the
        /// tables the repository actually uses, clearing no longer isolates the tests, and counts
        /// such as Assert.Single start failing at random.
        /// </summary>
        private const string TabelaContrato = "IV_IB_ContratoDePagamento";
        private const string TabelaFilialDoContrato = "IV_IB_FilialDoContratoDePagamento";

        /// <summary>
        /// xUnit creates a new instance of the class for each test method, so both services are
        /// resolved again for every test from the provider the fixture exposes.
        /// </summary>
        public TesteTodosOsContratos(TesteFixture fixture)
        {
            _todosOsContratos = fixture.Provider.GetRequiredService<ITodosOsContratos>() ?? throw new Exception("Serviço ITodosOsContratos não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        /// <summary>
        /// Clears the branch-link table before the contract table. Rows in the branch-link table
        /// carry a contract code, as the combined branch-filter test shows when it inserts one.
        /// Clearing in this order means no branch row is left pointing at a contract that was just
        /// deleted.
        /// </summary>
        private void LimparTabelas()
        {
            _banco.LimparTabela(TabelaFilialDoContrato);
			_banco.LimparTabela(TabelaContrato);
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_contratos()
        {
            // The table must start empty, because Assert.Single below would also count contracts
            // left behind by earlier tests.
            LimparTabelas();
            
            // The contract is built with code 0 and the tests rely on Incluir to return the stored
            // code. This pattern repeats in every test that inserts a contract.
            ContratoBancarioDePagamento contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            _todosOsContratos.Incluir(contrato);

            List<ContratoBancarioDePagamento> contratos = _todosOsContratos.ObterTodos();

            Assert.Single(contratos);
            var contratoObtido = contratos.First();
            
            // ValidarContrato does not compare DescricaoComContaEBanco, so this line is what
            // checks that reading through ObterTodos fills it.
            Assert.NotNull(contratoObtido.DescricaoComContaEBanco);
            ValidarContrato(contrato, contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_pelo_codigo()
        {
            LimparTabelas();

            ContratoBancarioDePagamento contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            // The code returned by Incluir is the only link to the stored row. ObterPor and the
            // equality check below both use that code, not the code 0 on the object that was
            // built.
            int codigo = _todosOsContratos.Incluir(contrato);
            var contratoObtido = _todosOsContratos.ObterPor(codigo);
            
            Assert.NotNull(contratoObtido);
            // ValidarContrato does not compare Codigo, so the code is checked on its own here.
            Assert.Equal(codigo, contratoObtido.Codigo);
            ValidarContrato(contrato, contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_incluir_um_contrato()
        {
            LimparTabelas();

            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            int codigo = _todosOsContratos.Incluir(contratoEsperado);
            // Reads straight from the table through the helper, so the insert is checked without
            // depending on the repository's own read mapping.
            var contratoObtido = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == codigo);
            
            // A positive code shows that Incluir returned a generated key, not the 0 the contract
            // was built with.
            Assert.True(codigo > 0);
            ValidarContrato(contratoEsperado, contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_um_contrato()
        {
            LimparTabelas();

            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            // The returned code is written back onto the object because Atualizar identifies the
            // row by contract.Codigo. With code 0 left in place, the update would not reach the
            // stored row and the lookup below would not find it.
            contrato.Codigo = _todosOsContratos.Incluir(contrato);
            
            // Only Descricao changes. Because ValidarContrato compares every mapped field, it also
            // checks that the update left the other fields matching what was inserted.
            contrato.Descricao = "Contrato Atualizado";
            _todosOsContratos.Atualizar(contrato);

            var contratoObtido = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == contrato.Codigo);

            ValidarContrato(contrato, contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_remover_um_contrato()
        {
            LimparTabelas();

            var codigo = _todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1));
            
            // Removal is by code alone, with no contract object.
            _todosOsContratos.Remover(codigo);

            var contratoObtido = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == codigo);

            // A null result from the helper's lookup means no row with this code is left.
            Assert.Null(contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_contratos_por_uma_lista_de_codigos()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            var codigo = _todosOsContratos.Incluir(contratoEsperado);

            // Array overload of ObterPor. The predicate form of Assert.Single requires the
            // inserted code to appear exactly once in the result, so a duplicated row would also
            // fail the test.
            var contratoObtido = _todosOsContratos.ObterPor(new[] { codigo });

            Assert.Single(contratoObtido, c => c.Codigo == codigo);

            ValidarContrato(contratoEsperado, contratoObtido.First(c => c.Codigo == codigo));
        }

        [Fact]
        public void Deve_retornar_lista_vazia_ao_obter_contratos_por_array_de_codigos_vazio()
        {
            LimparTabelas();

            // An empty list of codes must give an empty result, not an error and not every
            // contract. Callers may pass an empty selection straight through.
            var contratoObtido = _todosOsContratos.ObterPor(Array.Empty<int>());

            Assert.Empty(contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_contrato_padrao()
        {
            LimparTabelas();
            // contratoPadrao: true marks this as the default contract that ObterPadrao is expected
            // to return.
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, contratoPadrao: true);
            _todosOsContratos.Incluir(contratoEsperado);

            var contratoObtido = _todosOsContratos.ObterPadrao();

            Assert.NotNull(contratoObtido);
            ValidarContrato(contratoEsperado, contratoObtido);
        }

        [Fact]
        public void Deve_retornar_nulo_ao_obter_contrato_padrao_quando_nao_existir()
        {
            LimparTabelas();
            // The contract is built without the default flag, so the table holds a contract but
            // none is the default. ObterPadrao must then return null, not the only contract there
            // is.
            _todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1));
            
            var contratoObtido = _todosOsContratos.ObterPadrao();

            Assert.Null(contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_contratos_que_processam_retorno_pelo_servico()
        {
            LimparTabelas();
            // Only the processaRetornoPeloServico flag differs from the basic test data. It is
            // what makes the contract show up in ObterTodosQueProcessaRetornoPeloServico.
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, processaRetornoPeloServico: true);
            _todosOsContratos.Incluir(contratoEsperado);

            var contratoObtido = _todosOsContratos.ObterTodosQueProcessaRetornoPeloServico();

            Assert.Single(contratoObtido);
            // The exact string checked below starts with the description and the bank code "001"
            // passed in this call. The two numbers after the bank code are not passed here, so
            // they come from the factory's defaults. Changing those defaults, or how
            // DescricaoComContaEBanco is put together, breaks this assertion.
            ValidarContrato(contratoEsperado, contratoObtido.First());
            // The service's log lines name the contract by this description.
            Assert.Equal("Contrato Teste (001 - 6789 / 12345)", contratoObtido.First().DescricaoComContaEBanco);
        }

        [Fact]
        public void Deve_retornar_lista_vazia_ao_obter_contratos_que_processam_retorno_pelo_servico_quando_nao_ha_nenhum()
        {
            LimparTabelas();
            // Without processaRetornoPeloServico the query must come back empty, even though a
            // contract exists.
            _todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1));
            
            var contratoObtido = _todosOsContratos.ObterTodosQueProcessaRetornoPeloServico();

            Assert.Empty(contratoObtido);
        }

		[Fact]
        public void Deve_ser_possivel_obter_contratos_por_filial()
        {
            LimparTabelas();
			// Branch 7 differs from the branch 1 used elsewhere, so finding the contract shows
			// that the branch value in the query is what selects it.
			var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 7);
            _todosOsContratos.Incluir(contratoEsperado);

            var contratoObtido = _todosOsContratos.ObterPorFilial(filialSelecionada: 7);

            Assert.Single(contratoObtido);
            ValidarContrato(contratoEsperado, contratoObtido.First());
        }

        [Fact]
        public void Deve_retornar_lista_vazia_ao_obter_contratos_por_filial_quando_nao_ha_nenhum()
        {
            LimparTabelas();
			_todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1));
            
            // No contract belongs to branch 999, so the result must be an empty list rather than
            // null.
            var contratoObtido = _todosOsContratos.ObterPorFilial(filialSelecionada: 999);

            Assert.Empty(contratoObtido);
        }


        [Fact]
        public void Deve_ser_possivel_obter_contratos_que_processam_retorno_de_dda_pelo_servico()
        {
            LimparTabelas();
			// utilizarServicoAutomatizacaoDda: true is the only difference from the basic test
			// data. It is the flag ObterTodosQueProcessaRetornoDdaPeloServico is expected to
			// select on.
			var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, utilizarServicoAutomatizacaoDda: true);
            _todosOsContratos.Incluir(contratoEsperado);

            var contratoObtido = _todosOsContratos.ObterTodosQueProcessaRetornoDdaPeloServico();

            Assert.Single(contratoObtido);
            ValidarContrato(contratoEsperado, contratoObtido.First());
        }

        [Fact]
        public void Deve_retornar_lista_vazia_ao_obter_contratos_que_processam_retorno_de_dda_pelo_servico_quando_nao_ha_nenhum()
        {
            LimparTabelas();
			// A contract without the DDA service flag must not be returned, so the query comes
			// back empty.
			_todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1));
            
            var contratoObtido = _todosOsContratos.ObterTodosQueProcessaRetornoDdaPeloServico();

            Assert.Empty(contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_obter_contratos_por_certificado_api()
        {
            LimparTabelas();
            // The certificate is set to 55, and the same number is passed to ObterTodosPor below.
            // The int overload of ObterTodosPor selects contracts by CertificadoApi.
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, certificadoApi: 55);
            _todosOsContratos.Incluir(contratoEsperado);

            var contratoObtido = _todosOsContratos.ObterTodosPor(55);

            Assert.Single(contratoObtido);
            ValidarContrato(contratoEsperado, contratoObtido.First());
        }

        [Fact]
        public void Deve_indicar_que_existem_contratos_com_certificado()
        {
            LimparTabelas();
			_todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, certificadoApi: 77));
            
            // Returns a bool rather than the contracts. Certificate 77 matches the contract
            // inserted above, so the result must be true.
            var contratoObtido = _todosOsContratos.ExistemContratosComCertificado(77);

            Assert.True(contratoObtido);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_os_dados_da_api()
        {
            LimparTabelas();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            contrato.Codigo = _todosOsContratos.Incluir(contrato);

			// Changes the API token, refresh token, token validity and third authentication key
			// after the insert. AtualizarDadosApi must write all four, and ValidarContrato checks
			// them along with the unchanged fields.
			contrato.TokenApi = "novo-token";
            contrato.RefreshTokenApi = "novo-refresh";
            // DateTime.Today has no time-of-day part. ValidarContrato's exact comparison of
            // ValidadeTokenApi therefore does not depend on how precisely the database column
            // stores time.
            contrato.ValidadeTokenApi = DateTime.Today.AddDays(1);
            contrato.ChaveAutenticacao3Api = "nova-chave";

            _todosOsContratos.AtualizarDadosApi(contrato);
            var contratoAtualizado = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == contrato.Codigo);

            ValidarContrato(contrato, contratoAtualizado);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_o_sequencial_da_api()
        {
            LimparTabelas();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            contrato.Codigo = _todosOsContratos.Incluir(contrato);
            // SequencialPagamentoOnline changes from the factory value to 99.
            // AtualizarSquencialApi must store it.
            contrato.SequencialPagamentoOnline = 99;

            _todosOsContratos.AtualizarSquencialApi(contrato);
            var contratoAtualizado = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == contrato.Codigo);

            ValidarContrato(contrato, contratoAtualizado);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_o_sequencial_de_pagamento_online()
        {
            LimparTabelas();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            contrato.Codigo = _todosOsContratos.Incluir(contrato);
			// This uses the same property as the previous test, with 101, but goes through
			// AtualizarSequencialPagamentoOnline. Both methods must persist
			// SequencialPagamentoOnline.
			contrato.SequencialPagamentoOnline = 101;

			_todosOsContratos.AtualizarSequencialPagamentoOnline(contrato);
			var contratoAtualizado = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == contrato.Codigo);

			ValidarContrato(contrato, contratoAtualizado);
		}

        [Fact]
        public void Deve_ser_possivel_atualizar_a_sequencia_da_remessa()
        {
            LimparTabelas();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            contrato.Codigo = _todosOsContratos.Incluir(contrato);
			// SequencialDaProximaRemessa is set to 55. AtualizarSequenciaRemessa must store it
			// without changing the other compared fields.
			contrato.SequencialDaProximaRemessa = 55;

			_todosOsContratos.AtualizarSequenciaRemessa(contrato);
			var contratoAtualizado = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == contrato.Codigo);

			ValidarContrato(contrato, contratoAtualizado);
		}

        [Fact]
        public void Deve_ser_possivel_atualizar_os_dados_da_api_de_dda()
        {
            LimparTabelas();
            var contrato = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            contrato.Codigo = _todosOsContratos.Incluir(contrato);

			// These are the DDA counterparts of the API fields. The token, refresh token,
			// validity, last record number and third key all change, and AtualizarDadosDdaApi must
			// write all five.
			contrato.DdaTokenApi = "novo-dda-token";
            contrato.DdaRefreshTokenApi = "novo-dda-refresh";
            contrato.DdaValidadeTokenApi = DateTime.Today.AddDays(1);
            contrato.DdaNrUltimoRegistroApi = "999";
            contrato.DdaChaveAutenticacao3Api = "nova-dda-chave";

            _todosOsContratos.AtualizarDadosDdaApi(contrato);
            var contratoAtualizado = _banco.ObterPor<ContratoBancarioDePagamento>(x => x.Codigo == contrato.Codigo);

            ValidarContrato(contrato, contratoAtualizado);
        }
        
        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_codigos_de_banco()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            _todosOsContratos.Incluir(contratoEsperado);

            // The filter takes a list of bank codes. Listing only "001" must match the contract
            // inserted with that bank code.
            var filtro = new FiltraContratoBancarioDePagamentoPorCodigosBancos { CodigosBancos = new List<string> { "001" } };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_descricao()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Filtro Descricao", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            _todosOsContratos.Incluir(contratoEsperado);

            // "Filtro Descricao" is only part of the stored description "Contrato Filtro
            // Descricao". A single match here shows that the description filter matches on part of
            // the text, not on equality.
            var filtro = new FiltraContratoBancarioDePagamentoPorDescricao { Descricao = "Filtro Descricao" };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_filial()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 3);
            _todosOsContratos.Incluir(contratoEsperado);

            // The contract is stored for branch 3, and the filter lists branch 3. The filter takes
            // a list, so several branches can be requested at once.
            var filtro = new FiltraContratoBancarioDePagamentoPorFilial { CodigoFilial = new List<int> { 3 } };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_habilitar_webhook()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, habilitarWebHook: true);
            _todosOsContratos.Incluir(contratoEsperado);

            // Selects on the HabilitarWebHook flag. The contract was built with habilitarWebHook:
            // true, so it must be returned.
            var filtro = new FiltraContratoBancarioDePagamentoPorHabilitarWebHook { HabilitarWebHook = true };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_pagamento_online_api()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, pagamentoOnlineApi: true);
            _todosOsContratos.Incluir(contratoEsperado);

            // Selects on PagamentoOnlineApi. The contract was built with pagamentoOnlineApi: true.
            var filtro = new FiltraContratoBancarioDePagamentoPorPagamentoOnlineApi { PagamentoOnlineApi = true };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_processamento_de_remessa_automatico()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1, processamentoRemessaAutomatico: true);
            _todosOsContratos.Incluir(contratoEsperado);

            // The filter's EnvioApiGeracaoRemessaServico flag is expected to select the contract
            // built with processamentoRemessaAutomatico: true. The two names differ, but this test
            // ties them together.
            var filtro = new FiltraContratoBancarioDePagamentoPorProcessamentoRemessaAutomatico { EnvioApiGeracaoRemessaServico = true };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contrato_por_filtro_de_status_ativo()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            _todosOsContratos.Incluir(contratoEsperado);

            // Ativo = true keeps the contract built from the basic test data. This only passes if
            // the factory leaves Inativo unset by default.
            var filtro = new FiltraContratoBancarioDePagamentoPorStatus { Ativo = true };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Nao_deve_filtrar_quando_filtro_de_status_for_inativo()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            _todosOsContratos.Incluir(contratoEsperado);

            // Ativo = false does not mean "only inactive contracts". The active contract is still
            // returned, so a false status filter adds no restriction.
            var filtro = new FiltraContratoBancarioDePagamentoPorStatus { Ativo = false };
            var resultado = _todosOsContratos.ObterPor(filtro);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperado, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contratos_combinando_filtro_de_codigos_de_banco_e_de_status()
        {
            LimparTabelas();
            var contratoEsperadoAtivo = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 1);
            _todosOsContratos.Incluir(contratoEsperadoAtivo);
            // A second contract with bank 237 is added. The expected single result is the 001
            // contract, so ObterPor must apply the bank and status filters together, and the bank
            // filter must exclude the 237 contract.
            _todosOsContratos.Incluir(DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "237", paisDoBanco: "BRA", codigoDaFilial: 1));

            var filtroBanco = new FiltraContratoBancarioDePagamentoPorCodigosBancos { CodigosBancos = new List<string> { "001" } };
            var filtroStatus = new FiltraContratoBancarioDePagamentoPorStatus { Ativo = true };
            var resultado = _todosOsContratos.ObterPor(filtroBanco, filtroStatus);

            Assert.Single(resultado);
            ValidarContrato(contratoEsperadoAtivo, resultado.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_contratos_combinando_filtro_de_filial_com_outro_filtro()
        {
            LimparTabelas();
            var contratoEsperado = DadosDeContratoBancarioDePagamentoParaTeste.ObterContrato(codigo: 0, descricao: "Contrato Teste", codigoDoBanco: "001", paisDoBanco: "BRA", codigoDaFilial: 42);
            // The returned code is needed for the raw branch-link row below and for the result
            // check.
            var contratoCodigo = _todosOsContratos.Incluir(contratoEsperado);
            
            // Adds a row to the branch-link table for this contract and branch 42, directly
            // through the helper. This gives the contract a branch link as well as its own
            // CodigoDaFilial of 42.
            _banco.Inserir(TabelaFilialDoContrato, DadosDeFilialDoContratoDePagamentoParaTeste.ObterFilialDoContratoDados(contratoCodigo, filialId: 42, "Filial Teste", false));

            var filtroFilial = new FiltraContratoBancarioDePagamentoPorFilial { CodigoFilial = new List<int> { 42 } };
            var filtroBanco = new FiltraContratoBancarioDePagamentoPorCodigosBancos { CodigosBancos = new List<string> { "001" } };
            // Branch and bank filters are combined. Assert.Single with a predicate requires the
            // contract to appear exactly once, even though it is linked to branch 42 both through
            // its own field and through the link row.
            var resultado = _todosOsContratos.ObterPor(filtroFilial, filtroBanco);

            Assert.Single(resultado, c => c.Codigo == contratoCodigo);
            ValidarContrato(contratoEsperado, resultado.First(c => c.Codigo == contratoCodigo));
        }

        /// <summary>
        /// Compares an expected contract with one read back, field by field. Codigo and
        /// DescricaoComContaEBanco are not compared. An expected object still holding code 0 can
        /// therefore match a stored row, and tests check the code separately where it matters.
        /// </summary>
        private static void ValidarContrato(ContratoBancarioDePagamento objetoEsperado, ContratoBancarioDePagamento objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
            // DataCadastro is compared exactly, so the stored date must come back with the same
            // value the factory set.
            Assert.Equal(objetoEsperado.DataCadastro, objetoDoBanco.DataCadastro);
            Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
            Assert.Equal(objetoEsperado.CodigoDoBanco, objetoDoBanco.CodigoDoBanco);
            Assert.Equal(objetoEsperado.PaisDoBanco, objetoDoBanco.PaisDoBanco);
            Assert.Equal(objetoEsperado.ContaBancariaId, objetoDoBanco.ContaBancariaId);
            Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
            Assert.Equal(objetoEsperado.AgenciaDigito, objetoDoBanco.AgenciaDigito);
            Assert.Equal(objetoEsperado.ContaCorrente, objetoDoBanco.ContaCorrente);
            Assert.Equal(objetoEsperado.ContaDigito, objetoDoBanco.ContaDigito);
            Assert.Equal(objetoEsperado.ContaOperacao, objetoDoBanco.ContaOperacao);
            Assert.Equal(objetoEsperado.NumeroDoConvenio, objetoDoBanco.NumeroDoConvenio);
            Assert.Equal(objetoEsperado.CodigoDoLayoutDaRemessa, objetoDoBanco.CodigoDoLayoutDaRemessa);
            Assert.Equal(objetoEsperado.SequencialDaProximaRemessa, objetoDoBanco.SequencialDaProximaRemessa);
            Assert.Equal(objetoEsperado.DiretorioPadraoDeRemessa, objetoDoBanco.DiretorioPadraoDeRemessa);
            Assert.Equal(objetoEsperado.TemplateDoNomeDoArquivoDeRemessa, objetoDoBanco.TemplateDoNomeDoArquivoDeRemessa);
            Assert.Equal(objetoEsperado.CodigoDoLayoutDeRetorno, objetoDoBanco.CodigoDoLayoutDeRetorno);
            Assert.Equal(objetoEsperado.DiretorioPadraoDoDeRetorno, objetoDoBanco.DiretorioPadraoDoDeRetorno);
            Assert.Equal(objetoEsperado.PermitirAlterarOcorrenciasNoRetorno, objetoDoBanco.PermitirAlterarOcorrenciasNoRetorno);
            Assert.Equal(objetoEsperado.PrefixoNrDocumento, objetoDoBanco.PrefixoNrDocumento);
            Assert.Equal(objetoEsperado.AgrupaBaixaTipoPag, objetoDoBanco.AgrupaBaixaTipoPag);
            Assert.Equal(objetoEsperado.CodigoDoLayoutDeDda, objetoDoBanco.CodigoDoLayoutDeDda);
            Assert.Equal(objetoEsperado.SequenciaDiariaDoArquivoPorConvenio, objetoDoBanco.SequenciaDiariaDoArquivoPorConvenio);
            Assert.Equal(objetoEsperado.CodigoMovimentoRemessa, objetoDoBanco.CodigoMovimentoRemessa);
            Assert.Equal(objetoEsperado.CodigoDoTipoDeEndereco, objetoDoBanco.CodigoDoTipoDeEndereco);
            Assert.Equal(objetoEsperado.ContratoPadrao,objetoDoBanco.ContratoPadrao);
            Assert.Equal(objetoEsperado.UsarCnpjRaizNoDda, objetoDoBanco.UsarCnpjRaizNoDda);
            Assert.Equal(objetoEsperado.RestringirProjeto, objetoDoBanco.RestringirProjeto);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.FiltroParaArquivoDeRetorno, objetoDoBanco.FiltroParaArquivoDeRetorno);
            Assert.Equal(objetoEsperado.ProcessaRetornoPeloServico, objetoDoBanco.ProcessaRetornoPeloServico);
            Assert.Equal(objetoEsperado.ParametroTransmissao, objetoDoBanco.ParametroTransmissao);
            Assert.Equal(objetoEsperado.NaoBloquearCodigoBarrasSegmentoGoverno, objetoDoBanco.NaoBloquearCodigoBarrasSegmentoGoverno);
            Assert.Equal(objetoEsperado.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela, objetoDoBanco.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela);
            Assert.Equal(objetoEsperado.RestringirFilial, objetoDoBanco.RestringirFilial);
            Assert.Equal(objetoEsperado.NaoBloquearCodigoBarrasSemValor, objetoDoBanco.NaoBloquearCodigoBarrasSemValor);
            Assert.Equal(objetoEsperado.CreditoEmContaRealtime, objetoDoBanco.CreditoEmContaRealtime);
            Assert.Equal(objetoEsperado.NaoBloquearBoletoVencido, objetoDoBanco.NaoBloquearBoletoVencido);
            Assert.Equal(objetoEsperado.CodigoDoCompromisso, objetoDoBanco.CodigoDoCompromisso);
            Assert.Equal(objetoEsperado.ProcessarBaixaIndividualRetorno, objetoDoBanco.ProcessarBaixaIndividualRetorno);
            Assert.Equal(objetoEsperado.ItemDeFormularioPadrao, objetoDoBanco.ItemDeFormularioPadrao);
            Assert.Equal(objetoEsperado.PermitirSomenteUmLoteNaRemessa, objetoDoBanco.PermitirSomenteUmLoteNaRemessa);
            Assert.Equal(objetoEsperado.TipoProcessoAprovacaoPagamento, objetoDoBanco.TipoProcessoAprovacaoPagamento);
            Assert.Equal(objetoEsperado.AtribuirProjetoDocumentoPagamento, objetoDoBanco.AtribuirProjetoDocumentoPagamento);
            Assert.Equal(objetoEsperado.NaoGerarSegmentoB, objetoDoBanco.NaoGerarSegmentoB);
            Assert.Equal(objetoEsperado.PermitirPagamentoRetroativo, objetoDoBanco.PermitirPagamentoRetroativo);
            Assert.Equal(objetoEsperado.ValidarCnpjDaEmpresaVinculoAutomaticoDda, objetoDoBanco.ValidarCnpjDaEmpresaVinculoAutomaticoDda);
            Assert.Equal(objetoEsperado.NaoGerarSegmentoJ52, objetoDoBanco.NaoGerarSegmentoJ52);
            Assert.Equal(objetoEsperado.NaoImportarLotesDdaDeFiliaisNaoCadastradas, objetoDoBanco.NaoImportarLotesDdaDeFiliaisNaoCadastradas);
            Assert.Equal(objetoEsperado.DiretorioPadraoDeDda, objetoDoBanco.DiretorioPadraoDeDda);
            Assert.Equal(objetoEsperado.FiltroParaArquivoDeDda, objetoDoBanco.FiltroParaArquivoDeDda);
            Assert.Equal(objetoEsperado.UtilizarServicoAutomatizacaoDda, objetoDoBanco.UtilizarServicoAutomatizacaoDda);
            Assert.Equal(objetoEsperado.NumeroDiasParaVinculoDda, objetoDoBanco.NumeroDiasParaVinculoDda);
            Assert.Equal(objetoEsperado.VinculoAutomaticoServicoDda, objetoDoBanco.VinculoAutomaticoServicoDda);
            Assert.Equal(objetoEsperado.CodigoCei, objetoDoBanco.CodigoCei);
            Assert.Equal(objetoEsperado.TipoCompromisso, objetoDoBanco.TipoCompromisso);
            // Inativo and DataInativacao are compared as stored. The status filter tests also
            // depend on these factory defaults.
            Assert.Equal(objetoEsperado.Inativo, objetoDoBanco.Inativo);
            Assert.Equal(objetoEsperado.DataInativacao, objetoDoBanco.DataInativacao);
            Assert.Equal(objetoEsperado.PagamentoOnlineApi, objetoDoBanco.PagamentoOnlineApi);
            Assert.Equal(objetoEsperado.TipoAmbienteApi, objetoDoBanco.TipoAmbienteApi);
            Assert.Equal(objetoEsperado.VersaoApi, objetoDoBanco.VersaoApi);
            Assert.Equal(objetoEsperado.ChaveAutenticacao1Api, objetoDoBanco.ChaveAutenticacao1Api);
            Assert.Equal(objetoEsperado.ChaveAutenticacao2Api, objetoDoBanco.ChaveAutenticacao2Api);
            Assert.Equal(objetoEsperado.ChaveAutenticacao3Api, objetoDoBanco.ChaveAutenticacao3Api);
            Assert.Equal(objetoEsperado.UrlTokenApi, objetoDoBanco.UrlTokenApi);
            Assert.Equal(objetoEsperado.UrlProcessoApi, objetoDoBanco.UrlProcessoApi);
            Assert.Equal(objetoEsperado.TokenApi, objetoDoBanco.TokenApi);
            // Token validity is compared exactly. This is why the update tests use a date with no
            // time part.
            Assert.Equal(objetoEsperado.ValidadeTokenApi, objetoDoBanco.ValidadeTokenApi);
            Assert.Equal(objetoEsperado.CertificadoApi, objetoDoBanco.CertificadoApi);
            Assert.Equal(objetoEsperado.ChavePix, objetoDoBanco.ChavePix);
            Assert.Equal(objetoEsperado.EnviarComprovanteProcessamentoRetorno, objetoDoBanco.EnviarComprovanteProcessamentoRetorno);
            Assert.Equal(objetoEsperado.AnexarComprovanteContaAPagar, objetoDoBanco.AnexarComprovanteContaAPagar);
            Assert.Equal(objetoEsperado.AnexarComprovanteDocumentos, objetoDoBanco.AnexarComprovanteDocumentos);
            Assert.Equal(objetoEsperado.IntegracaoVanApi, objetoDoBanco.IntegracaoVanApi);
            Assert.Equal(objetoEsperado.VanApiCodigo, objetoDoBanco.VanApiCodigo);
            Assert.Equal(objetoEsperado.VanApiNaoSalvarArquivoRemessaDiretorio, objetoDoBanco.VanApiNaoSalvarArquivoRemessaDiretorio);
            Assert.Equal(objetoEsperado.PermitirImportarArquivosComMesmoNome, objetoDoBanco.PermitirImportarArquivosComMesmoNome);
            Assert.Equal(objetoEsperado.TipoValidacaoInscricaoTitularNoBanco, objetoDoBanco.TipoValidacaoInscricaoTitularNoBanco);
            Assert.Equal(objetoEsperado.ContratoPadraoDaFilial, objetoDoBanco.ContratoPadraoDaFilial);
            Assert.Equal(objetoEsperado.TemplateObservacaoDiario, objetoDoBanco.TemplateObservacaoDiario);
            Assert.Equal(objetoEsperado.TemplateTransferenciaEntreContasObservacaoDiario, objetoDoBanco.TemplateTransferenciaEntreContasObservacaoDiario);
            Assert.Equal(objetoEsperado.TemplateTransferenciaParaClienteObservacaoDiario, objetoDoBanco.TemplateTransferenciaParaClienteObservacaoDiario);
            Assert.Equal(objetoEsperado.SugerirRiscoSacadoPadraoNaPrevisaoPagamento, objetoDoBanco.SugerirRiscoSacadoPadraoNaPrevisaoPagamento);
            Assert.Equal(objetoEsperado.RefreshTokenApi, objetoDoBanco.RefreshTokenApi);
            Assert.Equal(objetoEsperado.SequencialPagamentoOnline, objetoDoBanco.SequencialPagamentoOnline);
            Assert.Equal(objetoEsperado.NaoExibirPdfComprovanteAoEmitir,objetoDoBanco.NaoExibirPdfComprovanteAoEmitir);
            Assert.Equal(objetoEsperado.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda, objetoDoBanco.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda);
            Assert.Equal(objetoEsperado.GerarSegmentoF, objetoDoBanco.GerarSegmentoF);
            Assert.Equal(objetoEsperado.HabilitarWebHook, objetoDoBanco.HabilitarWebHook);
            Assert.Equal(objetoEsperado.ApiWebHookVersao, objetoDoBanco.ApiWebHookVersao);
            Assert.Equal(objetoEsperado.ContaRiscoSacadoCodigo, objetoDoBanco.ContaRiscoSacadoCodigo);
            Assert.Equal(objetoEsperado.ContaRiscoSacadoDescricao, objetoDoBanco.ContaRiscoSacadoDescricao);
            Assert.Equal(objetoEsperado.DdaOnlineApi, objetoDoBanco.DdaOnlineApi);
            Assert.Equal(objetoEsperado.DdaTipoAmbienteApi, objetoDoBanco.DdaTipoAmbienteApi);
            Assert.Equal(objetoEsperado.DdaVersaoApi, objetoDoBanco.DdaVersaoApi);
            Assert.Equal(objetoEsperado.DdaChaveAutenticacao1Api, objetoDoBanco.DdaChaveAutenticacao1Api);
            Assert.Equal(objetoEsperado.DdaChaveAutenticacao2Api, objetoDoBanco.DdaChaveAutenticacao2Api);
            Assert.Equal(objetoEsperado.DdaChaveAutenticacao3Api, objetoDoBanco.DdaChaveAutenticacao3Api);
            Assert.Equal(objetoEsperado.DdaUrlTokenApi, objetoDoBanco.DdaUrlTokenApi);
            Assert.Equal(objetoEsperado.DdaUrlProcessoApi, objetoDoBanco.DdaUrlProcessoApi);
            // The DDA token fields are compared here. These are the values AtualizarDadosDdaApi is
            // expected to change.
            Assert.Equal(objetoEsperado.DdaTokenApi, objetoDoBanco.DdaTokenApi);
            Assert.Equal(objetoEsperado.DdaValidadeTokenApi, objetoDoBanco.DdaValidadeTokenApi);
            Assert.Equal(objetoEsperado.DdaCertificadoApi, objetoDoBanco.DdaCertificadoApi);
            Assert.Equal(objetoEsperado.DdaNrUltimoRegistroApi, objetoDoBanco.DdaNrUltimoRegistroApi);
            Assert.Equal(objetoEsperado.DdaRefreshTokenApi, objetoDoBanco.DdaRefreshTokenApi);
            Assert.Equal(objetoEsperado.VinculoAutomaticoParaTerceiro, objetoDoBanco.VinculoAutomaticoParaTerceiro);
            Assert.Equal(objetoEsperado.CarregarJurosMultaDescontoDoDdaVinculoManual, objetoDoBanco.CarregarJurosMultaDescontoDoDdaVinculoManual);
            Assert.Equal(objetoEsperado.ProcessamentoRemessaAutomatico, objetoDoBanco.ProcessamentoRemessaAutomatico);
            Assert.Equal(objetoEsperado.DiasVencimentoPrevisoesPagamento, objetoDoBanco.DiasVencimentoPrevisoesPagamento);
            Assert.Equal(objetoEsperado.ParceiroRiscoSacadoCodigo, objetoDoBanco.ParceiroRiscoSacadoCodigo);
            // The last compared property. A field added to ContratoBancarioDePagamento is not
            // checked by any test here until it is listed in this method.
            Assert.Equal(objetoEsperado.ParceiroRiscoSacadoDescricao, objetoDoBanco.ParceiroRiscoSacadoDescricao);
        }
    }
}
