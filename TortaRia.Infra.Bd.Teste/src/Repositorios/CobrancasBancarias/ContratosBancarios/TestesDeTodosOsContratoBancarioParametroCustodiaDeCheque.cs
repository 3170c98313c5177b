/*
 * Integration tests for the repository of cheque-custody parameters per bank contract, run against
 * the add-on database. Each test first resets the table to one seed row, the first entry of the
 * parameter seed data, through Inserir. ObterTipado then reads that row back as a typed entity.
 * This gives the update and insert tests a fully populated object without building one field by
 * field.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios
{
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodosOsContratoBancarioParametroCustodiaDeCheque
    {
        private const string Tabela = "IV_IB_ContratoBancarioParametroCustodiaDeCheque";

        private readonly ITodosOsContratoBancarioParametroCustodiaDeCheque _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDeTodosOsContratoBancarioParametroCustodiaDeCheque(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsContratoBancarioParametroCustodiaDeCheque>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_incluir_parametro()
        {
            // ObterTipado must run before Limpar, since it reseeds the table itself; the reverse
            // order would leave the seed row and the count below would be 2.
            var registro = ObterTipado();
            // Zeroing the key makes the copied seed row a new record rather than a duplicate of
            // the one just cleared.
            registro.Codigo = 0;
            Limpar();

            _repositorio.Incluir(registro);

            // The table was emptied before the insert, so a single row proves the repository wrote
            // exactly one.
            Assert.Single(_banco.ObterTodos<ContratoBancarioParametroCustodiaDeCheque>(_bancoDoAddon));
        }

        [Fact]
        public void Deve_obter_parametro_por_contrato()
        {
            Inserir();

            var resultado = _repositorio.ObterPor(10);

            Assert.True(resultado.Codigo > 0);
            // The expected values mirror the first seed entry; the checks cover each mapped
            // column, down to the escaped Windows paths.
            Assert.Equal(1, resultado.SequenciaDeRemessa);
            Assert.Equal("REM", resultado.NomeDoArquivoDeRemessa);
            Assert.Equal(10, resultado.ContratoId);
            Assert.Equal("C:\\Remessa", resultado.DiretorioParaRemessa);
            Assert.Equal("C:\\Retorno", resultado.DiretorioParaRetorno);
            Assert.Equal("1234", resultado.AgenciaEntrega);
            Assert.Equal("CONV", resultado.ConvenioCheque);
            Assert.Equal("1.1.1", resultado.ContaContabilCustodia);
            Assert.Equal("2.2.2", resultado.ContaContabilDespesaBancaria);
        }

        [Fact]
        public void Deve_obter_todos_os_parametros()
        {
            Inserir();

            var resultado = _repositorio.ObterTodos();

            Assert.Single(resultado);
        }

        [Fact]
        public void Deve_atualizar_parametro()
        {
            var registro = ObterTipado();
            // The key is taken before the update so the read-back finds the same row even after
            // the entity changes.
            int codigo = registro.Codigo;
            registro.SequenciaDeRemessa = 2;

            _repositorio.Atualizar(registro);

            Assert.Equal(2, _banco.ObterPor<ContratoBancarioParametroCustodiaDeCheque>(x => x.Codigo == codigo, _bancoDoAddon).SequenciaDeRemessa);
        }

        [Fact]
        public void Deve_remover_parametro_por_contrato()
        {
            Inserir();

            // With only the contract-10 seed row present, an empty table afterwards is what a
            // delete by that contract should leave.
            _repositorio.RemoverPor(10);

            Assert.Empty(_banco.ObterTodos<ContratoBancarioParametroCustodiaDeCheque>(_bancoDoAddon));
        }

        /// <summary>
        /// After Inserir the table holds one row, so "Codigo &gt; 0" picks that row whatever key
        /// the database gave it.
        /// </summary>
        private ContratoBancarioParametroCustodiaDeCheque ObterTipado()
        {
            Inserir();
            return _banco.ObterPor<ContratoBancarioParametroCustodiaDeCheque>(x => x.Codigo > 0, _bancoDoAddon);
        }

        private void Inserir()
        {
            Limpar();
            // Only the first seed entry is inserted, which is why the "get all" test expects a
            // single result.
            _banco.Inserir(Tabela, DadosDeContratoBancarioParametroCustodiaDeChequeParaTeste.ObterParametrosParaTeste().First(), _bancoDoAddon);
        }

        private void Limpar()
        {
            _banco.LimparTabela(Tabela, _bancoDoAddon);
        }
    }
}
