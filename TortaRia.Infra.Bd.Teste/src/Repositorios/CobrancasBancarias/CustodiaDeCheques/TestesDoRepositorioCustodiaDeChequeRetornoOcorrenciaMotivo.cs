/*
 * Integration tests for the repository of cheque custody return occurrence reasons. They belong to
 * a shared xUnit collection, so they do not run in parallel with the other migration and
 * repository tests. Each test resets the table in the addon database and usually seeds it through
 * PrepararDados. It then calls the repository and checks the outcome by reading the table directly
 * through IBancoDeDadosParaTeste. This way each repository operation is verified without relying
 * on its other operations.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques
{
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioCustodiaDeChequeRetornoOcorrenciaMotivo
    {
        /// <summary>
        /// Used both to clear the table and for raw inserts, so it must name the table the
        /// repository works on.
        /// </summary>
        const string Tabela = "IV_IB_CustodiaDeChequeRetornoOcorrenciaMotivo";

        /// <summary>
        /// The seed rows must contain exactly one reason for this occurrence, with motivo "01" and
        /// descricao "Primeiro".
        /// </summary>
        const int OcorrenciaIdParaTeste = 121;
        const int OcorrenciaIdParaRemocao = 122;

        readonly ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo _repositorio;
        readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Passed to every direct query so the checks read the same database the repository writes
        /// to.
        /// </summary>
        readonly string _bancoDoAddon;

        public TestesDoRepositorioCustodiaDeChequeRetornoOcorrenciaMotivo(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_motivo_pela_ocorrencia()
        {
            PrepararDados();

            var motivos = _repositorio.ObterPor([OcorrenciaIdParaTeste]);
            var motivo = Assert.Single(motivos);

            // Codigo is assigned by the database, so only a positive value is checked.
            Assert.True(motivo.Codigo > 0);
            Assert.Equal(OcorrenciaIdParaTeste, motivo.OcorrenciaId);
            Assert.Equal("01", motivo.Motivo);
            Assert.Equal("Primeiro", motivo.Descricao);
        }

        [Fact]
        public void Deve_remover_motivo_informado()
        {
            PrepararDados();
            var motivo = _banco.ObterPor<CustodiaDeChequeRetornoOcorrenciaMotivo>(
                x => x.OcorrenciaId == OcorrenciaIdParaTeste,
                _bancoDoAddon);

            // This overload removes the given entities; the other test removes by occurrence id
            // instead.
            _repositorio.Remover([motivo]);

            Assert.Null(_banco.ObterPor<CustodiaDeChequeRetornoOcorrenciaMotivo>(
                x => x.OcorrenciaId == OcorrenciaIdParaTeste,
                _bancoDoAddon));
        }

        [Fact]
        public void Deve_incluir_motivo()
        {
            // The table is left empty without seeding, so the query for occurrence 123 can only
            // find the row just included.
            _banco.LimparTabela(Tabela, _bancoDoAddon);
            var motivo = DadosDeCustodiaDeChequeRetornoOcorrenciaMotivoParaTeste.ObterMotivo(123, "03", "Incluído pelo repositório");

            _repositorio.Incluir([motivo]);

            var consultado = _banco.ObterPor<CustodiaDeChequeRetornoOcorrenciaMotivo>(
                x => x.OcorrenciaId == motivo.OcorrenciaId,
                _bancoDoAddon);

            Assert.Equal(motivo.Motivo, consultado.Motivo);
            Assert.Equal(motivo.Descricao, consultado.Descricao);
        }

        [Fact]
        public void Deve_remover_motivos_pelas_ocorrencias()
        {
            PrepararDados();

            _repositorio.Remover([OcorrenciaIdParaRemocao]);

            Assert.DoesNotContain(
                _banco.ObterTodos<CustodiaDeChequeRetornoOcorrenciaMotivo>(_bancoDoAddon),
                x => x.OcorrenciaId == OcorrenciaIdParaRemocao);
        }

        /// <summary>
        /// Clearing before inserting keeps each test independent of test order and of rows left by
        /// other tests.
        /// </summary>
        void PrepararDados()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);

            foreach (var dados in DadosDeCustodiaDeChequeRetornoOcorrenciaMotivoParaTeste.ObterMotivosParaTeste())
                _banco.Inserir(Tabela, dados, _bancoDoAddon);
        }
    }
}
