/*
 * Integration tests for the repository that returns document installments together with their bank
 * slip data. Every test first calls Preparar, which empties the shared tables and reseeds
 * companies, entry invoices, installments, slips and grouped installments. It then queries the
 * repository by document id and type, or by lists of them, and checks the rows returned. Rows are
 * split across two databases, the addon one and the logged company's one, both resolved from the
 * fixture's service provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, which matters here because every test
    /// clears and refills the same tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodasAsParcelaDocumentoComBoleto
    {
        private const string NossoNumeroDoBoleto = "100001";
        private const string ObservacaoDoBoleto = "Observação do boleto";

        private readonly ITodasAsParcelaDocumentoComBoleto _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Name of the addon database, which holds the company, slip and grouped installment
        /// tables.
        /// </summary>
        private readonly string _bancoDoAddon;
        /// <summary>
        /// Name of the company database, which holds the OPCH and PCH6 tables.
        /// </summary>
        private readonly string _bancoDaEmpresa;

        public TestesDeTodasAsParcelaDocumentoComBoleto(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsParcelaDocumentoComBoleto>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
            // The logged local company is cast to IEmpresa to read its database name.
            _bancoDaEmpresa = ((IEmpresa)fixture.Provider.GetRequiredService<IEmpresaLocalLogada>()).BancoDeDados;
        }

        [Fact]
        public void Deve_obter_parcela_com_boleto_pelo_documento_e_tipo()
        {
            Preparar();

            // The slip is read back by its NossoNumero because its Codigo is not set by the test,
            // and the expected BoletoId must match it.
            var boleto = _banco.ObterPor<BoletoDeCobranca>(
                x => x.NossoNumero == NossoNumeroDoBoleto,
                _bancoDoAddon);

            // Document 10 of type 18 should yield exactly one installment linked to the slip
            // above.
            var parcelasComBoleto = _repositorio.ObterPor(10, 18);

            Assert.NotNull(boleto);
            Assert.Single(parcelasComBoleto);

            // These values must match the data from DadosDeParcelaDocumentoComBoletoParaTeste;
            // changing either side alone breaks this test.
            var esperado = DadosDeParcelaDocumentoComBoletoParaTeste.ObterParcelaDocumentoComBoleto(
                documentoId: 10,
                tipoDocumento: 18,
                parcelaId: 1,
                vencimento: new DateTime(2026, 9, 10),
                vencimentoBoleto: new DateTime(2026, 9, 10),
                boletoId: boleto.Codigo.ToString(),
                nossoNumero: NossoNumeroDoBoleto,
                dataGeracaoBoleto: new DateTime(2026, 8, 10),
                statusId: "1",
                modalidadeId: "2",
                situacaoId: "3",
                observacao: ObservacaoDoBoleto,
                numeroControle: "CTRL-1",
                contratoId: "7",
                parcelaAgrupada: "Não",
                gerarBoleto: "Sim",
                formaDePagamento: "BOL",
                valorParcela: 150m);

            var doBanco = parcelasComBoleto.First();

            ValidarCamposDaParcela(esperado, doBanco);
        }

        [Fact]
        public void Deve_obter_parcela_agrupada_com_boleto()
        {
            Preparar();

            // Only the count of rows for document 11 is checked, not its fields.
            var parcelasComBoleto = _repositorio.ObterPor(11, 18);

            Assert.Single(parcelasComBoleto);
        }

        [Fact]
        public void Deve_obter_parcelas_por_listas_de_documentos_e_tipos()
        {
            Preparar();

            // Both requested documents, 10 and 12, use type 18.
            var parcelasComBoleto = _repositorio.ObterPor(
                new List<int> { 10, 12 },
                new List<int> { 18, 18 });

            Assert.Equal(2, parcelasComBoleto.Count);
            Assert.Contains(parcelasComBoleto, x => x.DocumentoId == 10 && x.BoletoId != null);
            // Document 12 is still returned, but with a null BoletoId.
            Assert.Contains(parcelasComBoleto, x => x.DocumentoId == 12 && x.BoletoId == null);
        }

        [Fact]
        public void Nao_deve_vincular_boleto_cancelado_a_parcela()
        {
            Preparar();

            // Document 12 is seeded through ObterNotaFiscalDeEntradaComBoletoCancelado, so its
            // installment exists but its slip must not be attached.
            var parcelasComBoleto = _repositorio.ObterPor(12, 18);

            Assert.Single(parcelasComBoleto);

            var doBanco = parcelasComBoleto.First();
            Assert.Null(doBanco.BoletoId);
        }

        [Fact]
        public void Deve_retornar_vazio_quando_documento_nao_existir()
        {
            Preparar();

            // 999 is absent from the seeded data, so an empty collection is expected rather than
            // null.
            var parcelasComBoleto = _repositorio.ObterPor(999, 18);

            Assert.Empty(parcelasComBoleto);
        }

        /// <summary>
        /// Comparing field by field makes a failure report the exact field that differs.
        /// </summary>
        private static void ValidarCamposDaParcela(ParcelaDocumentoComBoleto esperado, ParcelaDocumentoComBoleto doBanco)
        {
            Assert.Equal(esperado.DocumentoId, doBanco.DocumentoId);
            Assert.Equal(esperado.TipoDocumento, doBanco.TipoDocumento);
            Assert.Equal(esperado.ParcelaId, doBanco.ParcelaId);
            Assert.Equal(esperado.Vencimento, doBanco.Vencimento);
            Assert.Equal(esperado.VencimentoBoleto, doBanco.VencimentoBoleto);

            Assert.Equal(esperado.BoletoId, doBanco.BoletoId);
            Assert.Equal(esperado.NossoNumero, doBanco.NossoNumero);
            Assert.Equal(esperado.DataGeracaoBoleto, doBanco.DataGeracaoBoleto);
            Assert.Equal(esperado.StatusId, doBanco.StatusId);
            Assert.Equal(esperado.ModalidadeId, doBanco.ModalidadeId);
            Assert.Equal(esperado.SituacaoId, doBanco.SituacaoId);
            Assert.Equal(esperado.Observacao, doBanco.Observacao);
            Assert.Equal(esperado.NumeroControle, doBanco.NumeroControle);
            Assert.Equal(esperado.ContratoId, doBanco.ContratoId);
            Assert.Equal(esperado.ParcelaAgrupada, doBanco.ParcelaAgrupada);
            Assert.Equal(esperado.GerarBoleto, doBanco.GerarBoleto);
            Assert.Equal(esperado.FormaDePagamento, doBanco.FormaDePagamento);
            Assert.Equal(esperado.ValorParcela, doBanco.ValorParcela);
        }

        private void Preparar()
        {
            // Clearing first keeps repeated calls from stacking duplicate rows across tests.
            Limpar();

            Inserir(
                "IV_IB_CompanyLocal",
                DadosDeParcelaDocumentoComBoletoParaTeste.ObterEmpresas(_bancoDaEmpresa),
                _bancoDoAddon);

            // OPCH is not cleared by Limpar, so each invoice is inserted only when its Codigo (10
            // or 12) is not already there.
            if (_banco.ObterPor<NotaFiscalDeEntradaParaTeste>(x => x.Codigo == 10, _bancoDaEmpresa) == null)
                Inserir("OPCH", DadosDeParcelaDocumentoComBoletoParaTeste.ObterNotasFiscaisDeEntrada(), _bancoDaEmpresa);

            if (_banco.ObterPor<NotaFiscalDeEntradaParaTeste>(x => x.Codigo == 12, _bancoDaEmpresa) == null)
                Inserir("OPCH", DadosDeParcelaDocumentoComBoletoParaTeste.ObterNotaFiscalDeEntradaComBoletoCancelado(), _bancoDaEmpresa);

            // Installments are inserted after the invoices they belong to, and before the slips
            // and grouped installments.
            Inserir(
                "PCH6",
                DadosDeParcelaDocumentoComBoletoParaTeste.ObterParcelasDeNotaFiscalDeEntrada(),
                _bancoDaEmpresa);

            Inserir(
                "IV_IB_BillOfExchange",
                DadosDeParcelaDocumentoComBoletoParaTeste.ObterBoletos(),
                _bancoDoAddon);

            Inserir(
                "IV_IB_BillOfExchangeInstallment",
                DadosDeParcelaDocumentoComBoletoParaTeste.ObterParcelasAgrupadas(),
                _bancoDoAddon);
        }

        /// <summary>
        /// Thin wrapper that passes each data set to the test database helper unchanged.
        /// </summary>
        private void Inserir(
            string tabela,
            List<Dictionary<string, object>> dados,
            string bancoDeDados)
            => _banco.Inserir(tabela, dados, bancoDeDados);

        private void Limpar()
        {
            // Grouped installments are removed before slips, and the PCH6 rows last; OPCH is left
            // in place and is covered by the existence checks in Preparar.
            _banco.LimparTabela("IV_IB_BillOfExchangeInstallment", _bancoDoAddon);
            _banco.LimparTabela("IV_IB_BillOfExchange", _bancoDoAddon);
            _banco.LimparTabela("IV_IB_CompanyLocal", _bancoDoAddon);
            _banco.LimparTabela("PCH6", _bancoDaEmpresa);
        }
    }
}
