/*
 * Integration tests for the bank mode repository, run against a test database. Each test first
 * clears table "IV_IB_BankMode" in the add-on database and may seed it with the rows from
 * DadosDeModalidadeDoBancoParaTeste. It then calls ObterTodasPor or ObterAgrupadoPor. With seeded
 * rows, the full listing returns all three rows and the grouped listing collapses the duplicate to
 * two. With an empty table, both methods return six default modes whose Id is 0.
 */
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ModalidadesDoBanco
{
    /// <summary>
    /// Membership in this xUnit collection keeps these tests from running in parallel with the
    /// other tests in it, which share and clear the same tables, and supplies the TesteFixture
    /// passed to the constructor.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioModalidadeDoBanco
    {
        private const string Tabela = "IV_IB_BankMode";
        private const string CodigoDoBancoBradesco = "341";
        private const string CodigoDoBancoSemCadastro = "999";
        private const string CodigoDoBeldeLor = "001";
        /// <summary>
        /// This count includes the duplicated "4" row that Preparar inserts.
        /// </summary>
        private const int QuantidadeDeModalidadesCadastradasParaBradesco = 3;
        private const int TipoDeCobrancaSimples = 1;
        private const int TipoDeCobrancaDescontada = 4;
        private const string DescricaoSimples = "Simples";
        private const int ModalidadeIdSimples = 0;
        /// <summary>
        /// The seeded rows contain two distinct combinations: type 1 with mode 0, and type 4 with
        /// mode 2.
        /// </summary>
        private const int QuantidadeDeModalidadesAgrupadasParaBradesco = 2;
        /// <summary>
        /// This is the number of defaults returned when the table has nothing for the bank; the
        /// tests check only two of them field by field.
        /// </summary>
        private const int QuantidadeDeModalidadesPadrao = 6;

        private readonly ITodasAsModalidadeDoBanco _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// The add-on database name is passed to every LimparTabela and Inserir call so that
        /// clearing and seeding hit the same database the repository reads.
        /// </summary>
        private readonly string _bancoDoAddon;

        public TestesDoRepositorioModalidadeDoBanco(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsModalidadeDoBanco>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_modalidades_do_banco()
        {
            // Arrange
            Preparar();

            // Act
            var modalidades = _repositorio.ObterTodasPor(CodigoDoBancoBradesco);

            // Assert
            Assert.Equal(QuantidadeDeModalidadesCadastradasParaBradesco, modalidades.Count);
            // Assert.Equal compares sequences element by element, so the types read back are
            // sorted to 1, 4, 4. This makes the check independent of the order the repository
            // returns rows in.
            Assert.Equal(
                TiposDeCobrancaEsperadosParaBradesco,
                modalidades.Select(x => x.TipoDeCobranca).OrderBy(x => x)
            );
            Assert.Single(modalidades, x => x.TipoDeCobranca == TipoDeCobrancaSimples);

            var modalidadeSimples = modalidades.First(x => x.TipoDeCobranca == TipoDeCobrancaSimples);
            // The seeded simple row has ModeId 0, so this also checks that ModalidadeEnum equals
            // the enum value 0.
            ValidarCamposDaModalidade(
                modalidadeSimples,
                CodigoDoBancoBradesco,
                TipoDeCobrancaSimples,
                DescricaoSimples,
                ModalidadeIdSimples
            );
        }

        [Fact]
        public void Deve_retornar_modalidades_padrao_quando_o_banco_nao_possuir_cadastro()
        {
            // Arrange
            _banco.LimparTabela(Tabela, _bancoDoAddon);

            // Act
            var modalidades = _repositorio.ObterTodasPor(CodigoDoBancoSemCadastro);

            // Assert
            Assert.Equal(QuantidadeDeModalidadesPadrao, modalidades.Count);
            // The query asks for "999", yet the defaults contain entries for "001" and "341". The
            // defaults are therefore not filtered by the requested bank code.
            Assert.Single(
                modalidades,
                x => x.BancoCodigo == CodigoDoBeldeLor &&
                     x.ModalidadeEnum == ModalidadeDeBoletoEnum.Vinculado
            );

            var modalidadeVinculada = modalidades.First(x =>
                x.BancoCodigo == CodigoDoBeldeLor &&
                x.ModalidadeEnum == ModalidadeDeBoletoEnum.Vinculado
            );
            // The expected values are collection type 2, description "Vinculada" and an Id of 0.
            ValidarCamposDaModalidadePadrao(
                modalidadeVinculada,
                CodigoDoBeldeLor,
                2,
                "Vinculada",
                ModalidadeDeBoletoEnum.Vinculado
            );

            Assert.Single(
                modalidades,
                x => x.BancoCodigo == CodigoDoBancoBradesco &&
                     x.ModalidadeEnum == ModalidadeDeBoletoEnum.Descontado
            );

            var modalidadeDescontada = modalidades.First(x =>
                x.BancoCodigo == CodigoDoBancoBradesco &&
                x.ModalidadeEnum == ModalidadeDeBoletoEnum.Descontado
            );
            // The expected values are collection type 4 and description "Descontada", under bank
            // "341".
            ValidarCamposDaModalidadePadrao(
                modalidadeDescontada,
                CodigoDoBancoBradesco,
                4,
                "Descontada",
                ModalidadeDeBoletoEnum.Descontado
            );
        }

        /// <summary>
        /// With the seeded duplicate, three rows collapse to two grouped modes.
        /// </summary>
        [Fact]
        public void Deve_obter_modalidades_agrupadas_sem_duplicidade()
        {
            // Arrange
            Preparar();

            // Act
            var modalidades = _repositorio.ObterAgrupadoPor(CodigoDoBancoBradesco);

            // Assert
            Assert.Equal(QuantidadeDeModalidadesAgrupadasParaBradesco, modalidades.Count);
        }

        /// <summary>
        /// This test applies the empty-table fallback to the grouped query and checks the same
        /// "001" Vinculado default.
        /// </summary>
        [Fact]
        public void Deve_retornar_modalidades_padrao_quando_agrupamento_nao_possuir_cadastro()
        {
            // Arrange
            _banco.LimparTabela(Tabela, _bancoDoAddon);

            // Act
            var modalidades = _repositorio.ObterAgrupadoPor(CodigoDoBancoSemCadastro);

            // Assert
            Assert.Equal(QuantidadeDeModalidadesPadrao, modalidades.Count);
            Assert.Single(
                modalidades,
                x => x.BancoCodigo == CodigoDoBeldeLor &&
                     x.ModalidadeEnum == ModalidadeDeBoletoEnum.Vinculado
            );

            var modalidadeVinculada = modalidades.First(x =>
                x.BancoCodigo == CodigoDoBeldeLor &&
                x.ModalidadeEnum == ModalidadeDeBoletoEnum.Vinculado
            );
            ValidarCamposDaModalidadePadrao(
                modalidadeVinculada,
                CodigoDoBeldeLor,
                2,
                "Vinculada",
                ModalidadeDeBoletoEnum.Vinculado
            );
        }

        /// <summary>
        /// Clearing must come before inserting. Otherwise, rows left by earlier tests in the shared
        /// database would raise the counts above 3 or 2.
        /// </summary>
        private void Preparar()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
            _banco.Inserir(Tabela, DadosDeModalidadeDoBancoParaTeste.ObterModalidadesParaTeste(), _bancoDoAddon);
        }

        /// <summary>
        /// Checks that the mode came from a stored row, which is why its Id must be above 0, and
        /// that ModalidadeEnum is the enum cast of modalidadeId; for the simple row this is
        /// (ModalidadeDeBoletoEnum)0.
        /// </summary>
        private static void ValidarCamposDaModalidade(
            ModalidadeDoBanco modalidade,
            string bancoCodigo,
            int tipoDeCobranca,
            string descricao,
            int modalidadeId)
        {
            Assert.True(modalidade.Id > 0);
            Assert.Equal(bancoCodigo, modalidade.BancoCodigo);
            Assert.Equal(tipoDeCobranca, modalidade.TipoDeCobranca);
            Assert.Equal(descricao, modalidade.Descricao);
            Assert.Equal(modalidadeId, modalidade.ModalidadeId);
            Assert.Equal((ModalidadeDeBoletoEnum)modalidadeId, modalidade.ModalidadeEnum);
        }

        /// <summary>
        /// Checks a fallback default: its Id must be 0, and ModalidadeId must equal the integer
        /// value of the expected enum.
        /// </summary>
        private static void ValidarCamposDaModalidadePadrao(
            ModalidadeDoBanco modalidade,
            string bancoCodigo,
            int tipoDeCobranca,
            string descricao,
            ModalidadeDeBoletoEnum modalidadeEnum)
        {
            Assert.Equal(0, modalidade.Id);
            Assert.Equal(bancoCodigo, modalidade.BancoCodigo);
            Assert.Equal(tipoDeCobranca, modalidade.TipoDeCobranca);
            Assert.Equal(descricao, modalidade.Descricao);
            Assert.Equal(modalidadeEnum, modalidade.ModalidadeEnum);
            Assert.Equal((int)modalidadeEnum, modalidade.ModalidadeId);
        }

        /// <summary>
        /// Kept in ascending order so it matches the OrderBy applied to the types read back.
        /// </summary>
        private static readonly int[] TiposDeCobrancaEsperadosParaBradesco =
        {
            TipoDeCobrancaSimples,
            TipoDeCobrancaDescontada,
            TipoDeCobrancaDescontada
        };
    }
}
