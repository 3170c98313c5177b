/*
 * Runs integration tests for the boleto situation repository against a real table, resolving the
 * repository and a helper for direct table access from the fixture's service provider. Tests that
 * need rows first clear the table and load the standard rows, then call one repository method.
 * Each checks the returned list or reads the table back through the helper, so write results don't
 * rest on the repository's own reads.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    /// <summary>
    /// Sharing this collection keeps these tests from running in parallel with the other classes in
    /// it, which matters because these tests clear and refill a table.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodasAsBoletoDeCobrancaSituacao
    {
        private const string Tabela = "IV_IB_BillOfExchangeSituation";
        private const int IdSituacaoPadraoNaoAlterar = -1;
        private const string DescricaoSituacaoPadraoNaoAlterar = "Não Alterar";
        private const int IdSituacaoNormal = 1;
        private const int IdSituacaoSemDescricao = 3;
        /// <summary>
        /// Count expected after Inserir, including the special ids -1 and -2 that the test checks
        /// for.
        /// </summary>
        private const int QuantidadeDeSituacoesComAsEspeciais = 4;

        private readonly ITodasAsBoletoDeCobrancaSituacao _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Database name passed to every direct insert, clear and lookup, so rows are written to
        /// and read back from that one database.
        /// </summary>
        private readonly string _bancoDoAddon;

        /// <summary>
        /// GetRequiredService throws when a type is not registered, so a missing registration fails
        /// construction rather than causing a later null use.
        /// </summary>
        public TestesDeTodasAsBoletoDeCobrancaSituacao(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsBoletoDeCobrancaSituacao>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        /// <summary>
        /// Needs no table setup, since the value comes from a property; the table stays as earlier
        /// tests left it.
        /// </summary>
        [Fact]
        public void Deve_retornar_a_situacao_padrao_nao_alterar()
        {
            //Act
            var resultado = _repositorio.SituacaoPadraoNaoAlterar;

            //Assert
            Assert.Equal(IdSituacaoPadraoNaoAlterar, resultado.Id);
            Assert.Equal(DescricaoSituacaoPadraoNaoAlterar, resultado.Descricao);
        }

        /// <summary>
        /// With an empty table the repository creates the seven default situations, numbered from 1.
        /// </summary>
        [Fact]
        public void Deve_criar_situacoes_padrao_quando_a_tabela_estiver_vazia()
        {
            //Arrange
            Limpar();

            //Act
            var resultado = _repositorio.ObterTodos();

            //Assert
            Assert.Equal(new[] { -1, -2, 1, 2, 3, 4, 5, 6, 7 }, resultado.Select(x => x.Id));
        }

        [Fact]
        public void Deve_retornar_as_situacoes_existentes_e_as_situacoes_especiais()
        {
            //Arrange
            Inserir();

            //Act
            var resultado = _repositorio.ObterTodos();

            //Assert
            Assert.Equal(QuantidadeDeSituacoesComAsEspeciais, resultado.Count);
            Assert.Contains(resultado, x => x.Id == IdSituacaoPadraoNaoAlterar);
            Assert.Contains(resultado, x => x.Id == -2);
        }

        [Fact]
        public void Nao_deve_retornar_situacao_sem_descricao()
        {
            //Arrange
            Inserir();

            //Act
            var resultado = _repositorio.ObterTodos();

            //Assert
            Assert.DoesNotContain(resultado, x => x.Id == IdSituacaoSemDescricao);
        }

        /// <summary>
        /// The key is no identity: a new situation takes the number after the highest stored.
        /// </summary>
        [Fact]
        public void Deve_incluir_situacao_com_o_numero_seguinte_ao_maior()
        {
            //Arrange
            Inserir();
            // The id passed is 0, and the assertion expects the stored number to come from the
            // loaded rows instead.
            var situacao = DadosDeBoletoDeCobrancaSituacaoParaTeste.ObterSituacao(0, "Em análise");

            //Act
            _repositorio.Incluir([situacao]);
            // Looked up by description, because the assigned id is what is under test.
            var resultado = _banco.ObterPor<BoletoDeCobrancaSituacao>(x => x.Descricao == "Em análise", _bancoDoAddon);

            //Assert
            Assert.Equal(DadosDeBoletoDeCobrancaSituacaoParaTeste.ObterSituacoes().Max(x => (int)x["ID"]) + 1, resultado.Id);
        }

        [Fact]
        public void Deve_atualizar_situacao()
        {
            //Arrange
            Inserir();
            // Same id as a loaded row with a new description, so the update must change that row
            // in place; the check reads it back by id.
            var situacao = DadosDeBoletoDeCobrancaSituacaoParaTeste.ObterSituacao(IdSituacaoNormal, "Analisado");

            //Act
            _repositorio.Atualizar([situacao]);
            var resultado = _banco.ObterPor<BoletoDeCobrancaSituacao>(x => x.Id == IdSituacaoNormal, _bancoDoAddon);

            //Assert
            Assert.Equal("Analisado", resultado.Descricao);
        }

        [Fact]
        public void Deve_remover_situacao()
        {
            //Arrange
            Inserir();
            var situacao = DadosDeBoletoDeCobrancaSituacaoParaTeste.ObterSituacao(IdSituacaoNormal, "Normal");

            //Act
            _repositorio.Remover([situacao]);
            // A null result from ObterPor, meaning no row has this id, is how the removal is
            // confirmed.
            var resultado = _banco.ObterPor<BoletoDeCobrancaSituacao>(x => x.Id == IdSituacaoNormal, _bancoDoAddon);

            //Assert
            Assert.Null(resultado);
        }

        /// <summary>
        /// Clears first so rows from earlier tests cannot add to the counts or clash with the
        /// loaded ids.
        /// </summary>
        private void Inserir()
        {
            Limpar();
            _banco.Inserir(Tabela, DadosDeBoletoDeCobrancaSituacaoParaTeste.ObterSituacoes(), _bancoDoAddon);
        }

        private void Limpar()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
        }
    }
}
