/*
 * Builds the lots of a CNAB 240 payment remittance for barcode taxes (segment O), DARF Normal
 * taxes (segment N), bank titles (segments J and J-52) and Pix QR Code payments (segment J plus
 * the Pix-key J-52). Each Adicione method filters the transactions by its own set of modalities
 * and groups them by modality, payment type and consolidated payment form. For each group it
 * appends to the shared record list a lot header, the detail records of every transaction, an
 * optional segment F for an invoice, and a lot trailer. Within a lot, a sequence number starting
 * at 1 advances once per transaction. A record count starts at 1 for the header and rises with
 * every detail, J-52 and F record. The trailer receives that count and, except in the segment N
 * lot, the summed payment value; records are appended in output order, so the order of the Add
 * calls is the file layout.
 */
using System.Linq;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    /// <summary>
    /// Layout de arquivo de remessa de pagamentos – 240 posições versão 30 – PIX
    /// </summary>
    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        #region Tributos com código de barras (Segmento O)

        /// <summary>
        /// Builds one lot per group of barcode tax transactions: each transaction yields a segment
        /// O, plus a segment F when it has an invoice number and GerarSegmentoF is set.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(List<object> listaDeRegistros)
        {
            // Modalities that share the segment O layout; a transaction whose modality is absent
            // here is not picked up by this method.
            var modalidades = new[]
            {
                EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais,
                EnumModalidadesDePagamentoGenerico.DarfSimples,
                EnumModalidadesDePagamentoGenerico.Darj,
                EnumModalidadesDePagamentoGenerico.Dpvat,
                EnumModalidadesDePagamentoGenerico.DareIcmsSp,
                EnumModalidadesDePagamentoGenerico.Gare,
                EnumModalidadesDePagamentoGenerico.Gps,
                EnumModalidadesDePagamentoGenerico.Gnre,
                EnumModalidadesDePagamentoGenerico.Ipva
            };
            
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidades);
            
            // With no matching transaction nothing is appended, not even an empty header and
            // trailer pair.
            if (!transacoesDePagamento.Any())
                return;

            // The anonymous-type key compares the three fields by value, so transactions with
            // equal modality, type and form share one lot; groups come out in the order their
            // first transaction appears.
            var grupoDeTransacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
            });
            
            foreach (var grupo in grupoDeTransacoes)
            {
                var headerDoLote = ObterRegistroHeaderDoLoteVersao30(grupo.Key.ModalidadeDePagamento,
                    grupo.Key.TipoDePagamento, grupo.Key.FormaDePagamentoBancoPadraoConsolidado);
                
                listaDeRegistros.Add(headerDoLote);
                
                // The sequence number counts transactions only, while the record count starts at 1
                // for the header and also counts F records. For example, two transactions where
                // only the second has an invoice and GerarSegmentoF end with sequence 3 and count
                // 4.
                var numeroSequencialRegistroLote = 1;
                var quantidadeRegistrosNoLote = 1;
                // Running payment total for the trailer; only movements that pass the check below
                // are added.
                decimal valorTotalRegistro = 0;
                
                var transacoesDePagamentoDoGrupo = grupo.ToList();
                
                
                foreach (var transacaoDePagamento in transacoesDePagamentoDoGrupo)
                {
                
                    // For a traffic-fine boleto the header's payment type and form are overwritten
                    // before segment O is built from that header. The values are not reset, so
                    // later transactions of the same lot also see the changed header.
                    if (transacaoDePagamento.SegmentoDeBoleto == EnumSegmentoDeBoletoGenerico.MultasDeTransito)
                    {
                        headerDoLote.TipoDePagamento = (int)EnumTipoDeServico.Diversos;
                        
                        headerDoLote.FormaDePagamento =
                            (int)EnumFormaDePagamento.IptuIssOutrosTributosMunicipais;
                    }
                                    
                    var detalheSegmentoO = ObterRegistroDeSegmentoO(headerDoLote,
                        numeroSequencialRegistroLote, transacaoDePagamento);
                    
                    listaDeRegistros.Add(detalheSegmentoO);

                    var verificarTipoDeMovimento = VerificarTipoDeMovimentoExclusao(detalheSegmentoO.TipoDeMovimento);

                    // A movement counts toward the total when VerificarTipoDeMovimentoExclusao
                    // returns false, and movement type 517 counts even when that method returns
                    // true.
                    if (verificarTipoDeMovimento == false || detalheSegmentoO.TipoDeMovimento == 517)
                    {
                        valorTotalRegistro += transacaoDePagamento.ValorDoPagamento;
                    }
                    
                    // For movements flagged by VerificarTipoDeMovimentoExclusao, the bank-assigned
                    // document number is filled from the transaction's NossoNumero.
                    if (verificarTipoDeMovimento)
                    {
                       detalheSegmentoO.NumeroaDocAtribuidoPeloBanco = transacaoDePagamento.NossoNumero;
                    }
                    
                    quantidadeRegistrosNoLote++;
                    
                    numeroSequencialRegistroLote++;
                    
                    // Only the first invoice's number is used; a null list, an empty list or a
                    // null number all give null and skip segment F.
                    var numeroNotaFiscal = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    if (string.IsNullOrEmpty(numeroNotaFiscal) || !transacaoDePagamento.GerarSegmentoF)
                        continue;
                    
                    // Segment F takes the sequence number of the segment O it follows, not the
                    // counter already advanced above, so it adds to the record count but not to
                    // the sequence.
                    var detalheSegmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote,
                        detalheSegmentoO.NumeroSequencialDoRegistro, transacaoDePagamento);
                
                    listaDeRegistros.Add(detalheSegmentoF);
                    
                    quantidadeRegistrosNoLote++;
                }
                
                // The trailer gets the lot code from the header, the record count including the
                // header, and the summed value.
                var trailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, quantidadeRegistrosNoLote,
                    valorTotalRegistro);
                
                listaDeRegistros.Add(trailerDoLote);
            }
            
        }

        #endregion

        #region Tributos sem código de barras (Segmento N)
        
        /// <summary>
        /// Builds one lot per group of DARF Normal transactions, each giving a segment N and an
        /// optional segment F under the same invoice and GerarSegmentoF rule as segment O.
        /// </summary>
        private void AdicioneLoteERegistrosTributosSemCodigoDeBarrasSegmentoN(List<object> listaDeRegistros)
        {
            var modalidades = new[]
            {
                EnumModalidadesDePagamentoGenerico.DarfNormal,
            };
            
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidades);
            
            if (!transacoesDePagamento.Any())
                return;

            var grupoDeTransacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
            });
            
            foreach (var grupo in grupoDeTransacoes)
            {
                var headerDoLote = ObterRegistroHeaderDoLoteVersao30(grupo.Key.ModalidadeDePagamento,
                    grupo.Key.TipoDePagamento, grupo.Key.FormaDePagamentoBancoPadraoConsolidado);
                
                listaDeRegistros.Add(headerDoLote);
                
                // Same counting as the segment O lot: the sequence advances per transaction, and
                // the count starts at 1 for the header.
                var numeroSequencialRegistroLote = 1;
                var quantidadeRegistrosNoLote = 1;
                
                var transacoesDePagamentoDoGrupo = grupo.ToList();

                foreach (var transacaoDePagamento in transacoesDePagamentoDoGrupo)
                {
                    var detalheSegmentoN = ObterRegistroDeSegmentoNDarfNormal(headerDoLote,
                        numeroSequencialRegistroLote, transacaoDePagamento);
                    
                    listaDeRegistros.Add(detalheSegmentoN);
                    
                    quantidadeRegistrosNoLote++;
                    
                    numeroSequencialRegistroLote++;
                    
                    var numeroNotaFiscal = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    // A missing invoice number or a false GerarSegmentoF skips segment F, and the
                    // next transaction continues the sequence.
                    if (string.IsNullOrEmpty(numeroNotaFiscal) || !transacaoDePagamento.GerarSegmentoF)
                        continue;
                    
                    // Segment F repeats the sequence number of its segment N.
                    var detalheSegmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote,
                        detalheSegmentoN.NumeroSequencialDoRegistro, transacaoDePagamento);
                
                    listaDeRegistros.Add(detalheSegmentoF);
                    
                    quantidadeRegistrosNoLote++;
                }

                // No value total is kept for this lot. The trailer builder receives the whole
                // shared record list instead, which at this point holds every record added so far,
                // including those of earlier lots.
                var trailerDoLote = ObterRegistroTrailerDoLoteSegmentoNDarf(headerDoLote.CodigoDoLote,
                    quantidadeRegistrosNoLote, listaDeRegistros);
                
                listaDeRegistros.Add(trailerDoLote);
            }
            
        }
        #endregion

        #region Títulos bancários (Segmentos J e J-52)

        /// <summary>
        /// Builds one lot per group of bank-title transactions: each gives a segment J, a J-52
        /// unless NaoGerarSegmentoJ52 is set, and at most one segment F.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
        {
            var modalidades = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros,
            };
            
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidades);
            
            if (!transacoesDePagamento.Any())
                return;

            var grupoDeTransacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
            });
            
            foreach (var grupo in grupoDeTransacoes)
            {
                var headerDoLote = ObterRegistroHeaderDoLoteVersao30(grupo.Key.ModalidadeDePagamento,
                    grupo.Key.TipoDePagamento, grupo.Key.FormaDePagamentoBancoPadraoConsolidado);
                
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialRegistroLote = 1;
                var quantidadeRegistrosNoLote = 1;
                decimal valorTotalRegistro = 0;
                
                var transacoesDePagamentoDoGrupo = grupo.ToList();

                foreach (var transacaoDePagamento in transacoesDePagamentoDoGrupo)
                {
                    // The invoice number is read once here and used by both segment F branches
                    // below.
                    var numeroNotaFiscal = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    var detalheSegmentoJ = ObterRegistroDeSegmentoJ(headerDoLote,
                        numeroSequencialRegistroLote, transacaoDePagamento);

                    listaDeRegistros.Add(detalheSegmentoJ);

                    // Same total rule as segment O: non-exclusion movements, plus type 517, add
                    // their value.
                    if (!VerificarTipoDeMovimentoExclusao(detalheSegmentoJ.TipoDeMovimento) ||
                        detalheSegmentoJ.TipoDeMovimento == 517)
                    {   
                        valorTotalRegistro += transacaoDePagamento.ValorDoPagamento;
                    }
                    
                    quantidadeRegistrosNoLote++;
                    
                    numeroSequencialRegistroLote++;
                    
                    // When J-52 is suppressed, segment F goes straight after segment J. Otherwise
                    // the branch further down places it after the J-52, so each transaction gets
                    // at most one F after its last J-type record.
                    if (!string.IsNullOrEmpty(numeroNotaFiscal) && transacaoDePagamento.GerarSegmentoF && transacaoDePagamento.NaoGerarSegmentoJ52)
                    {
                        var detalheSegmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote,
                            detalheSegmentoJ.NumeroSequencialDoRegistro, transacaoDePagamento);
                    
                        listaDeRegistros.Add(detalheSegmentoF);
                        
                        quantidadeRegistrosNoLote++;
                    }

                    if (transacaoDePagamento.NaoGerarSegmentoJ52)
                    {
                        continue;
                    }
                    
                    // J-52 copies lot code, sequence number and movement type from its J record,
                    // so the pair shares one sequence number and only the count advances.
                    var detalheSegmentoJ52 = ObterRegistroJ52(transacaoDePagamento, detalheSegmentoJ);
                    
                    listaDeRegistros.Add(detalheSegmentoJ52);
                    
                    quantidadeRegistrosNoLote++;
                    
                    // Segment F here follows the J-52 but still carries segment J's sequence
                    // number.
                    if (!string.IsNullOrEmpty(numeroNotaFiscal) && transacaoDePagamento.GerarSegmentoF)
                    {
                        var detalheSegmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote,
                            detalheSegmentoJ.NumeroSequencialDoRegistro, transacaoDePagamento);
                    
                        listaDeRegistros.Add(detalheSegmentoF);
                        
                        quantidadeRegistrosNoLote++;
                    }
                }
                
                var trailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, quantidadeRegistrosNoLote,
                    valorTotalRegistro);
                
                listaDeRegistros.Add(trailerDoLote);
            }
            
        }

        /// <summary>
        /// Fills J-52 with the payer from ContaCorrente.Sacado, the beneficiary from the
        /// transaction, and the sacador fields. The payer name is uppercased with accents and
        /// symbols removed; the sacador fields are 0 or null unless BeneficiarioTerceiro is set.
        /// </summary>
        private ItauPag240PixSegmentoJ52 ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento, 
            ItauPag240PixSegmentoJ detalheSegmentoJ)
        {
            return new ItauPag240PixSegmentoJ52()
            {
                CodigoDoLote = detalheSegmentoJ.CodigoDoLote,
                NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistro,
                TipoDeMovimento = detalheSegmentoJ.TipoDeMovimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento),
                NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento),
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };
        }

        /// <summary>
        /// Carries the same payer and beneficiary fields as ObterRegistroJ52, but the payer name is
        /// not uppercased and no sacador fields are set. The Pix key obtained from LinkUrlPix and
        /// the TxIdPix value are filled in instead.
        /// </summary>
        private ItauPag240PixSegmentoJ52ChavePix ObterRegistroJ52ChavePix(TransacaoDePagamento transacaoDePagamento,
            ItauPag240PixSegmentoJ detalheSegmentoJ)
        {
            return new ItauPag240PixSegmentoJ52ChavePix()
            {
                CodigoDoLote = detalheSegmentoJ.CodigoDoLote,
                NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistro,
                TipoDeMovimento = detalheSegmentoJ.TipoDeMovimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                LinkUrlPix = transacaoDePagamento.LinkUrlPix.ObterChavePix(),
                TxId = transacaoDePagamento.TxIdPix

            };
        }

        /// <summary>
        /// Returns 0 when the beneficiary is not a third party; otherwise the Cedente's inscription
        /// type mapped through ObterTipoDeInscricao.
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao) : 0;
        }

        /// <summary>
        /// Null when the beneficiary is not a third party, and also when Cedente.Nome is null
        /// because of the null-conditional call.
        /// </summary>
        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() : null;
        }

        /// <summary>
        /// Returns null for a non-third-party beneficiary or a null CnpjCpf. Otherwise it returns
        /// the document after RemovaSimbolos, left-padded with zeros to 15 characters; for example,
        /// an 11-character result gets four leading zeros, and PadLeft leaves longer values uncut.
        /// </summary>
        private string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            if (!transacaoDePagamento.BeneficiarioTerceiro)
                return null;
            
            // A non-CNPJ document gets the same stripping and 15-character padding as the CNPJ
            // path below.
            if (transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj)
                return transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
                
            var cnpjBase = transacaoDePagamento.Cedente.CnpjCpf;
            
            return cnpjBase?.RemovaSimbolos().PadLeft(15, '0');
        }

        #endregion



        #region Pix Qr Code (Segmentos J e J-52 Chave Pix)

        /// <summary>
        /// Builds one lot per group of Pix QR Code transactions. Each transaction always gives a J
        /// record followed by its Pix-key J-52, then an optional segment F. The count therefore
        /// grows by at least 2 per transaction; for example, three transactions without invoices
        /// reach a count of 7.
        /// </summary>
        private void AdicioneLoteERegistrosQrCodePix(ICollection<object> listaDeRegistros)
        {
            var modalidades = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco,
            };
            
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidades);
            
            if (!transacoesDePagamento.Any())
                return;

            var grupoDeTransacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
            });
            
            foreach (var grupo in grupoDeTransacoes)
            {
                var headerDoLote = ObterRegistroHeaderDoLoteVersao30(grupo.Key.ModalidadeDePagamento,
                    grupo.Key.TipoDePagamento, grupo.Key.FormaDePagamentoBancoPadraoConsolidado);
                
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialRegistroLote = 1;
                var quantidadeRegistrosNoLote = 1;
                decimal valorTotalRegistro = 0;
                
                var transacoesDePagamentoDoGrupo = grupo.ToList();

                foreach (var transacaoDePagamento in transacoesDePagamentoDoGrupo)
                {
                    // Built from the header and the current sequence number; its movement type
                    // decides the total below.
                    var detalheSegmentoJChavePix = ObterRegistroDeSegmentoJPixQrCode(headerDoLote,
                        numeroSequencialRegistroLote, transacaoDePagamento);

                    listaDeRegistros.Add(detalheSegmentoJChavePix);

                    // Same total rule as the other lots: non-exclusion movements, plus type 517,
                    // add their value.
                    if (!VerificarTipoDeMovimentoExclusao(detalheSegmentoJChavePix.TipoDeMovimento) ||
                        detalheSegmentoJChavePix.TipoDeMovimento == 517)
                    {
                        valorTotalRegistro += transacaoDePagamento.ValorDoPagamento;
                    }
                    
                    quantidadeRegistrosNoLote++;
                    
                    numeroSequencialRegistroLote++;
                    
                    // The Pix-key J-52 has no skip flag, unlike the bank-title lot, and shares its
                    // J record's sequence number.
                    var detalheSegmentoJ52ChavePix = ObterRegistroJ52ChavePix(transacaoDePagamento, detalheSegmentoJChavePix);
                    
                    listaDeRegistros.Add(detalheSegmentoJ52ChavePix);
                    
                    quantidadeRegistrosNoLote++;
                    
                    var numeroNotaFiscal = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    if (string.IsNullOrEmpty(numeroNotaFiscal) || !transacaoDePagamento.GerarSegmentoF)
                        continue;
                    
                    // Segment F follows the J-52 but carries the J record's sequence number.
                    var detalheSegmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote,
                        detalheSegmentoJChavePix.NumeroSequencialDoRegistro, transacaoDePagamento);
                
                    listaDeRegistros.Add(detalheSegmentoF);
                    
                    quantidadeRegistrosNoLote++;
                }
                
                // The trailer closes the group with the count, the header included, and the summed
                // value.
                var trailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, quantidadeRegistrosNoLote,
                    valorTotalRegistro);
                
                listaDeRegistros.Add(trailerDoLote);
            }
            
        }

        #endregion
    }
}
