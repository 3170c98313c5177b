/*
 * Tests ITodasInformacaoDoSistema against the CINF table after all migrations run. The first two
 * tests insert a row with the same installation number used to build the expected object. One test
 * reads by the company database name and the other passes null; both expect that row back. The
 * third test empties the table and expects null. The constructor gets the repository, the test
 * database helper and the company database name from the shared fixture. The xUnit collection
 * keeps these tests from running at the same time as the other tests that clear tables.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.InformacoesDoSistemas
{
    [Xunit.Collection("TestesMigracoesERepositorios")]
    public class TesteTodasInformacaoDoSistema
    {
        private const string TabelaDeInformacaoDoSistema = "CINF";

        private readonly ITodasInformacaoDoSistema todasInformacaoDoSistema;
        private readonly IBancoDeDadosParaTeste banco;
        private readonly string bancoDeDadosDaEmpresa;

        public TesteTodasInformacaoDoSistema(TesteFixture fixture)
        {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>()
                .RodarTodasMigracoes();

            todasInformacaoDoSistema = fixture.Provider.GetRequiredService<ITodasInformacaoDoSistema>()
                ?? throw new Exception("Serviço ITodasInformacaoDoSistema não encontrado");
            banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>()
                .CompanyDb;
        }

        [Xunit.Fact]
        public void Deve_ser_possivel_obter_a_informacao_do_sistema_do_banco_de_dados_informado()
        {
            banco.LimparTabela(TabelaDeInformacaoDoSistema);

            // The same string goes into the inserted columns and the expected object, so the
            // assertion checks that the value comes back unchanged.
            banco.Inserir(TabelaDeInformacaoDoSistema, DadosDeInformacaoDoSistemaParaTeste.ObterColunasDaInformacaoDoSistema("0000123456"));

            var objetoEsperado = DadosDeInformacaoDoSistemaParaTeste.ObterInformacaoDoSistema("0000123456");

            var objetoDoBanco = todasInformacaoDoSistema.ObterInformacaoDoSistema(bancoDeDadosDaEmpresa);

            ValidarInformacaoDoSistema(objetoEsperado, objetoDoBanco);
        }

        [Xunit.Fact]
        public void Deve_obter_a_informacao_do_sistema_da_empresa_conectada_quando_o_banco_de_dados_nao_e_informado()
        {
            banco.LimparTabela(TabelaDeInformacaoDoSistema);

            banco.Inserir(TabelaDeInformacaoDoSistema, DadosDeInformacaoDoSistemaParaTeste.ObterColunasDaInformacaoDoSistema("0000123456"));

            var objetoEsperado = DadosDeInformacaoDoSistemaParaTeste.ObterInformacaoDoSistema("0000123456");

            // The table has only the row just inserted, so the test expects that row to be found
            // even though no database name is given.
            var objetoDoBanco = todasInformacaoDoSistema.ObterInformacaoDoSistema(null);

            ValidarInformacaoDoSistema(objetoEsperado, objetoDoBanco);
        }

        [Xunit.Fact]
        public void Deve_devolver_nulo_ao_obter_a_informacao_do_sistema_sem_registro_cadastrado()
        {
            banco.LimparTabela(TabelaDeInformacaoDoSistema);

            // With the table empty, the test expects null rather than an exception or a default
            // object.
            var objetoDoBanco = todasInformacaoDoSistema.ObterInformacaoDoSistema(bancoDeDadosDaEmpresa);

            Xunit.Assert.Null(objetoDoBanco);
        }

        private void ValidarInformacaoDoSistema(InformacaoDoSistema objetoEsperado, InformacaoDoSistema objetoDoBanco)
        {
            // Checking NotNull first gives a clear failure when no row was read, instead of a
            // NullReferenceException on the next line.
            Xunit.Assert.NotNull(objetoDoBanco);
            Xunit.Assert.Equal(objetoEsperado.NumeroDaInstalacao, objetoDoBanco.NumeroDaInstalacao);
        }
    }
}
