/*
 * Checks that the remittance movement code repository returns every code and description that the
 * test data helper expects, both as objects and as key/value pairs. Each test fetches the expected
 * list and the stored list, then requires only that each expected pair appears, so extra stored
 * codes and ordering never fail these tests.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using Microsoft.Extensions.DependencyInjection;

using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Contratos
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel with each other, which matters
    /// because they share the same database.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsCodigosDeMovimentoDeRemessa
    {
        private readonly ITodosOsCodigosDeMovimentoDeRemessa _todosOsCodigosDeMovimentoDeRemessa;

        public TesteTodosOsCodigosDeMovimentoDeRemessa(TesteFixture fixture)
        {
            _todosOsCodigosDeMovimentoDeRemessa = fixture.Provider.GetRequiredService<ITodosOsCodigosDeMovimentoDeRemessa>()
                ?? throw new System.Exception("Serviço ITodosOsCodigosDeMovimentoDeRemessa não encontrados");
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_codigos_de_movimento_de_remessa()
        {
            var codigosDeMovimentoDeRemessaEsperados = DadosDeCodigoDeMovimentoDeRemessaParaTeste.ObterCodigosDeMovimentoDeRemessaEsperados();

            var codigosDeMovimentoDeRemessaAtuais = _todosOsCodigosDeMovimentoDeRemessa.ObterTodos();

            // With no stored codes the loop below could still pass if the expected list were
            // empty, so an empty result is rejected on its own.
            Assert.NotEmpty(codigosDeMovimentoDeRemessaAtuais);

            foreach (var codigoEsperado in codigosDeMovimentoDeRemessaEsperados)
            {
                // A match needs both the code and the description to be equal, so a code stored
                // with a different description fails.
                Assert.Contains(
                    codigosDeMovimentoDeRemessaAtuais,
                    c => c.Codigo == codigoEsperado.Codigo &&
                        c.Descricao == codigoEsperado.Descricao);
            }
        }

        [Fact]
        public void Deve_ser_possivel_obter_todos_os_codigos_de_movimento_de_remessa_como_chaves_e_valores()
        {
            var codigosDeMovimentoDeRemessaEsperados = DadosDeCodigoDeMovimentoDeRemessaParaTeste.ObterCodigosDeMovimentoDeRemessaEsperados();

            var codigosDeMovimentoDeRemessaAtuais = _todosOsCodigosDeMovimentoDeRemessa.ObterTodosChavesDeValores();

            Assert.NotEmpty(codigosDeMovimentoDeRemessaAtuais);

            foreach (var codigoEsperado in codigosDeMovimentoDeRemessaEsperados)
            {
                // In the key/value form the key holds the code and the value holds the
                // description.
                Assert.Contains(
                    codigosDeMovimentoDeRemessaAtuais,
                    c => c.Key == codigoEsperado.Codigo &&
                        c.Value == codigoEsperado.Descricao);
            }
        }
    }
}
