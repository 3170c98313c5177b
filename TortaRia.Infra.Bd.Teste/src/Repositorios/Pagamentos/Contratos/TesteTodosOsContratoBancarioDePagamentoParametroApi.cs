/*
 * Runs the add, read, update and delete operations of the repository for bank payment contract API
 * parameters against the parameter table. Every test first clears the table through the test
 * database helper, then arranges or checks rows through that helper rather than through the
 * repository, so each operation is verified independently of the others. Each test uses its own
 * contract code, from 1 to 6, and filters by it. Expected objects come from ObterParametroApi,
 * while the rows written straight to the table come from ObterParametroApiParaTeste with the same
 * arguments, and ValidarParametroApi compares them.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using Microsoft.Extensions.DependencyInjection;

using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos
{
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsContratoBancarioDePagamentoParametroApi
    {
        private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// LimparTabela and Inserir target this table by name, so it must match the table the
        /// repository reads and writes.
        /// </summary>
        private const string TabelaParametroApi = "IV_IB_ContratoBancarioDePagamentoParametroApi";

        public TesteTodosOsContratoBancarioDePagamentoParametroApi(TesteFixture fixture)
        {
            _todosOsContratoBancarioDePagamentoParametroApi = fixture.Provider
                .GetRequiredService<ITodosOsContratoBancarioDePagamentoParametroApi>()
                ?? throw new System.Exception("Serviço ITodosOsContratoBancarioDePagamentoParametroApi não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_adicionar_parametros_api()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);
            var parametroApi = DadosDeContratoBancarioDePagamentoParametroApiParaTeste
                .ObterParametroApi(1, "Parametro", "Valor");

            //Act
            _todosOsContratoBancarioDePagamentoParametroApi.Adicionar([parametroApi]);
            // The row is read back through the test helper and filtered to contract 1, so the
            // check does not depend on the repository's own read methods.
            var parametroApiDoBanco = _banco
                .ObterTodos<ContratoBancarioDePagamentoParametroApi>()
                .Where(x => x.ContratoCodigo == 1)
                .ToList();

            //Assert
            Assert.Single(parametroApiDoBanco);
            ValidarParametroApi(parametroApi, parametroApiDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_parametros_por_contrato()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);
            var parametroApi = DadosDeContratoBancarioDePagamentoParametroApiParaTeste
                .ObterParametroApi(2, "Parametro", "Valor");
            // The row is written directly to the table, so this read test does not rely on
            // Adicionar working.
            _banco.Inserir(
                TabelaParametroApi,
                DadosDeContratoBancarioDePagamentoParametroApiParaTeste.ObterParametroApiParaTeste(2, "Parametro", "Valor"));

            //Act
            var parametrosApiDoBanco = _todosOsContratoBancarioDePagamentoParametroApi
                .ObterPor(2);

            //Assert
            Assert.Single(parametrosApiDoBanco);
            ValidarParametroApi(parametroApi, parametrosApiDoBanco.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_parametros_por_uma_lista_de_contratos()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);
            var parametroApi = DadosDeContratoBancarioDePagamentoParametroApiParaTeste
                .ObterParametroApi(3, "Parametro", "Valor");
            // The list overload is given a single contract code, so exactly one row is expected
            // back.
            _banco.Inserir(
                TabelaParametroApi,
                DadosDeContratoBancarioDePagamentoParametroApiParaTeste.ObterParametroApiParaTeste(3, "Parametro", "Valor"));

            //Act
            var parametrosApiDoBanco = _todosOsContratoBancarioDePagamentoParametroApi
                .ObterPor([3]);

            //Assert
            Assert.Single(parametrosApiDoBanco);
            ValidarParametroApi(parametroApi, parametrosApiDoBanco.First());
        }

        /// <summary>
        /// A null list of contract codes yields an empty result rather than an exception.
        /// </summary>
        [Fact]
        public void Deve_retornar_lista_vazia_ao_obter_parametros_por_lista_de_contratos_nula()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);

            //Act
            var parametrosApiDoBanco = _todosOsContratoBancarioDePagamentoParametroApi
                .ObterPor(null);

            //Assert
            Assert.Empty(parametrosApiDoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_parametros_api()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);
            var parametroApi = DadosDeContratoBancarioDePagamentoParametroApiParaTeste
                .ObterParametroApi(4, "Parametro", "Valor");
            _banco.Inserir(
                TabelaParametroApi,
                DadosDeContratoBancarioDePagamentoParametroApiParaTeste.ObterParametroApiParaTeste(4, "Parametro", "Valor"));
            // The row to update is read from the table instead of being built fresh, so Atualizar
            // receives the stored record with only Valor changed.
            var parametroApiDoBanco = _banco.ObterPor<ContratoBancarioDePagamentoParametroApi>(x => x.ContratoCodigo == 4);
            parametroApiDoBanco.Valor = "Valor Atualizado";

            //Act
            _todosOsContratoBancarioDePagamentoParametroApi.Atualizar([parametroApiDoBanco]);
            var parametroApiPeloRepositorio = _banco
                .ObterPor<ContratoBancarioDePagamentoParametroApi>(x => x.ContratoCodigo == 4);
            // The expected object takes the same new value, so the comparison proves that Valor
            // changed while ContratoCodigo and Nome stayed as inserted.
            parametroApi.Valor = "Valor Atualizado";

            //Assert
            ValidarParametroApi(parametroApi, parametroApiPeloRepositorio);
        }

        [Fact]
        public void Deve_ser_possivel_remover_parametros_por_contrato()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);
            // RemoverPor with an int removes by contract code, so only the row for contract 5 is
            // expected to disappear.
            _banco.Inserir(
                TabelaParametroApi,
                DadosDeContratoBancarioDePagamentoParametroApiParaTeste.ObterParametroApiParaTeste(5, "Parametro", "Valor"));

            //Act
            _todosOsContratoBancarioDePagamentoParametroApi.RemoverPor(5);

            //Assert
            Assert.Empty(_banco.ObterTodos<ContratoBancarioDePagamentoParametroApi>().Where(x => x.ContratoCodigo == 5));
        }

        [Fact]
        public void Deve_ser_possivel_remover_uma_lista_de_parametros_api()
        {
            //Arrange
            _banco.LimparTabela(TabelaParametroApi);
            _banco.Inserir(
                TabelaParametroApi,
                DadosDeContratoBancarioDePagamentoParametroApiParaTeste.ObterParametroApiParaTeste(6, "Parametro", "Valor"));

            //Act
            var parametroApiDoBanco = _banco.ObterPor<ContratoBancarioDePagamentoParametroApi>(x => x.ContratoCodigo == 6);
            // This overload removes the given records, so the record is first loaded from the
            // table to pass the stored entity itself.
            _todosOsContratoBancarioDePagamentoParametroApi.RemoverPor([parametroApiDoBanco]);

            //Assert
            Assert.Empty(_banco.ObterTodos<ContratoBancarioDePagamentoParametroApi>().Where(x => x.ContratoCodigo == 6));
        }

        /// <summary>
        /// Valida os parâmetros de API do contrato
        /// </summary>
        /// <param name="objetoEsperado">Objeto esperado que foi inserido</param>
        /// <param name="objetoDoBanco">Objeto obtido pelo banco de dados</param>
        private static void ValidarParametroApi(
            ContratoBancarioDePagamentoParametroApi objetoEsperado,
            ContratoBancarioDePagamentoParametroApi objetoDoBanco)
        {
            // Only contract code, name and value are compared, and any other property of the two
            // objects is not checked.
            Assert.Equal(objetoEsperado.ContratoCodigo, objetoDoBanco.ContratoCodigo);
            Assert.Equal(objetoEsperado.Nome, objetoDoBanco.Nome);
            Assert.Equal(objetoEsperado.Valor, objetoDoBanco.Valor);
        }
    }
}
