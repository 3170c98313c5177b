/*
 * Integration tests for the remittance-validation repository, which is resolved from the fixture
 * and cast to its concrete type so that a non-public method can be reached.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RemessasDeCobranca
{
    [CollectionAttribute("TestesMigracoesERepositorios")]
    public class TestesDeTodaValidacaoRemessaCobranca
    {
        private readonly TodaValidacaoRemessaCobranca _repositorio;
        private readonly IEmpresaLogada  _empresa;
        public TestesDeTodaValidacaoRemessaCobranca(TesteFixture fixture)
        {
            // The cast throws if the interface is registered to a different class, which makes
            // construction fail for every test here.
            _repositorio = (TodaValidacaoRemessaCobranca)fixture.Provider.GetRequiredService<ITodaValidacaoRemessaCobranca>();
            _empresa = fixture.Provider.GetRequiredService<IEmpresaLogada>();
        }
        [Fact]
        public void Deve_executar_validacao_da_remessa()
        {
            // Passes 999999 along with the logged company's database, and requires an empty or
            // whitespace result.
            var erro = _repositorio.ObterValidacaoRemessa(_empresa.CompanyDb,999999);

            Assert.True(string.IsNullOrWhiteSpace(erro));
        }
        [Fact]
        public void Deve_definir_estrutura_da_validacao_de_remessa()
        {
            var metodo = typeof(TodaValidacaoRemessaCobranca).GetMethod("DefinirExtrutura", BindingFlags.Instance | BindingFlags.NonPublic);
            var mapeamento = new FluentMappingBuilder(new MappingSchema());
            
            // Record.Exception captures whatever Invoke throws, so the test fails in either of two
            // cases. One is a null reference when no method of that name is found. The other is an
            // exception from the method itself, which reflection wraps.
            var execptionEsperado = Record.Exception(() => metodo.Invoke(_repositorio,[mapeamento])); 

            Assert.Null(execptionEsperado);
            }
    }
}
