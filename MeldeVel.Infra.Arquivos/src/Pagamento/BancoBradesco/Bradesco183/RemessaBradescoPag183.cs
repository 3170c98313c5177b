/*
 * Builds a Bradesco 183-position payment remittance file from the current account's payment list.
 * CrieListaDeRegistros is the entry point: it makes the header, appends one detail per TED or
 * current-account-credit payment, then a trailer whose count depends on the details already in the
 * list. The header is passed into each detail builder, which overwrites the header's settlement
 * date, so the header written out carries the date of the last payment processed. The base class
 * writes the list through the MultiRecordEngine below.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Bradesco183.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Bradesco183
{
    public class RemessaBradescoPag183 : BaseGeradorDeArquivoDeRemessa
    {
        public RemessaBradescoPag183() : base()
        {
            // Assigned here so the base generator works with the 183 layout's codes and occurrence
            // tables.
            LayoutBancario = new BancoBradesco183Layout();
        }

        #region Constantes

        private const string TipoDeContaCorrente = "CC";
        private const string TipoDeContaPagamento = "CP";
        private const string TipoDeContaPoupanca = "PP";

        #endregion

        /// <summary>
        /// The engine must know all three record types, or it cannot write the mixed list from
        /// CrieListaDeRegistros.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
                                                        typeof(BancoBradesco183Header),
                                                        typeof(BancoBradesco183Registro1),
                                                        typeof(BancoBradesco183Trailer));

        /// <summary>
        /// The order matters: AdicioneTrailer counts the detail records already in the list, so it
        /// must run after AdicioneDetalhe.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            var rHeader = ObterRegistroHeader();
            listaDeRegistros.Add(rHeader);
            AdicioneDetalhe(listaDeRegistros, rHeader);
            AdicioneTrailer(listaDeRegistros);
            return listaDeRegistros;
        }

        private void AdicioneDetalhe(List<object> listaDeRegistros, BancoBradesco183Header csvHeader)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente
            };
            // Payments of any other modality are left out of this file without error.
            var transacoesFiltradas = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            // With no matching payment the file holds only a header and a trailer whose count is
            // zero.
            if (!transacoesFiltradas.Any()) return;
            // GroupBy keeps keys in order of first appearance, so the details come out clustered
            // by modality and payment type, each group in its original order.
            var transacoesPorModalidadeETipoDePagamento = transacoesFiltradas.GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento }).ToList();
            foreach (var transacoesAgrupadas in transacoesPorModalidadeETipoDePagamento)
            {
                var transacoes = transacoesAgrupadas.ToList();
                foreach (var item in transacoes)
                {
                    var detalhe = ObterRegistroDetalhe(item, csvHeader);
                    listaDeRegistros.Add(detalhe);
                }
            }
        }

        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // Matches the exact type, so the header and trailer objects are not counted.
            var registrosDetalhe = listaDeRegistros.Where(x => x.GetType() == typeof(BancoBradesco183Registro1)).Cast<BancoBradesco183Registro1>().ToList();
            var numeroDeRegistrosDetalhe = registrosDetalhe.Count();
            var trailer = ObterRegistroTrailer();
            // Only detail records are counted; for example, three qualifying payments give a count
            // of 3, whatever the header and trailer add.
            trailer.QuantidadeDeRegistros = numeroDeRegistrosDetalhe;
            listaDeRegistros.Add(trailer);
        }

        private BancoBradesco183Header ObterRegistroHeader()
        {
            // A remittance number of zero or below is sent as 1.
            var nSeqRemessa = this.ContaCorrente.NumeroDaRemessa <= 0 ? 01 : this.ContaCorrente.NumeroDaRemessa;
            var headerArquivo = new BancoBradesco183Header
            {
                DataDeEnvio = this.ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("dd.MM.yyyy"),
                NumeroSequencialDaRemessa = nSeqRemessa
            };
            return headerArquivo;
        }

        private BancoBradesco183Registro1 ObterRegistroDetalhe(TransacaoDePagamento transacaoDePagamento, BancoBradesco183Header header)
        {
            var detalhe1 = new BancoBradesco183Registro1();
            // The debit agency and account come from the remitting account, while the account type
            // below comes from the transaction's own account.
            detalhe1.Agencia = this.ContaCorrente.NumeroDaConta.NumeroDaAgencia?.RemovaSimbolos();
            // The check digit is appended straight after the cleaned account number, with no
            // separator.
            detalhe1.Conta = this.ContaCorrente.NumeroDaConta.NumeroDaConta?.RemovaSimbolos() + this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta;

            detalhe1.TipoDaConta = ObterTipoDeConta(transacaoDePagamento.NumeroDaConta);
            detalhe1.TipoDaContaContraparte = ObterTipoDeConta(transacaoDePagamento.ContaFavorecido);
            detalhe1.ValorDoTitulo = transacaoDePagamento.ValorDoDocumento;
            detalhe1.AgenciaContraparte = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia.RemovaSimbolos();
            detalhe1.ContaContraparte = transacaoDePagamento.ContaFavorecido.NumeroDaConta.RemovaSimbolos() + transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta;
            detalhe1.BancoContraparte = transacaoDePagamento.ContaFavorecido.CodigoDoBanco.RemovaSimbolos();
            detalhe1.Modalidade = "028";
            detalhe1.Observacao = "AGENDADO PARA:" + transacaoDePagamento.DataDePagamento.ConverteDataParaString("dd/MM/yyyy");
            detalhe1.Identificador = transacaoDePagamento.SeuNumero.RemovaSimbolos();
            // Set on the shared header object, so each detail replaces the previous value; the
            // header was already added to the list but is written with this last value.
            header.DataDeLiquidacao = transacaoDePagamento.DataDePagamento.ConverteDataParaString("dd.MM.yyyy");

            PreencherInscricaoDoBeneficiario(detalhe1);
            PreencherInscricaoCedente(transacaoDePagamento, detalhe1);

            return detalhe1;
        }

        private BancoBradesco183Trailer ObterRegistroTrailer()
        {
            var trailer = new BancoBradesco183Trailer
            {
                IdentificacaoDoRegistro = "9"
            };
            return trailer;
        }

        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) => ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();

        /// <summary>
        /// Any type other than the three listed falls back to current account ("CC").
        /// </summary>
        private string ObterTipoDeConta(IIdentificacaoDaContaCorrente contaBancaria)
        {
            switch (contaBancaria.TipoConta)
            {
                case TipoContaBancariaEnum.ContaCorrente:
                    return TipoDeContaCorrente;

                case TipoContaBancariaEnum.ContaPagamento:
                    return TipoDeContaPagamento;

                case TipoContaBancariaEnum.ContaPoupanca:
                    return TipoDeContaPoupanca;

                default:
                    return TipoDeContaCorrente;
            }
        }

        private void PreencherInscricaoCedente(TransacaoDePagamento transacaoDePagamento, BancoBradesco183Registro1 detalhe1)
        {
            var cpfCnpj = transacaoDePagamento.Cedente?.CnpjCpf?.RemovaSimbolos();
            if (cpfCnpj == null) return;
            // More than 11 digits is taken as a CNPJ: positions 0-7 are the root, 8-11 the branch
            // and 12-13 the check digits. Otherwise it is split as a CPF, 0-8 and 9-10, with no
            // branch.
            detalhe1.CpfCnpjContraparte = cpfCnpj.Length > 11 ? cpfCnpj.Substring(0, 8) : cpfCnpj.Substring(0, 9);
            detalhe1.FilialContraparte = cpfCnpj.Length > 11 ? cpfCnpj.Substring(8, 4) : null;
            detalhe1.ControleContraparte = cpfCnpj.Length > 11 ? cpfCnpj.Substring(12, 2) : cpfCnpj.Substring(9, 2);
        }

        private void PreencherInscricaoDoBeneficiario(BancoBradesco183Registro1 detalhe1)
        {
            // Same split as PreencherInscricaoCedente, but applied to the remitting account's
            // holder and written to the company's own fields.
            var cpfCnpj = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos();
            if (cpfCnpj == null) return;
            detalhe1.CpfCnpj = cpfCnpj.Length > 11 ? cpfCnpj.Substring(0, 8) : cpfCnpj.Substring(0, 9);
            detalhe1.Filial = cpfCnpj.Length > 11 ? cpfCnpj.Substring(8, 4) : null;
            detalhe1.Controle = cpfCnpj.Length > 11 ? cpfCnpj.Substring(12, 2) : cpfCnpj.Substring(9, 2);
        }
    }
}
