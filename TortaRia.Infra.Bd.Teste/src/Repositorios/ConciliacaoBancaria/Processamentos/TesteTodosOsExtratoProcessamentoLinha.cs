/*
 * Integration tests for the ITodosOsExtratoProcessamentoLinha repository, checked against a real
 * table through a separate test-database helper. Both services come from the fixture's service
 * provider. Every test follows the same order: clear the table, seed rows through the helper, call
 * one repository method, then read rows back through the helper and compare them field by field.
 * The stored ids are not taken from the test data. Each expected object therefore gets its Id from
 * the stored row with the same Documento before the comparison runs. No test removes its rows
 * afterwards, so each one must clear the table first rather than rely on what an earlier test
 * left.
 */
using System.Linq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ConciliacaoBancaria.Processamentos
{
    /// <summary>
    /// xUnit runs test classes that share a named collection one after another, not in parallel.
    /// These tests need that, because they all clear and fill the same table.
    /// </summary>
    [Xunit.CollectionAttribute("TestesMigracoesERepositorios")]
    public class TesteTodosOsExtratoProcessamentoLinha
    {
        /// <summary>
        /// The repository under test. Each test calls exactly one of its methods, between seeding
        /// and reading back.
        /// </summary>
        private readonly MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ITodosOsExtratoProcessamentoLinha _todosOsExtratoProcessamentoLinha;
        /// <summary>
        /// Setup and verification go through this helper, not the repository, so the repository is
        /// never checked against itself.
        /// </summary>
        private readonly TortaRia.Infra.Bd.Teste.EstruturaParaTestes.IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// This name is used only for clearing and seeding. Reads go through the helper's generic
        /// ObterTodos and ObterPor, typed on the entity.
        /// </summary>
        private const string TabelaExtratoProcessamentoLinha = "IV_IB_ExtratoProcessamentoLinha";

        /// <summary>
        /// xUnit builds a new instance for every test, so both services are resolved again from the
        /// shared fixture's provider before each test.
        /// </summary>
        public TesteTodosOsExtratoProcessamentoLinha(TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TesteFixture fixture)
        {
            _todosOsExtratoProcessamentoLinha = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ITodosOsExtratoProcessamentoLinha>(fixture.Provider)
                ?? throw new System.Exception("Serviço ITodosOsExtratoProcessamentoLinha não encontrado");
            _banco = Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions.GetRequiredService<TortaRia.Infra.Bd.Teste.EstruturaParaTestes.IBancoDeDadosParaTeste>(fixture.Provider);
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_incluir_linhas_de_processamento_de_extrato()
        {
            // Starting from an empty table lets the later Count of 2 prove that Incluir wrote
            // exactly the two rows it was given and nothing more.
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);

            var credito = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            var debito = DadosDeExtratoProcessamentoLinhaParaTeste.ObterDebitoDoBeldeLor();

            // Both lines are sent in one call, so this also checks that a batch of two becomes two
            // separate stored rows.
            _todosOsExtratoProcessamentoLinha.Incluir(new[] { credito, debito });

            var linhasDoBanco = _banco.ObterTodos<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>();
            // Rows are matched by Documento, because their ids are known only after the insert.
            var creditoDoBanco = linhasDoBanco.First(x => x.Documento == "DOC-BB-0001");
            var debitoDoBanco = linhasDoBanco.First(x => x.Documento == "DOC-BB-0002");

            Xunit.Assert.Equal(2, linhasDoBanco.Count);
            // Positive and different ids show that each stored row received its own id.
            Xunit.Assert.True(creditoDoBanco.Id > 0);
            Xunit.Assert.True(debitoDoBanco.Id > 0);
            Xunit.Assert.NotEqual(creditoDoBanco.Id, debitoDoBanco.Id);
            // Id is left out of this comparison because the stored ids were checked above,
            // whatever Incluir does with the Id of the objects passed in.
            ValidarCamposDaLinhaSemId(credito, creditoDoBanco);
            ValidarCamposDaLinhaSemId(debito, debitoDoBanco);
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_atualizar_todos_os_campos_da_linha_de_processamento_de_extrato()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            // The single row is seeded through the helper, not Incluir, so this test depends on
            // Atualizar alone.
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterExtratoProcessamentoLinhaParaTeste(501, "12345-6"));

            // The seeded row must carry Documento "DOC-BB-0001", or this lookup finds nothing to
            // update.
            var idDaLinha = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");
            // The stored id is the only value here that ties the updated object to the seeded row.
            var extratoAtualizado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterExtratoProcessamentoLinhaAtualizada(idDaLinha);

            _todosOsExtratoProcessamentoLinha.Atualizar(new[] { extratoAtualizado });

            // The row is read back by the same id, and the full check below includes Id.
            var extratoDoBanco = _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>(x => x.Id == idDaLinha);

            // Every compared field must equal the updated object. A column that Atualizar skips
            // fails here only if the updated data gives it a value different from the seed.
            ValidarExtratoProcessamentoLinha(extratoAtualizado, extratoDoBanco);
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_remover_linhas_de_processamento_de_extrato()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            // This set holds three rows: the BeldeLor credit and debit (DOC-BB-0001 and
            // DOC-BB-0002) and the Itaú credit (DOC-ITAU-0001). The counts of 2 after one removal
            // and of 3 for runs 501 and 502 depend on it.
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            // The object handed to Remover is rebuilt from the data class. It gets only the stored
            // Id of the row to delete.
            var creditoRemovido = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            creditoRemovido.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");

            // The expected survivors also get their stored ids, so the full comparison, Id
            // included, can run on them after the removal.
            var debitoMantidoEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterDebitoDoBeldeLor();
            debitoMantidoEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0002");

            var creditoDoItauMantidoEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoItau();
            creditoDoItauMantidoEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-ITAU-0001");

            // Only the BeldeLor credit is removed. The count of 2 and the full field checks
            // on the other two rows show that nothing else was deleted or changed.
            _todosOsExtratoProcessamentoLinha.Remover(new[] { creditoRemovido });
            var linhasDoBanco = _banco.ObterTodos<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>();

            Xunit.Assert.Equal(2, linhasDoBanco.Count);
            // Absence is checked by the removed row's stored id, because its Documento is the same
            // as the expected credit's.
            Xunit.Assert.DoesNotContain(linhasDoBanco, x => x.Id == creditoRemovido.Id);
            ValidarExtratoProcessamentoLinha(debitoMantidoEsperado, linhasDoBanco.First(x => x.Id == debitoMantidoEsperado.Id));
            ValidarExtratoProcessamentoLinha(creditoDoItauMantidoEsperado, linhasDoBanco.First(x => x.Id == creditoDoItauMantidoEsperado.Id));
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_remover_todas_as_linhas_pelos_codigos_dos_processamentos()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            // The survivor's id is looked up before RemoverTodos. The comparison afterwards then
            // also proves the remaining row kept that id.
            var linhaMantidaEsperada = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoItau();
            linhaMantidaEsperada.Id = ObterIdDaLinhaPeloDocumento("DOC-ITAU-0001");

            // The seed has the BeldeLor credit and debit under run 501 and the Itaú credit
            // under another run. Removing run 501 must take both 501 lines and leave exactly the
            // Itaú line.
            _todosOsExtratoProcessamentoLinha.RemoverTodos(new[] { 501 });
            var linhasDoBanco = _banco.ObterTodos<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>();

            // Single fails on an empty result as well as on extra rows. It therefore catches
            // RemoverTodos deleting too much as well as too little.
            Xunit.Assert.Single(linhasDoBanco);
            ValidarExtratoProcessamentoLinha(linhaMantidaEsperada, linhasDoBanco.First());
        }

        [Xunit.FactAttribute]
        public void Deve_remover_somente_as_linhas_dos_processamentos_informados()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());
            // A second insert adds a Bradesco credit on top of the three seeded rows, making four.
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBradescoParaTeste());

            // The seeded Bradesco row and this expected entity come from two different methods of
            // the data class, so the two must hold the same values for the comparison to pass.
            var linhaMantidaEsperada = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBradesco();
            linhaMantidaEsperada.Id = ObterIdDaLinhaPeloDocumento("DOC-BRAD-0001");

            // Run 501 holds the two BeldeLor rows, and run 502 holds the Itaú row, since
            // ObterTodosPor returns 2 for 501 alone and 3 for both runs. Removing both runs takes
            // 3 of the 4 rows, so the Bradesco row must belong to neither run.
            _todosOsExtratoProcessamentoLinha.RemoverTodos(new[] { 501, 502 });
            var linhasDoBanco = _banco.ObterTodos<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>();

            // Exactly one row must remain, and it must match the Bradesco expectation in every
            // field, Id included.
            Xunit.Assert.Single(linhasDoBanco);
            ValidarExtratoProcessamentoLinha(linhaMantidaEsperada, linhasDoBanco.First());
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_obter_linhas_pelos_ids()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            var creditoDoBeldeLorEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            creditoDoBeldeLorEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");

            var creditoDoItauEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoItau();
            creditoDoItauEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-ITAU-0001");

            // The two ids belong to rows of different runs, so this shows the lookup is not tied
            // to a single run.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterPor(new[] { creditoDoBeldeLorEsperado.Id, creditoDoItauEsperado.Id });

            // A count of 2 shows that the unrequested BeldeLor debit was left out.
            Xunit.Assert.Equal(2, linhasRetornadas.Count);
            ValidarExtratoProcessamentoLinha(creditoDoBeldeLorEsperado, linhasRetornadas.First(x => x.Id == creditoDoBeldeLorEsperado.Id));
            ValidarExtratoProcessamentoLinha(creditoDoItauEsperado, linhasRetornadas.First(x => x.Id == creditoDoItauEsperado.Id));
        }

        [Xunit.FactAttribute]
        public void Nao_deve_obter_linhas_por_ids_inexistentes()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            // No stored row can have id -1, since the insert test asserts that stored ids are
            // positive.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterPor(new[] { -1 });

            // Assert.Empty fails on a null collection, so the repository must return an empty
            // collection here, not null.
            Xunit.Assert.Empty(linhasRetornadas);
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_obter_linhas_pela_conta_bancaria()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            var creditoEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            creditoEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");

            var debitoEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterDebitoDoBeldeLor();
            debitoEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0002");

            // Only the two BeldeLor lines belong to account 12345-6. The Itaú line must not
            // be returned.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterPorConta("12345-6");

            Xunit.Assert.Equal(2, linhasRetornadas.Count);
            ValidarExtratoProcessamentoLinha(creditoEsperado, linhasRetornadas.First(x => x.Id == creditoEsperado.Id));
            ValidarExtratoProcessamentoLinha(debitoEsperado, linhasRetornadas.First(x => x.Id == debitoEsperado.Id));
        }

        [Xunit.FactAttribute]
        public void Nao_deve_obter_linhas_de_conta_bancaria_sem_lancamentos()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            // "00000-0" is not the account of any seeded row. The result must be an empty
            // collection, not null.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterPorConta("00000-0");

            Xunit.Assert.Empty(linhasRetornadas);
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_obter_todas_as_linhas_pelo_codigo_do_processamento()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            var creditoEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            creditoEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");

            var debitoEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterDebitoDoBeldeLor();
            debitoEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0002");

            // This is the single-run overload. Run 501 holds exactly the two BeldeLor lines.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(501);

            // The Itaú row is in run 502, so a count of 2 shows it was not included.
            Xunit.Assert.Equal(2, linhasRetornadas.Count);
            ValidarExtratoProcessamentoLinha(creditoEsperado, linhasRetornadas.First(x => x.Id == creditoEsperado.Id));
            ValidarExtratoProcessamentoLinha(debitoEsperado, linhasRetornadas.First(x => x.Id == debitoEsperado.Id));
        }

        [Xunit.FactAttribute]
        public void Nao_deve_obter_linhas_pelo_codigo_de_processamento_inexistente()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            // -1 is not the run of any seeded row, so the result must be an empty collection.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(-1);

            Xunit.Assert.Empty(linhasRetornadas);
        }

        [Xunit.FactAttribute]
        public void Deve_ser_possivel_obter_todas_as_linhas_pelos_codigos_dos_processamentos()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            var creditoDoBeldeLorEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            creditoDoBeldeLorEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");

            var debitoDoBeldeLorEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterDebitoDoBeldeLor();
            debitoDoBeldeLorEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0002");

            var creditoDoItauEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoItau();
            creditoDoItauEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-ITAU-0001");

            // With the flag false, no pre-posting filter applies, and all three seeded rows across
            // both runs come back. The next test passes true and gets 2.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(new[] { 501, 502 }, false);

            // Three is every seeded row, so each run's rows must be included and none counted
            // twice.
            Xunit.Assert.Equal(3, linhasRetornadas.Count);
            ValidarExtratoProcessamentoLinha(creditoDoBeldeLorEsperado, linhasRetornadas.First(x => x.Id == creditoDoBeldeLorEsperado.Id));
            ValidarExtratoProcessamentoLinha(debitoDoBeldeLorEsperado, linhasRetornadas.First(x => x.Id == debitoDoBeldeLorEsperado.Id));
            ValidarExtratoProcessamentoLinha(creditoDoItauEsperado, linhasRetornadas.First(x => x.Id == creditoDoItauEsperado.Id));
        }

        [Xunit.FactAttribute]
        public void Deve_obter_somente_linhas_com_pre_lancamento_pelos_codigos_dos_processamentos()
        {
            _banco.LimparTabela(TabelaExtratoProcessamentoLinha, null);
            _banco.Inserir(TabelaExtratoProcessamentoLinha, DadosDeExtratoProcessamentoLinhaParaTeste.ObterLinhasDosExtratosParaTeste());

            var creditoDoBeldeLorEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoBeldeLor();
            creditoDoBeldeLorEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-BB-0001");

            var creditoDoItauEsperado = DadosDeExtratoProcessamentoLinhaParaTeste.ObterCreditoDoItau();
            creditoDoItauEsperado.Id = ObterIdDaLinhaPeloDocumento("DOC-ITAU-0001");

            // With the flag set, only lines that carry a pre-posting come back. Of the three
            // seeded lines in 501 and 502, the BeldeLor debit has none, so 3 drops to 2.
            var linhasRetornadas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(new[] { 501, 502 }, true);

            Xunit.Assert.Equal(2, linhasRetornadas.Count);
            // The excluded debit is checked by Documento, because this test never looks up its id.
            Xunit.Assert.DoesNotContain(linhasRetornadas, x => x.Documento == "DOC-BB-0002");
            ValidarExtratoProcessamentoLinha(creditoDoBeldeLorEsperado, linhasRetornadas.First(x => x.Id == creditoDoBeldeLorEsperado.Id));
            ValidarExtratoProcessamentoLinha(creditoDoItauEsperado, linhasRetornadas.First(x => x.Id == creditoDoItauEsperado.Id));
        }

        /// <summary>
        /// Gives the stored id of the row with this Documento, so expected objects built from the
        /// data class can carry the database's id.
        /// </summary>
        private int ObterIdDaLinhaPeloDocumento(string documento)
        {
            // Each Documento must appear in only one seeded row for this lookup to pick out a
            // single row.
            return _banco.ObterPor<MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha>(x => x.Documento == documento).Id;
        }

        /// <summary>
        /// Runs the full comparison: first NotNull, so a missing row fails as an assertion instead
        /// of a NullReferenceException, then Id, then every other field.
        /// </summary>
        private static void ValidarExtratoProcessamentoLinha(MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha? objetoEsperado, MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha? objetoDoBanco)
        {
            Xunit.Assert.NotNull(objetoDoBanco);
            Xunit.Assert.Equal(objetoEsperado.Id, objetoDoBanco.Id);

            ValidarCamposDaLinhaSemId(objetoEsperado, objetoDoBanco);
        }

        /// <summary>
        /// Compares every field except Id. The insert test calls it directly, because there the ids
        /// are checked separately. A property added to the entity is not verified until a line is
        /// added here.
        /// </summary>
        private static void ValidarCamposDaLinhaSemId(MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha? objetoEsperado, MeldeVel.Dominio.ConciliacaoBancaria.Processamento.ExtratoProcessamentoLinha? objetoDoBanco)
        {
            // The null check on the stored row must come first, since every line below reads its
            // properties.
            Xunit.Assert.NotNull(objetoDoBanco);
            Xunit.Assert.Equal(objetoEsperado.ProcessamentoId, objetoDoBanco.ProcessamentoId);
            Xunit.Assert.Equal(objetoEsperado.CodigoDaFilial, objetoDoBanco.CodigoDaFilial);
            Xunit.Assert.Equal(objetoEsperado.Convenio, objetoDoBanco.Convenio);
            Xunit.Assert.Equal(objetoEsperado.DataContabil, objetoDoBanco.DataContabil);
            Xunit.Assert.Equal(objetoEsperado.DataLancamento, objetoDoBanco.DataLancamento);
            Xunit.Assert.Equal(objetoEsperado.Banco, objetoDoBanco.Banco);
            Xunit.Assert.Equal(objetoEsperado.Agencia, objetoDoBanco.Agencia);
            Xunit.Assert.Equal(objetoEsperado.Conta, objetoDoBanco.Conta);
            Xunit.Assert.Equal(objetoEsperado.TipoDeInscricao, objetoDoBanco.TipoDeInscricao);
            // Raw values and their Enum counterparts, such as TipoDeInscricao and
            // TipoDeInscricaoEnum, are asserted separately, so both must match after the round
            // trip.
            Xunit.Assert.Equal(objetoEsperado.TipoDeInscricaoEnum, objetoDoBanco.TipoDeInscricaoEnum);
            Xunit.Assert.Equal(objetoEsperado.NumeroDaInscricao, objetoDoBanco.NumeroDaInscricao);
            Xunit.Assert.Equal(objetoEsperado.Documento, objetoDoBanco.Documento);
            Xunit.Assert.Equal(objetoEsperado.NumeroLancamento, objetoDoBanco.NumeroLancamento);
            Xunit.Assert.Equal(objetoEsperado.Categoria, objetoDoBanco.Categoria);
            Xunit.Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
            Xunit.Assert.Equal(objetoEsperado.Ocorrencia, objetoDoBanco.Ocorrencia);
            Xunit.Assert.Equal(objetoEsperado.ValorLancamento, objetoDoBanco.ValorLancamento);
            Xunit.Assert.Equal(objetoEsperado.BancoOrigem, objetoDoBanco.BancoOrigem);
            Xunit.Assert.Equal(objetoEsperado.AgenciaOrigem, objetoDoBanco.AgenciaOrigem);
            Xunit.Assert.Equal(objetoEsperado.ContaOrigem, objetoDoBanco.ContaOrigem);
            Xunit.Assert.Equal(objetoEsperado.TipoDeOperacao, objetoDoBanco.TipoDeOperacao);
            Xunit.Assert.Equal(objetoEsperado.TipoDeOperacaoEnum, objetoDoBanco.TipoDeOperacaoEnum);
            Xunit.Assert.Equal(objetoEsperado.TipoDeLancamento, objetoDoBanco.TipoDeLancamento);
            Xunit.Assert.Equal(objetoEsperado.TipoDeLancamentoEnum, objetoDoBanco.TipoDeLancamentoEnum);
            Xunit.Assert.Equal(objetoEsperado.ContaContabil, objetoDoBanco.ContaContabil);
            Xunit.Assert.Equal(objetoEsperado.OrigemDaContraPartida, objetoDoBanco.OrigemDaContraPartida);
            Xunit.Assert.Equal(objetoEsperado.OrigemDaContraPartidaEnum, objetoDoBanco.OrigemDaContraPartidaEnum);
            Xunit.Assert.Equal(objetoEsperado.ContaContabilContraPartida, objetoDoBanco.ContaContabilContraPartida);
            Xunit.Assert.Equal(objetoEsperado.DescricaoContraPartida, objetoDoBanco.DescricaoContraPartida);
            Xunit.Assert.Equal(objetoEsperado.CriterioDaConciliacao, objetoDoBanco.CriterioDaConciliacao);
            Xunit.Assert.Equal(objetoEsperado.CriterioDaConciliacaoEnum, objetoDoBanco.CriterioDaConciliacaoEnum);
            Xunit.Assert.Equal(objetoEsperado.CodigoDoExtratoNoSap, objetoDoBanco.CodigoDoExtratoNoSap);
            Xunit.Assert.Equal(objetoEsperado.Conciliado, objetoDoBanco.Conciliado);
            Xunit.Assert.Equal(objetoEsperado.TransacaoId, objetoDoBanco.TransacaoId);
            Xunit.Assert.Equal(objetoEsperado.LinhaId, objetoDoBanco.LinhaId);
            Xunit.Assert.Equal(objetoEsperado.PreLancamento, objetoDoBanco.PreLancamento);
            Xunit.Assert.Equal(objetoEsperado.ConciliacaoId, objetoDoBanco.ConciliacaoId);
            Xunit.Assert.Equal(objetoEsperado.TransacaoIdentificada, objetoDoBanco.TransacaoIdentificada);
            Xunit.Assert.Equal(objetoEsperado.TransacaoIdentificadaEnum, objetoDoBanco.TransacaoIdentificadaEnum);
            Xunit.Assert.Equal(objetoEsperado.CnpjFilial, objetoDoBanco.CnpjFilial);
            Xunit.Assert.Equal(objetoEsperado.Projeto, objetoDoBanco.Projeto);
            Xunit.Assert.Equal(objetoEsperado.Dimensao1, objetoDoBanco.Dimensao1);
            Xunit.Assert.Equal(objetoEsperado.Dimensao2, objetoDoBanco.Dimensao2);
            Xunit.Assert.Equal(objetoEsperado.Dimensao3, objetoDoBanco.Dimensao3);
            Xunit.Assert.Equal(objetoEsperado.Dimensao4, objetoDoBanco.Dimensao4);
            Xunit.Assert.Equal(objetoEsperado.Dimensao5, objetoDoBanco.Dimensao5);
            Xunit.Assert.Equal(objetoEsperado.ErroNaConciliacao, objetoDoBanco.ErroNaConciliacao);
            Xunit.Assert.Equal(objetoEsperado.LogDoErro, objetoDoBanco.LogDoErro);
            Xunit.Assert.Equal(objetoEsperado.ComplementoDocumento, objetoDoBanco.ComplementoDocumento);
            Xunit.Assert.Equal(objetoEsperado.CodigoContaAReceber, objetoDoBanco.CodigoContaAReceber);
            Xunit.Assert.Equal(objetoEsperado.ItemFormularioPadrao, objetoDoBanco.ItemFormularioPadrao);
            Xunit.Assert.Equal(objetoEsperado.CodigoContaAPagar, objetoDoBanco.CodigoContaAPagar);
            Xunit.Assert.Equal(objetoEsperado.SaldoInicial, objetoDoBanco.SaldoInicial);
            Xunit.Assert.Equal(objetoEsperado.TipoGerarCreditoRegistroNaoIdentificado, objetoDoBanco.TipoGerarCreditoRegistroNaoIdentificado);
            Xunit.Assert.Equal(objetoEsperado.TipoGerarCreditoRegistroNaoIdentificadoEnum, objetoDoBanco.TipoGerarCreditoRegistroNaoIdentificadoEnum);
            Xunit.Assert.Equal(objetoEsperado.CodigoIdentificadorExtrato, objetoDoBanco.CodigoIdentificadorExtrato);
            Xunit.Assert.Equal(objetoEsperado.NaoIdentificadoParceiro, objetoDoBanco.NaoIdentificadoParceiro);
            // This is the last field compared. Equal uses each property's default equality, so
            // strings must match exactly and date values to the precision the table stores.
            Xunit.Assert.Equal(objetoEsperado.TextoInformacaoComplementar, objetoDoBanco.TextoInformacaoComplementar);
        }
    }
}
