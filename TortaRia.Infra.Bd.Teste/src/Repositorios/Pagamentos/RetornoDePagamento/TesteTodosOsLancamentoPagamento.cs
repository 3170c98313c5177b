/*
 * Integration tests for the ITodosOsLancamentoPagamento repository, run against a test database.
 * Each test empties the IV_IB_LancamentoPagamento table and seeds data through one path, either
 * the repository or the IBancoDeDadosParaTeste helper. It then reads the data back through the
 * other path and compares the fields with ValidarLancamento. Both services come from the shared
 * fixture's provider. Because every test works on the same table, each depends on clearing it
 * first.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.RetornoDePagamento
{
    /// <summary>
    /// Classes in the same named xUnit collection run one after another, not in parallel, so tests
    /// that write to the same database tables don't interfere with each other.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsLancamentoPagamento
    {

        /// <summary>
        /// The repository under test. It is always checked against data written or read through
        /// _banco, never against itself.
        /// </summary>
        private readonly ITodosOsLancamentoPagamento _todosOsLancamentoPagamento;
        /// <summary>
        /// Direct database helper used to clear, seed and inspect the table without going through
        /// the repository.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;

        /// <summary>
        /// Table name passed to LimparTabela and Inserir. It must be the table the repository reads
        /// and writes, or clearing would not isolate the tests.
        /// </summary>
        private const string TabelaLancamento = "IV_IB_LancamentoPagamento";

        /// <summary>
        /// The fixture is shared by the collection, so its provider and database are reused across
        /// tests rather than rebuilt for each one.
        /// </summary>
        public TesteTodosOsLancamentoPagamento(TesteFixture fixture)
        {
            _todosOsLancamentoPagamento = fixture.Provider.GetRequiredService<ITodosOsLancamentoPagamento>() ?? throw new Exception("Serviço ITodosOsLancamentoPagamento não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>()!;
        }

        [Fact]
        public void Deve_ser_possivel_incluir_um_lancamento()
        {
            // Clearing first makes Assert.Single count only the row this test inserts.
            _banco.LimparTabela(TabelaLancamento);

            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 1, codigoParcela: 1);

            _todosOsLancamentoPagamento.IncluirListaDeLancamento(lancamento);

            // Reading back through _banco keeps this check independent of the repository's own
            // read methods.
            List<LancamentoPagamento> lancamentoBanco = _banco.ObterTodos<LancamentoPagamento>()!;

            Assert.Single(lancamentoBanco);

            ValidarLancamento(lancamento, lancamentoBanco.First());
        }
        [Fact]
        public void Deve_ser_possivel_obter_todos_os_lancamentos()
        {
            _banco.LimparTabela(TabelaLancamento);

            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 1, codigoParcela: 1);
            // ObterLancamentoParaTeste, called with the same codes as ObterLancamento, builds the
            // raw row to insert. The separately built domain object serves as the expected value.
            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 1, codigoParcela: 1));

            List<LancamentoPagamento> lancamentos = _todosOsLancamentoPagamento.ObterTodos()!;

            Assert.Single(lancamentos);

            ValidarLancamento(lancamento, lancamentos.First());
        }
        [Fact]
        public void Deve_ser_possivel_obter_lancamentos_pelo_codigo_da_parcela()
        {
            _banco.LimparTabela(TabelaLancamento);

            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 1, codigoParcela: 5);

            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 1, codigoParcela: 5));

            // The only row seeded has parcela 5, so filtering by 5 must return exactly that one
            // row.
            List<LancamentoPagamento> lancamentos = _todosOsLancamentoPagamento.ObterTodosPorCodigoParcela(codigoParcela: 5);

            Assert.Single(lancamentos);

            ValidarLancamento(lancamento, lancamentos.First());
        }
        [Fact]
        public void Deve_ser_possivel_obter_lancamento_pelo_codigo()
        {
            _banco.LimparTabela(TabelaLancamento);

            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 1, codigoParcela: 1);
            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 1, codigoParcela: 1));

            // The row's Codigo is only known after insertion, so it is read back from the table
            // before the lookup.
            var codigoLancamento = _banco.ObterTodos<LancamentoPagamento>()!.Single().Codigo;

            var lancamentoBanco = _todosOsLancamentoPagamento.ObterPeloCodigo(codigoLancamento);

            Assert.NotNull(lancamentoBanco);
            Assert.Equal(codigoLancamento, lancamentoBanco.Codigo);

            ValidarLancamento(lancamento, lancamentoBanco);
        }
        [Fact]
        public void Deve_ser_possivel_atualizar_um_lancamento()
        {
            _banco.LimparTabela(TabelaLancamento);

            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 1, codigoParcela: 1);
            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 1, codigoParcela: 1));

            LancamentoPagamento lancamentoBanco = _banco.ObterTodos<LancamentoPagamento>()!.Single();

            // Only Observacao changes, so every other field checked by ValidarLancamento must come
            // back unchanged after the update.
            lancamentoBanco.Observacao = "Observação atualizada";

            _todosOsLancamentoPagamento.Atualizar(lancamentoBanco);

            // The row is reloaded by its Codigo through _banco, so the assertion sees what was
            // persisted, not the in-memory object.
            LancamentoPagamento lancamentoBancoAtualizado = _banco.ObterPor<LancamentoPagamento>(l => l.Codigo == lancamentoBanco.Codigo)!;

            // The expected object gets the same text, so ValidarLancamento expects the new
            // Observacao alongside the original values.
            lancamento.Observacao = "Observação atualizada";


            ValidarLancamento(lancamento, lancamentoBancoAtualizado);
        }
        [Fact]
        public void Deve_ser_possivel_atualizar_uma_lista_de_lancamentos()
        {
            _banco.LimparTabela(TabelaLancamento);

            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 1, codigoParcela: 1);
            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 1, codigoParcela: 1));

            LancamentoPagamento lancamentoBanco = _banco.ObterTodos<LancamentoPagamento>()!.Single();

            lancamentoBanco.Observacao = "Observação em lote";

            // A one-element collection exercises the batch path with the same expectation as the
            // single update above.
            _todosOsLancamentoPagamento.AtualizarLista([lancamentoBanco]);

            LancamentoPagamento lancamentoBancoAtualizado = _banco.ObterPor<LancamentoPagamento>(l => l.Codigo == lancamentoBanco.Codigo)!;

            lancamento.Observacao = "Observação em lote";

            ValidarLancamento(lancamento, lancamentoBancoAtualizado);
        }

        [Fact]
        public void Deve_ser_possivel_remover_um_lancamento()
        {
            _banco.LimparTabela(TabelaLancamento);

            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 1, codigoParcela: 1));

            int codigo = _banco.ObterTodos<LancamentoPagamento>()!.Single().Codigo;

            _todosOsLancamentoPagamento.Remover(codigo);

            // ObterPor gives null when no row matches the predicate, which is how the deletion is
            // confirmed.
            LancamentoPagamento lancamentoBanco = _banco.ObterPor<LancamentoPagamento>(l => l.Codigo == codigo)!;

            Assert.Null(lancamentoBanco);
        }

        [Fact]
        public void Deve_ser_possivel_remover_todos_os_lancamentos_por_codigo_de_retorno()
        {
            _banco.LimparTabela(TabelaLancamento);

            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 6, codigoParcela: 1));

            // RemoverTodos takes a collection of return codes. The only seeded row has
            // codigoRetorno 6, so the table must end up empty.
            _todosOsLancamentoPagamento.RemoverTodos([6]);

            List<LancamentoPagamento> lancamentosBanco = _banco.ObterTodos<LancamentoPagamento>()!;

            Assert.Empty(lancamentosBanco);
        }
        [Fact]
        public void Deve_ser_possivel_obter_lancamentos_por_numero_de_pagamento_e_codigo_de_retorno()
        {
            _banco.LimparTabela(TabelaLancamento);

            // The expected object and the seeded row share numeroPagamento 700 and codigoRetorno
            // 7, the two values the query filters on.
            LancamentoPagamento lancamento = DadosDeLancamentoPagamentoParaTeste.ObterLancamento(codigoRetorno: 7, numeroPagamento: 700);
            _banco.Inserir(TabelaLancamento, DadosDeLancamentoPagamentoParaTeste.ObterLancamentoParaTeste(codigoRetorno: 7, numeroPagamento: 700));

            var lancamentos = _todosOsLancamentoPagamento.ObterTodosNumeroPagamentoECodigoRetorno(numeroPagamento: 700, codigoDoRetorno: 7);

            Assert.Single(lancamentos);

            ValidarLancamento(lancamento, lancamentos.First());
        }
        /// <summary>
        /// Compares the business fields one by one but never Codigo. The expected object is built
        /// in memory and has no database-assigned code.
        /// </summary>
        private static void ValidarLancamento(LancamentoPagamento objetoEsperado, LancamentoPagamento objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.CodigoRetorno, objetoDoBanco.CodigoRetorno);
            Assert.Equal(objetoEsperado.CodigoParcela, objetoDoBanco.CodigoParcela);
            Assert.Equal(objetoEsperado.IdLancamentoContabil, objetoDoBanco.IdLancamentoContabil);
            Assert.Equal(objetoEsperado.TipoLancamento, objetoDoBanco.TipoLancamento);
            Assert.Equal(objetoEsperado.NumeroDocumento, objetoDoBanco.NumeroDocumento);
            Assert.Equal(objetoEsperado.NumeroPagamento, objetoDoBanco.NumeroPagamento);
            Assert.Equal(objetoEsperado.NumeroParceiro, objetoDoBanco.NumeroParceiro);
            Assert.Equal(objetoEsperado.NomeParceiro, objetoDoBanco.NomeParceiro);
            Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
            Assert.Equal(objetoEsperado.Observacao, objetoDoBanco.Observacao);
            Assert.Equal(objetoEsperado.CodigoContasPagar, objetoDoBanco.CodigoContasPagar);
        }

    }
}
