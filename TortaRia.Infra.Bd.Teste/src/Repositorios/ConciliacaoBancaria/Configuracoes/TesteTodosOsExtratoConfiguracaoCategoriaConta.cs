/*
 * Integration tests for the repository of statement-configuration category accounts, run against a
 * test database. Each test clears the table and seeds rows, either through the database helper or
 * the repository. It then calls one repository operation (include, list by category, update or
 * remove). Finally it reads the table back through the helper and compares the rows field by
 * field. The repository and the helper come from the same fixture service provider. Every test
 * clears and refills one shared table, so all of them depend on running one at a time, which the
 * collection attribute gives within that collection.
 */
using System.Linq;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Configuracoes
{
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsExtratoConfiguracaoCategoriaConta
    {
        private readonly ITodosOsExtratoConfiguracaoCategoriaConta _todosOsExtratoConfiguracaoCategoriaConta;

        private readonly IBancoDeDadosParaTeste _banco;

        /// <summary>
        /// Name of the physical table that the helper clears and seeds directly, bypassing the
        /// repository.
        /// </summary>
        private const string TabelaExtratoConfiguracaoCategoriaConta = "IV_IB_ExtratoConfiguracaoCategoriaConta";

        private const string ContaBancariaPoupanca = "98765-4";

        /// <summary>
        /// The two category ids must differ so that the filter tests seed one matching row and one
        /// non-matching row.
        /// </summary>
        private const int CategoriaIdFiltrada = 31;

        private const int CategoriaIdDeOutraCategoria = 32;

        public TesteTodosOsExtratoConfiguracaoCategoriaConta(TesteFixture fixture)
        {
            // The repository under test is resolved from the shared fixture provider, so it writes
            // to the same database the helper reads.
            _todosOsExtratoConfiguracaoCategoriaConta =
                (fixture.Provider.GetRequiredService<ITodosOsExtratoConfiguracaoCategoriaConta>()) ??
                throw new System.Exception($"Serviço {nameof(ITodosOsExtratoConfiguracaoCategoriaConta)} não encontrado");

            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_incluir_contas_de_categoria_de_configuracao_de_extrato()
        {
            // Clearing first makes the count of exactly 2 below depend only on this test's
            // inclusions.
            _banco.LimparTabela(TabelaExtratoConfiguracaoCategoriaConta);

            // Both objects share category 1 and the ledger account and differ only in bank
            // account, which is how each stored row is picked out later.
            var conta = DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaConta(1, "12345-6", "1.1.01.002");
            var outraConta = DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaConta(1, ContaBancariaPoupanca, "1.1.01.002");

            // Both entities are passed in one call, so this checks that a multi-item inclusion
            // persists every item.
            _todosOsExtratoConfiguracaoCategoriaConta.Incluir(conta, outraConta);

            var contasNoBanco = _banco.ObterTodos<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>();
            Assert.Equal(2, contasNoBanco.Count);

            // Rows are matched by bank account rather than position, so the assertions do not
            // depend on the order ObterTodos returns.
            ValidarExtratoConfiguracaoCategoriaContaIncluida(conta, contasNoBanco.First(x => x.ContaBancaria == "12345-6"));
            ValidarExtratoConfiguracaoCategoriaContaIncluida(outraConta, contasNoBanco.First(x => x.ContaBancaria == ContaBancariaPoupanca));
        }

        [Fact]
        public void Deve_ser_possivel_obter_contas_de_categoria_de_configuracao_de_extrato_por_ids_de_categoria()
        {
            _banco.LimparTabela(TabelaExtratoConfiguracaoCategoriaConta);
            // Rows are seeded through the helper so that the read under test is the only
            // repository call involved.
            _banco.Inserir(TabelaExtratoConfiguracaoCategoriaConta,
                DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaContaParaTeste(CategoriaIdFiltrada, "12345-6", "1.1.01.002"));
            _banco.Inserir(TabelaExtratoConfiguracaoCategoriaConta,
                DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaContaParaTeste(CategoriaIdDeOutraCategoria, ContaBancariaPoupanca, "1.1.01.002"));

            // The Id is assigned by the database, so the expected object copies it from the stored
            // row before the exact comparison.
            var contaBanco = _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>(x => x.CategoriaId == CategoriaIdFiltrada);
            var conta = DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaConta(CategoriaIdFiltrada, "12345-6", "1.1.01.002");
            conta.Id = contaBanco.Id;

            // Category 31 matches only the first seeded row; the row in category 32 must be
            // filtered out, hence the single result.
            var contas = _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(CategoriaIdFiltrada);

            Assert.Single(contas);
            ValidarExtratoConfiguracaoCategoriaConta(conta, contas.First());
        }

        [Fact]
        public void Deve_retornar_lista_vazia_ao_obter_contas_de_categoria_de_configuracao_de_extrato_por_ids_de_categoria_sem_correspondencia()
        {
            _banco.LimparTabela(TabelaExtratoConfiguracaoCategoriaConta);
            // The table is left non-empty on purpose, so an empty result proves the category
            // filter works rather than an empty table.
            _banco.Inserir(TabelaExtratoConfiguracaoCategoriaConta,
                DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaContaParaTeste(CategoriaIdDeOutraCategoria, "12345-6", "1.1.01.002"));

            var contas = _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(CategoriaIdFiltrada);

            Assert.Empty(contas);
        }

        [Fact]
        public void Deve_ser_possivel_atualizar_contas_de_categoria_de_configuracao_de_extrato()
        {
            _banco.LimparTabela(TabelaExtratoConfiguracaoCategoriaConta);
            _banco.Inserir(TabelaExtratoConfiguracaoCategoriaConta,
                DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaContaParaTeste(1, "12345-6", "1.1.01.002"));

            var conta = _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>(x => x.ContaBancaria == "12345-6");
            conta.ContaContabil = "1.1.01.010";

            // The expected state is built independently with the new ledger account and the same
            // Id, so the check reads the persisted change back rather than the in-memory object.
            var contaAtualizada = DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaConta(1, "12345-6", "1.1.01.010");
            contaAtualizada.Id = conta.Id;

            _todosOsExtratoConfiguracaoCategoriaConta.Atualizar(conta);

            // The row is reloaded by Id after the update, so the comparison sees what was actually
            // saved.
            var contaAtualizadaNoBanco = _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>(x => x.Id == conta.Id);

            ValidarExtratoConfiguracaoCategoriaConta(contaAtualizada, contaAtualizadaNoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_remover_contas_de_categoria_de_configuracao_de_extrato()
        {
            _banco.LimparTabela(TabelaExtratoConfiguracaoCategoriaConta);
            // Two rows in the same category are seeded, so removal must target one row, not every
            // row in the category.
            _banco.Inserir(TabelaExtratoConfiguracaoCategoriaConta,
                DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaContaParaTeste(1, "12345-6", "1.1.01.002"));
            _banco.Inserir(TabelaExtratoConfiguracaoCategoriaConta,
                DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaContaParaTeste(1, ContaBancariaPoupanca, "1.1.01.002"));

            var contaParaRemover = _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>(x => x.ContaBancaria == "12345-6");
            var contaParaPreservar = _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>(x => x.ContaBancaria == ContaBancariaPoupanca);
            // The survivor's expected fields come from the factory with its stored Id, checking
            // that the remaining row is left untouched.
            var contaPreservadaEsperada = DadosDeExtratoConfiguracaoCategoriaContaParaTeste.ObterExtratoConfiguracaoCategoriaConta(1, ContaBancariaPoupanca, "1.1.01.002");
            contaPreservadaEsperada.Id = contaParaPreservar.Id;

            _todosOsExtratoConfiguracaoCategoriaConta.Remover(contaParaRemover);

            var contasRestantes = _banco.ObterTodos<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta>();

            Assert.Single(contasRestantes);
            ValidarExtratoConfiguracaoCategoriaConta(contaPreservadaEsperada, contasRestantes.First());
        }

        /// <summary>
        /// For newly included rows the Id is not known in advance, so only a positive generated key
        /// is required before the field comparison.
        /// </summary>
        private static void ValidarExtratoConfiguracaoCategoriaContaIncluida(
            MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta objetoEsperado,
            MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta objetoDoBanco)
        {
            Assert.True(objetoDoBanco.Id > 0);
            ValidarCamposDeExtratoConfiguracaoCategoriaConta(objetoEsperado, objetoDoBanco);
        }

        /// <summary>
        /// Used when the expected object already holds the stored Id, so the key must match
        /// exactly.
        /// </summary>
        private static void ValidarExtratoConfiguracaoCategoriaConta(
            MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta objetoEsperado,
            MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);
            ValidarCamposDeExtratoConfiguracaoCategoriaConta(objetoEsperado, objetoDoBanco);
        }

        /// <summary>
        /// Compares every field except Id, so each caller decides how the key is checked. A new
        /// mapped column would go unchecked in every test unless an assertion is added here.
        /// </summary>
        private static void ValidarCamposDeExtratoConfiguracaoCategoriaConta(
            MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta objetoEsperado,
            MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoriaConta objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.CategoriaId, objetoDoBanco.CategoriaId);
            Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
            Assert.Equal(objetoEsperado.ContaBancaria, objetoDoBanco.ContaBancaria);
            Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
            Assert.Equal(objetoEsperado.ContaTransitoria, objetoDoBanco.ContaTransitoria);
            Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Assert.Equal(objetoEsperado.Dimensao1, objetoDoBanco.Dimensao1);
            Assert.Equal(objetoEsperado.Dimensao2, objetoDoBanco.Dimensao2);
            Assert.Equal(objetoEsperado.Dimensao3, objetoDoBanco.Dimensao3);
            Assert.Equal(objetoEsperado.Dimensao4, objetoDoBanco.Dimensao4);
            Assert.Equal(objetoEsperado.Dimensao5, objetoDoBanco.Dimensao5);
        }
    }
}
