/*
 * Integration tests for ITodasAsContaDeteminacaoRazaoSap against a real test database. The
 * constructor runs all migrations and resolves the repository, a database helper and the company
 * database name from the shared fixture. Each test empties OACP, seeds it or leaves it empty, and
 * calls ObterUltimoPeriodo with or without an explicit database name. The result is then compared
 * field by field with the row that has the highest AbsEntry, or checked to be null when the table
 * is empty.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.ContasContabils;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ContasContabils
{
    /// <summary>
    /// In xUnit, classes in the same named collection share the collection fixture and do not run
    /// in parallel. This keeps tests that clear the same tables from interfering with each other.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesTodasAsContaDeteminacaoRazaoSap
    {
        private readonly ITodasAsContaDeteminacaoRazaoSap _todasAsContaDeteminacaoRazaoSap;
        private readonly EstruturaParaTestes.IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDeDados;
        private const string TabelaContaDeteminacaoRazao = "OACP";

        public TestesTodasAsContaDeteminacaoRazaoSap(EstruturaParaTestes.TesteFixture fixture)
        {
            // xUnit builds a new instance for each test, so migrations run before every test and
            // the OACP table exists before it is cleared.
            fixture.Provider.GetRequiredService<EstruturaParaTestes.IFabricaDeMigracoes>().RodarTodasMigracoes();

            _todasAsContaDeteminacaoRazaoSap = fixture.Provider.GetRequiredService<ITodasAsContaDeteminacaoRazaoSap>() ?? throw new Exception("Serviço ITodasAsContaDeteminacaoRazaoSap não encontrado");

            _banco = fixture.Provider.GetRequiredService<EstruturaParaTestes.IBancoDeDadosParaTeste>() ?? throw new Exception("Serviço IBancoDeDadosParaTeste não encontrado");

            // This company database name is the value the second test passes explicitly to
            // ObterUltimoPeriodo.
            _bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb ?? throw new Exception("CompanyDb não configurado");
        }

        [Fact]
        public void Deve_ser_possivel_obter_UltimoPeriodo_da_ContaDeteminacaoRazao()
        {
            // Arrange
            var contasParaTeste = DadosDeSboContaDeteminacaoRazaoParaTeste.ObterContasDeteminacaoRazaoParaTeste();
            // The highest AbsEntry is 3, so the expected row has Codigo 3 and Periodo "03". The
            // (int) cast needs AbsEntry boxed as int, or it throws InvalidCastException.
            var periodoEsperado = contasParaTeste.OrderByDescending(conta => (int)conta["AbsEntry"]).First();
            var contaDeteminacaoRazaoEsperada = ObterContaDeteminacaoRazaoEsperada(periodoEsperado);

            // Clearing first ensures only the three seeded rows exist, so leftovers from other
            // tests cannot become the latest entry.
            _banco.LimparTabela(TabelaContaDeteminacaoRazao);

            contasParaTeste.ForEach(conta =>
            {
                _banco.Inserir(TabelaContaDeteminacaoRazao, conta);
            });


            // Act
            var resultado = _todasAsContaDeteminacaoRazaoSap.ObterUltimoPeriodo();

            // Assert
            Assert.NotNull(resultado);
            // The entity is checked property by property. Identity equality would never hold,
            // because the repository returns its own instance.
            ValidarContaDeteminacaoRazao(contaDeteminacaoRazaoEsperada, resultado);
        }

        /// <summary>
        /// This is the same scenario as the previous test, but it uses the overload that takes the
        /// database name read in the constructor.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_UltimoPeriodo_da_ContaDeteminacaoRazao_informando_o_BancoDeDados()
        {
            // Arrange
            var contasParaTeste = DadosDeSboContaDeteminacaoRazaoParaTeste.ObterContasDeteminacaoRazaoParaTeste();
            var periodoEsperado = contasParaTeste.OrderByDescending(conta => (int)conta["AbsEntry"]).First();
            var contaDeteminacaoRazaoEsperada = ObterContaDeteminacaoRazaoEsperada(periodoEsperado);

            _banco.LimparTabela(TabelaContaDeteminacaoRazao);

            contasParaTeste.ForEach(conta =>
            {
                _banco.Inserir(TabelaContaDeteminacaoRazao, conta);
            });

            // Act
            var resultado = _todasAsContaDeteminacaoRazaoSap.ObterUltimoPeriodo(_bancoDeDados);

            // Assert
            Assert.NotNull(resultado);
            ValidarContaDeteminacaoRazao(contaDeteminacaoRazaoEsperada, resultado);
        }

        /// <summary>
        /// This test covers the empty case. After clearing, the repository must return null rather
        /// than throw.
        /// </summary>
        [Fact]
        public void Deve_ser_possivel_obter_UltimoPeriodo_nulo_quando_nao_existem_registros()
        {
            //Arrange
            _banco.LimparTabela(TabelaContaDeteminacaoRazao);

            //Act
            var resultado = _todasAsContaDeteminacaoRazaoSap.ObterUltimoPeriodo();

            // Assert
            Assert.Null(resultado);
        }

        /// <summary>
        /// Maps the column keys to properties: AbsEntry to Codigo, PeriodCat to Periodo, LinkAct_1
        /// to ContaRebimentoNacional and LinkAct_2 to ContaRebimentoCheque. The ! suppresses the
        /// nullable warning on ToString.
        /// </summary>
        private static ContaDeteminacaoRazaoSap ObterContaDeteminacaoRazaoEsperada(Dictionary<string, object> contaParaTeste)
        {
            return new ContaDeteminacaoRazaoSap
            {
                Codigo = (int)contaParaTeste["AbsEntry"],
                Periodo = contaParaTeste["PeriodCat"].ToString()!,
                ContaRebimentoNacional = contaParaTeste["LinkAct_1"].ToString()!,
                ContaRebimentoCheque = contaParaTeste["LinkAct_2"].ToString()!
            };
        }

        /// <summary>
        /// Compares the four mapped fields one at a time, so a failure names the exact property
        /// that differs.
        /// </summary>
        private void ValidarContaDeteminacaoRazao(ContaDeteminacaoRazaoSap contaEsperada, ContaDeteminacaoRazaoSap resultado)
        {
            Assert.Equal(contaEsperada.Codigo, resultado.Codigo);
            Assert.Equal(contaEsperada.Periodo, resultado.Periodo);
            Assert.Equal(contaEsperada.ContaRebimentoNacional, resultado.ContaRebimentoNacional);
            Assert.Equal(contaEsperada.ContaRebimentoCheque, resultado.ContaRebimentoCheque);
        }

    }
}
