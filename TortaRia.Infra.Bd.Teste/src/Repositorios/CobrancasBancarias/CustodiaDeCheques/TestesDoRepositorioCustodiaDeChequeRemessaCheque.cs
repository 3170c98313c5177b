/*
 * Tests the remessa-cheque repository against three addon-database tables: the link table, the
 * custody table and the remessa table. PrepararTabelasBase empties all three and seeds custody and
 * remessa rows from fixture data. Preparar then adds one link row that joins the open remessa to
 * custody cheque 1001. Generated keys differ on every run, so tests look up ids by remessa
 * description and cheque number instead of hardcoding them. Read tests check that each returned
 * cheque carries joined custody and remessa columns; write tests change rows through the
 * repository and confirm them by reading back with the helper.
 */
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.CustodiaDeCheques
{
    /// <summary>
    /// Same collection name as the arquivo tests, so xUnit runs them one after another instead of
    /// letting them clear shared tables concurrently.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDoRepositorioCustodiaDeChequeRemessaCheque
    {
        private const string Tabela = "IV_IB_CustodiaDeChequeRemessaCheque";
        private const string TabelaCustodia = "IV_IB_CustodiaDeCheque";
        private const string TabelaRemessa = "IV_IB_CustodiaDeChequeRemessa";
        /// <summary>
        /// Description used to find the open remessa seeded by ObterRemessas, since its Codigo is
        /// generated and cannot be known ahead of time.
        /// </summary>
        private const string DescricaoRemessaEmAberto = "custodia-001.rem";
        private const int NumeroChequeDaCustodia = 1001;
        private const int OutroNumeroChequeDaCustodia = 1002;
        /// <summary>
        /// Passed as the status filter to ObterPorRemessaAberta, and also expected as both
        /// StatusChequeId and RemessaStatus of the seeded cheque.
        /// </summary>
        private const int StatusRemessaAberta = 1;
        private const int StatusRemessaProcessada = 2;

        private readonly ITodasAsCustodiaDeChequeRemessaCheque _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDoAddon;

        public TestesDoRepositorioCustodiaDeChequeRemessaCheque(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsCustodiaDeChequeRemessaCheque>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_cheques_com_dados_da_custodia_pela_remessa()
        {
            Preparar();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);

            var cheques = _repositorio.ObterPor(remessaId);

            var cheque = Assert.Single(cheques);
            ValidarCustodiaDeChequeRemessaCheque(cheque, remessaId);
        }

        [Fact]
        public void Deve_obter_cheques_pelos_codigos()
        {
            Preparar();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);
            // This is the Codigo of the link row itself, not of the custody cheque, which is what
            // ObterPor(List<int>) expects.
            var codigoCheque = _banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon).Codigo;

            var cheques = _repositorio.ObterPor(new List<int> { codigoCheque });
            var cheque = Assert.Single(cheques);

            ValidarCustodiaDeChequeRemessaCheque(cheque, remessaId);
        }

        [Fact]
        public void Deve_obter_cheque_pela_custodia_em_remessa_aberta()
        {
            Preparar();
            var codigoCustodiaCheque = ObterCustodiaId(NumeroChequeDaCustodia);

            // Takes custody ids rather than link codes; one row comes back because the seeded link
            // points to a remessa whose status equals StatusRemessaAberta.
            var cheques = _repositorio.ObterPorRemessaAberta(new List<int> { codigoCustodiaCheque }, StatusRemessaAberta);

            Assert.Single(cheques);
        }

        [Fact]
        public void Deve_obter_lista_vazia_quando_custodia_nao_esta_em_remessa_com_o_status_informado()
        {
            Preparar();
            var codigoCustodiaCheque = ObterCustodiaId(NumeroChequeDaCustodia);

            // Same custody cheque with a different status gives nothing, showing the status
            // argument really filters the join.
            var cheques = _repositorio.ObterPorRemessaAberta(new List<int> { codigoCustodiaCheque }, StatusRemessaProcessada);

            Assert.Empty(cheques);
        }

        [Fact]
        public void Deve_incluir_cheque_da_remessa()
        {
            PrepararTabelasBase();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);
            var codigoCustodiaCheque = ObterCustodiaId(NumeroChequeDaCustodia);
            var remessaCheque = DadosDeCustodiaDeChequeParaTeste.ObterRemessaCheque(remessaId, codigoCustodiaCheque);

            _repositorio.Incluir(new List<CustodiaDeChequeRemessaCheque> { remessaCheque });
            var gravado = _banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon);

            Assert.Equal(remessaCheque.CodigoCustodiaCheque, gravado.CodigoCustodiaCheque);
        }

        [Fact]
        public void Deve_atualizar_cheque_da_remessa()
        {
            PrepararTabelasBase();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);
            var codigoCustodiaChequeAnterior = ObterCustodiaId(NumeroChequeDaCustodia);
            var novoCodigoCustodiaCheque = ObterCustodiaId(OutroNumeroChequeDaCustodia);
            // Writes the link row directly with the helper and omits Codigo, leaving the key to
            // the database, so Atualizar is tested apart from Incluir.
            _banco.Inserir(
                Tabela,
                new Dictionary<string, object>
                {
                    ["RemessaId"] = remessaId,
                    ["CodigoCustodiaCheque"] = codigoCustodiaChequeAnterior
                },
                _bancoDoAddon);

            var salvo = _banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon);
            salvo.CodigoCustodiaCheque = novoCodigoCustodiaCheque;

            _repositorio.Atualizar(new List<CustodiaDeChequeRemessaCheque> { salvo });
            // Read back by Codigo rather than remessa id, so the check targets the exact row that
            // was updated.
            var atualizado = _banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.Codigo == salvo.Codigo, _bancoDoAddon);

            Assert.Equal(novoCodigoCustodiaCheque, atualizado.CodigoCustodiaCheque);
        }

        [Fact]
        public void Deve_remover_cheques_por_entidades()
        {
            Preparar();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);
            var cheque = _banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon);

            _repositorio.Remover(new List<CustodiaDeChequeRemessaCheque> { cheque });

            Assert.Null(_banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon));
        }

        [Fact]
        public void Deve_remover_cheques_pela_remessa()
        {
            Preparar();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);

            _repositorio.Remover(remessaId);

            Assert.Null(_banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon));
        }

        [Fact]
        public void Deve_remover_cheques_pelos_codigos()
        {
            Preparar();
            var remessaId = ObterRemessaId(DescricaoRemessaEmAberto);
            var codigoCheque = _banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon).Codigo;

            _repositorio.Remover(new List<int> { codigoCheque });

            Assert.Null(_banco.ObterPor<CustodiaDeChequeRemessaCheque>(x => x.RemessaId == remessaId, _bancoDoAddon));
        }

        private void Preparar()
        {
            PrepararTabelasBase();
            InserirVinculos();
        }

        private void PrepararTabelasBase()
        {
            // The link table is emptied before the custody and remessa rows whose ids its rows
            // hold.
            _banco.LimparTabela(Tabela, _bancoDoAddon);
            _banco.LimparTabela(TabelaCustodia, _bancoDoAddon);
            _banco.LimparTabela(TabelaRemessa, _bancoDoAddon);

            foreach (var custodia in DadosDeCustodiaDeChequeParaTeste.ObterCustodias())
                _banco.Inserir(TabelaCustodia, custodia, _bancoDoAddon);

            foreach (var remessa in DadosDeCustodiaDeChequeParaTeste.ObterRemessas())
                _banco.Inserir(TabelaRemessa, remessa, _bancoDoAddon);
        }

        private void InserirVinculos()
        {
            // The template row cannot know this run's generated keys, so its RemessaId and
            // CodigoCustodiaCheque are overwritten with ids looked up after seeding.
            var vinculo = DadosDeCustodiaDeChequeParaTeste.ObterChequesDaRemessa().First();
            vinculo["RemessaId"] = ObterRemessaId(DescricaoRemessaEmAberto);
            vinculo["CodigoCustodiaCheque"] = ObterCustodiaId(NumeroChequeDaCustodia);
            _banco.Inserir(Tabela, vinculo, _bancoDoAddon);
        }

        /// <summary>
        /// Reading Codigo throws a null reference if no remessa with this description was seeded,
        /// because the helper returns null on no match.
        /// </summary>
        private int ObterRemessaId(string descricao) => _banco.ObterPor<CustodiaDeChequeRemessa>(x => x.Descricao == descricao, _bancoDoAddon).Codigo;

        private int ObterCustodiaId(int numeroCheque) => _banco.ObterPor<CustodiaDeCheque>(x => x.NumeroCheque == numeroCheque, _bancoDoAddon).Codigo;

        /// <summary>
        /// The expected values must match the seeded custody and remessa fixture rows. NumeroCheque
        /// equal to NumeroChequeDaCustodia confirms the joined custody is the one Preparar linked.
        /// RemessaStatus confirms the remessa columns were joined too.
        /// </summary>
        private static void ValidarCustodiaDeChequeRemessaCheque(CustodiaDeChequeRemessaCheque cheque, int remessaIdEsperado)
        {
            Assert.True(cheque.Codigo > 0);
            Assert.True(cheque.CodigoCustodiaCheque > 0);
            Assert.Equal(remessaIdEsperado, cheque.RemessaId);
            Assert.Equal("1234", cheque.Agencia);
            Assert.Equal(101, cheque.CodigoCheque);
            Assert.Equal("C0001", cheque.CodigoParceiro);
            Assert.Equal("12345-6", cheque.Conta);
            Assert.Equal("1.1.1", cheque.ContaContabil);
            Assert.Equal(new System.DateTime(2026, 8, 10), cheque.DataCheque);
            Assert.Equal(NumeroChequeDaCustodia, cheque.NumeroCheque);
            Assert.Equal(101, cheque.CotasAReceberId);
            Assert.Equal(new System.DateTime(2026, 8, 10), cheque.DataRecibo);
            Assert.False(cheque.EhPreDatado);
            Assert.Equal("Parceiro teste", cheque.NomeParceiro);
            Assert.Equal("001", cheque.NumeroBanco);
            Assert.Equal("BR", cheque.PaisBanco);
            Assert.Equal(StatusRemessaAberta, cheque.StatusChequeId);
            Assert.Equal(StatusRemessaAberta, cheque.RemessaStatus);
            Assert.Equal(100m, cheque.ValorCheque);
            Assert.Equal("CB1001", cheque.CodigoDeBarraCheque);
            Assert.Equal("1234", cheque.AgenciaContrato);
            Assert.Equal("99999-9", cheque.ContaContrato);
            Assert.False(cheque.ChequeSemAgenciaOuConta);
        }
    }
}
