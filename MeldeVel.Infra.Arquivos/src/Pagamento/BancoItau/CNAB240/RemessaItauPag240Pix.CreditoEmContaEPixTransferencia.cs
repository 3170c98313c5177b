/*
 * Builds the CNAB 240 records for bill, Pix QR code, FGTS/GFIP, account-credit/DOC/TED and Pix
 * transfer payments. The two Adiciona… methods append to one shared list in a fixed order. Each
 * picks its transactions by modality, groups them into batches and writes a batch header, then per
 * transaction a segment A with optional B and F records, then a trailer. The segment J and FGTS
 * builders map one transaction to one record. They read the header's CodigoDoLote, the caller's
 * sequence number and, for FGTS, the class's ContaCorrente.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        #region Métodos privados

        /// <summary>
        /// Picks the payee name. For a third-party beneficiary it uses NomeDoTerceiro unless that
        /// is null, empty or whitespace after Trim, in which case it falls back to the Cedente
        /// name. Otherwise it always uses the Cedente name. The chosen name is upper-cased and
        /// stripped of accents and symbols. A null chosen name yields null.
        /// </summary>
        private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                    ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                    : transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                : transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Builds the payee's registration number, using the third party's number when
        /// BeneficiarioTerceiro is set and the Cedente's otherwise. Symbols are removed and the
        /// result is zero-padded to 15 digits for CNPJ and 11 for any other type. PadLeft never
        /// truncates, so a longer value is kept whole. For example "123.456.789-01" as CPF becomes
        /// "12345678901".
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
                return transacaoDePagamento.TipoInscricaoTerceiro == EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0')
                    : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0');

            return transacaoDePagamento.Cedente.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj
                ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0')
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0');
        }

        /// <summary>
        /// Builds a segment J for a bar-code payment, splitting the gap between the title value and
        /// the amount paid into discount or surcharge.
        /// </summary>
        private ItauPag240PixSegmentoJ ObterRegistroDeSegmentoJ(ItauPag240PixHeaderDoLoteV30 headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // The title value is read from the 10 characters starting at index 9 of the bar code
            // via ConvertTo2Decimal. Without a bar code, the amount paid is used instead.
            var valorDoTitulo = !string.IsNullOrEmpty(transacaoDePagamento.CodigoDeBarras)
                ? transacaoDePagamento.CodigoDeBarras.Substring(9, 10).ConvertTo2Decimal()
                : transacaoDePagamento.ValorDoPagamento;

            // A bar code that yields zero or a negative value also falls back to the amount paid,
            // which makes discount and surcharge both zero.
            if (valorDoTitulo <= 0)
            {
                valorDoTitulo = transacaoDePagamento.ValorDoPagamento;
            }

            // Only one of discount and surcharge can be non-zero. For example, title 100.00 and
            // payment 95.00 give discount 5.00 and surcharge 0. Title 100.00 and payment 102.50
            // give discount 0 and surcharge 2.50.
            var valorDoDescontoMaisAbatimento = valorDoTitulo > transacaoDePagamento.ValorDoPagamento
                ? valorDoTitulo - transacaoDePagamento.ValorDoPagamento
                : 0;

            var valorDoAcrescimo = valorDoTitulo < transacaoDePagamento.ValorDoPagamento
                ? transacaoDePagamento.ValorDoPagamento - valorDoTitulo
                : 0;

            var registroSegmentoJ = new ItauPag240PixSegmentoJ
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorDoTitulo = valorDoTitulo,
                ValorDoDescontoMaisAbatimento = valorDoDescontoMaisAbatimento,
                ValorDoAcrescimo = valorDoAcrescimo,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,                
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                NossoNumero = transacaoDePagamento.NossoNumero.RemovaSimbolos()
            };          

            return registroSegmentoJ;
        }

        /// <summary>
        /// Segment J for a Pix QR code payment. Unlike the bar-code variant, title value, discount
        /// and surcharge come straight from the transaction's own fields rather than being derived
        /// from the bar code. Discount is ValorDoDesconto plus ValorDoAbatimento, and surcharge is
        /// ValorDaMulta plus ValorDaMora. The favored name is always the Cedente's, without
        /// trimming.
        /// </summary>
        private ItauPag240PixSegmentoJ ObterRegistroDeSegmentoJPixQrCode(ItauPag240PixHeaderDoLoteV30 headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var registroDeSegmentoJ = new ItauPag240PixSegmentoJ()
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras?.RemovaSimbolos().EmMaiusculo(),
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorDoTitulo = transacaoDePagamento.ValorDoDocumento,
                ValorDoDescontoMaisAbatimento = transacaoDePagamento.ValorDoDesconto + transacaoDePagamento.ValorDoAbatimento,
                ValorDoAcrescimo = transacaoDePagamento.ValorDaMulta + transacaoDePagamento.ValorDaMora,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                NossoNumero = transacaoDePagamento.NossoNumero.RemovaSimbolos()
            };

            return registroDeSegmentoJ;
        }

        /// <summary>
        /// Builds the FGTS/GFIP composition record. The contributor starts as the account holder
        /// (ContaCorrente.Sacado) and the Cedente name.
        /// </summary>
        private ItauPag240PixFgtsGfip ObterComposicaoFgtsGfip(ItauPag240PixHeaderDoLoteV30 headerDoLote,
         int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // ObterTipoInscricaoContribuinte runs here for the Sacado before any override below. A
            // Sacado type other than CPF or CNPJ therefore throws even when a third party would
            // replace it.
            var registro = new ItauPag240PixFgtsGfip
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoContribuinte = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                TipoDaInscricaoDoContribuinte = ObterTipoInscricaoContribuinte(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDoContribuinte = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos().RemoverAcentos().RemovaEspacos(),
                CodigoDeReceita = transacaoDePagamento.CodigoDaReceita,
                IdentificadorDoFgts = transacaoDePagamento.IdentificadorFgts
            };

            // A third-party beneficiary takes precedence: type, number and name all come from the
            // third-party fields, and the contributor-registration branch below is skipped.
            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                registro.TipoDaInscricaoDoContribuinte = ObterTipoInscricaoContribuinte(transacaoDePagamento.TipoInscricaoTerceiro);
                registro.NumeroDaInscricaoDoContribuinte = transacaoDePagamento.InscricaoTerceiro?.RemoverAcentos().RemovaEspacos().RemovaSimbolos();
                registro.NomeDoContribuinte = transacaoDePagamento.NomeDoTerceiro?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
                return registro;
            }

            // With no InscricaoDoContribuinte the Sacado's registration from the initializer is
            // kept.
            if (string.IsNullOrEmpty(transacaoDePagamento.InscricaoDoContribuinte))
                return registro;

            // Only type and number are replaced here. NomeDoContribuinte stays the Cedente name
            // set in the initializer.
            registro.TipoDaInscricaoDoContribuinte = ObterTipoInscricaoContribuinte(transacaoDePagamento.TipoInscricaoContribuinte);
            registro.NumeroDaInscricaoDoContribuinte = transacaoDePagamento.InscricaoDoContribuinte.RemovaSimbolos().RemovaEspacos();

            return registro;
        }

        /// <summary>
        /// Maps the registration type to the numeric code written in the record: CPF becomes 2 and
        /// CNPJ becomes 1. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private int ObterTipoInscricaoContribuinte(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 2;
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }

        /// <summary>
        /// Writes one batch per group of account-credit, DOC, TED, payment-order and salary-card
        /// transactions. Each batch is a header, then per transaction a segment A with optional B
        /// and F records, then a trailer carrying the record count and summed value.
        /// </summary>
        private void AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(ICollection<object> listaDeRegistros)
        {
            #region Lote de serviço Crédito em Conta Corrente

            EnumModalidadesDePagamentoGenerico[] listaModalidadesBancarias =
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
                EnumModalidadesDePagamentoGenerico.CartaoSalario,
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoDeAcerto
            };

            var listaTransacaoDePagamentoContaCorrente =
                FiltrarModalidadeDeTransacoesDePagamento(listaModalidadesBancarias);

            // With no matching transactions nothing is added, not even an empty batch.
            if (!listaTransacaoDePagamentoContaCorrente.Any())
                return;

            // TipoPagamento and the same-holder flag are part of the key even though the header
            // builder only takes the first three values. Transactions differing only in those two
            // therefore still land in separate batches.
            var listaTransacaoDePagamentoContaCorrenteAgrupadaPorTipoDePagamentoFormaDePagamentoConsolidadaTipoContaMesmaTitularidade = listaTransacaoDePagamentoContaCorrente.GroupBy(c =>
                new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado,
                    c.TipoPagamento,
                    EhCreditoDeMesmaTitularidadeNoItau = EhCreditoDeMesmaTitularidadeNoItau(c)
                });

            foreach (var listaDeTransacoes in listaTransacaoDePagamentoContaCorrenteAgrupadaPorTipoDePagamentoFormaDePagamentoConsolidadaTipoContaMesmaTitularidade)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLoteVersao40(listaDeTransacoes.Key.ModalidadeDePagamento, listaDeTransacoes.Key.TipoDePagamento, listaDeTransacoes.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Same-holder transfers within the bank overwrite the header's FormaDePagamento
                // with 06 after the header has been built.
                if (listaDeTransacoes.Key.EhCreditoDeMesmaTitularidadeNoItau)
                    registroHeaderDoLote.FormaDePagamento = 06;

                listaDeRegistros.Add(registroHeaderDoLote);
                // Only segment A advances the sequence number. B and F records reuse their A's
                // NumeroSequencialDoRegistro.
                var numeroSequencialDoLoteSegmentoA = 1;
                // The record counter starts at 1 so that the header is included in the count
                // passed to the trailer.
                var contadorDeRegistrosNoLoteEmInstâncias = 1;
                var quantidadeTotalDeValoresDePagamentoTed = 0M;
                var listaTransacoes = listaDeTransacoes.ToList();

                foreach (var transacaoDePagamento in listaTransacoes)
                {
                    var numeroDocBancario = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    var registroSegmentoA = ObterRegistroDeSegmentoCreditoContaCorrente(registroHeaderDoLote, numeroSequencialDoLoteSegmentoA, transacaoDePagamento);
                    listaDeRegistros.Add(registroSegmentoA);

                    // The result drives both the batch total and whether B and F records are
                    // written. It is computed from the movement type that segment A actually
                    // stored.
                    var verificarTipoDeMovimentoSegmentoAParaGerarSegmentoBF = VerificarTipoDeMovimentoExclusao(registroSegmentoA.TipoDeMovimento);

                    // The value counts toward the batch total unless the movement is an exclusion.
                    // Movement 517 counts even when VerificarTipoDeMovimentoExclusao returns true
                    // for it. Example: payments of 10 and 20, the second an exclusion other than
                    // 517, give a total of 10.
                    if (!verificarTipoDeMovimentoSegmentoAParaGerarSegmentoBF || registroSegmentoA.TipoDeMovimento == 517)
                        quantidadeTotalDeValoresDePagamentoTed += transacaoDePagamento.ValorDoPagamento;

                    contadorDeRegistrosNoLoteEmInstâncias += 1;
                    numeroSequencialDoLoteSegmentoA++;

                    // When segment B is suppressed, a segment F can still follow segment A
                    // directly. This needs an invoice number on the first NotasFiscais entry and
                    // GerarSegmentoF set.
                    if (!string.IsNullOrEmpty(numeroDocBancario) && transacaoDePagamento.GerarSegmentoF &&
                        transacaoDePagamento.NaoGerarSegmentoB)
                    {
                        var registroDeSegmentoFSemB = ObterRegistroDeSegmentoF(registroHeaderDoLote.CodigoDoLote,
                            registroSegmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                        listaDeRegistros.Add(registroDeSegmentoFSemB);
                        contadorDeRegistrosNoLoteEmInstâncias += 1;
                    }

                    // Exclusion movements get no segment B and no segment F on this path, and
                    // neither do transactions with NaoGerarSegmentoB set. Any F for the latter was
                    // already written above.
                    if (transacaoDePagamento.NaoGerarSegmentoB || verificarTipoDeMovimentoSegmentoAParaGerarSegmentoBF)
                        continue;

                    var registroSegmentoB = ObterRegistroDeSegmentoB(registroHeaderDoLote,
                        registroSegmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroSegmentoB);
                    contadorDeRegistrosNoLoteEmInstâncias += 1;

                    // A segment F after B needs the same conditions: a non-empty first invoice
                    // number and GerarSegmentoF.
                    if (string.IsNullOrEmpty(numeroDocBancario) || !transacaoDePagamento.GerarSegmentoF)
                        continue;

                    var registroDeSegmentoF = ObterRegistroDeSegmentoF(registroHeaderDoLote.CodigoDoLote,
                        registroSegmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                    listaDeRegistros.Add(registroDeSegmentoF);
                    contadorDeRegistrosNoLoteEmInstâncias += 1;
                }

                // The trailer closes the batch with the header's batch code, the counted records
                // and the summed value. It is added only after every transaction in the group has
                // been written.
                var registroTrailler = ObterRegistroTrailerDoLote(registroHeaderDoLote.CodigoDoLote,
                    contadorDeRegistrosNoLoteEmInstâncias, quantidadeTotalDeValoresDePagamentoTed);

                listaDeRegistros.Add(registroTrailler);
            }

            #endregion
        }

        /// <summary>
        /// True only for transfers between accounts to the same holder whose favored account has
        /// bank code "341". The result is a grouping key and sets FormaDePagamento in the batch
        /// header.
        /// </summary>
        private static bool EhCreditoDeMesmaTitularidadeNoItau(TransacaoDePagamento transacaoDePagamento) 
            => transacaoDePagamento.TipoPagamento == TiposDeMeioPagamentoRemessa.TransferenciaEntreContas 
               && transacaoDePagamento.EhMesmaTitularidade
               && transacaoDePagamento.ContaFavorecido.CodigoDoBanco == "341";

        #endregion

        /// <summary>
        /// Writes the Pix transfer batches the same way as the account-credit batches, grouping by
        /// modality, payment kind, consolidated form, TipoPagamento and same-holder flag. The
        /// differences are the record builders and that the header is never altered.
        /// </summary>
        private void AdicionaLoteERegistrosTransferenciaPix(ICollection<object> listaDeRegistros)
        {
            #region Lote de serviço Transferências Pix

            EnumModalidadesDePagamentoGenerico[] listaModalidadesBancariasPix =
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
            };

            var listaTransacaoDePagamentoTransferenciaPix =
                FiltrarModalidadeDeTransacoesDePagamento(listaModalidadesBancariasPix);

            // Nothing is written when no transaction has a Pix transfer modality.
            if (!listaTransacaoDePagamentoTransferenciaPix.Any())
                return;

            var listaTransacaoDePagamentoTransferenciaPixAgrupadaPorTipoDePagamentoFormaDePagamentoConsolidadaMesmaTitularidade = listaTransacaoDePagamentoTransferenciaPix.GroupBy(c =>
                new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado,
                    c.TipoPagamento,
                    c.EhMesmaTitularidade
                });

            foreach (var listaDeTransacoes in listaTransacaoDePagamentoTransferenciaPixAgrupadaPorTipoDePagamentoFormaDePagamentoConsolidadaMesmaTitularidade)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLoteVersao40(listaDeTransacoes.Key.ModalidadeDePagamento, listaDeTransacoes.Key.TipoDePagamento, listaDeTransacoes.Key.FormaDePagamentoBancoPadraoConsolidado);                
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLoteSegmentoA = 1;
                // Starts at 1 so the count given to the trailer includes the header.
                var contadorDeRegistrosNoLoteEmInstâncias = 1;
                var quantidadeTotalDeValoresDePagamentoTransferenciaPix = 0M;
                var listaTransacoes = listaDeTransacoes.ToList();

                foreach (var transacaoDePagamento in listaTransacoes)
                {
                    var numeroDocBancario = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    var registroSegmentoA = ObterRegistroDeSegmentoATransacaoPix(registroHeaderDoLote, numeroSequencialDoLoteSegmentoA, transacaoDePagamento);
                    listaDeRegistros.Add(registroSegmentoA);
                                       
                    // Same total rule as the account-credit batch: non-exclusion movements count,
                    // and movement 517 counts even when it is treated as an exclusion.
                    if(!VerificarTipoDeMovimentoExclusao(registroSegmentoA.TipoDeMovimento) || registroSegmentoA.TipoDeMovimento == 517)
                        quantidadeTotalDeValoresDePagamentoTransferenciaPix += transacaoDePagamento.ValorDoPagamento;

                    contadorDeRegistrosNoLoteEmInstâncias++;
                    numeroSequencialDoLoteSegmentoA++;
                                                           
                    // Unlike the account-credit batch, the Pix-key segment B is written for every
                    // transaction, including exclusions and those with NaoGerarSegmentoB set.
                    var registroSegmentoB = ObterRegistroDeSegmentoBChavePix(registroHeaderDoLote,
                        registroSegmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                    listaDeRegistros.Add(registroSegmentoB);
                    contadorDeRegistrosNoLoteEmInstâncias++;

                    // Segment F is written only when the first invoice has a non-empty number and
                    // GerarSegmentoF is set. It carries segment A's sequence number.
                    if (!(!string.IsNullOrEmpty(numeroDocBancario) && transacaoDePagamento.GerarSegmentoF))
                        continue;
                    
                    var registroDeSegmentoF = ObterRegistroDeSegmentoF(registroHeaderDoLote.CodigoDoLote,
                        registroSegmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                    listaDeRegistros.Add(registroDeSegmentoF);
                    contadorDeRegistrosNoLoteEmInstâncias++;
                }

                // Each group ends with its own trailer, so the list holds one header-to-trailer
                // run per group in the order the groups are enumerated.
                var registroTrailler = ObterRegistroTrailerDoLote(registroHeaderDoLote.CodigoDoLote,
                    contadorDeRegistrosNoLoteEmInstâncias, quantidadeTotalDeValoresDePagamentoTransferenciaPix);

                listaDeRegistros.Add(registroTrailler);
            }

            #endregion
        }
    }
}
