/*
 * Builds the CNAB240 batch records for the OrdemDePagamentoADisposição modality, along with
 * helpers that create segment A and B records and batch trailers. The transactions are filtered by
 * that modality and grouped. Each group becomes one batch: a header, then a segment A for each
 * transaction, optional F and B segments, and a trailer. Within a batch, the sequential number
 * advances only once per segment A, and F and B reuse that number. The record count starts at one
 * for the header, and the trailer adds one more for itself, so the trailer totals match what was
 * written.
 */
#region

using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        

        /// <summary>
        /// Adds one header, its detail segments and one trailer to listaDeRegistros for every group
        /// of matching transactions. Records are appended in output order, so the order of the Add
        /// calls is the file order.
        /// </summary>
        private void AdicionaLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object> listaDeRegistros)
        {
            // A single-element array, because this batch type covers only one generic modality.
            var modalidades = new EnumModalidadesDePagamentoGenerico[]
            {
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição
            };

            var pagamentos = FiltrarModalidadeDeTransacoesDePagamento(modalidades);

            // When nothing matches, the method returns before writing anything, so no header or
            // trailer is produced for an empty batch.
            if (!pagamentos.Any())
                return;

            // The anonymous-type key compares all three properties by value. Two transactions with
            // the same modality but different TipoDePagamento therefore go to separate batches,
            // each with its own header and trailer.
            foreach (var transacoesLote in pagamentos.GroupBy(c => new
                                                                       {
                                                                           c.ModalidadeDePagamento,
                                                                           c.TipoDePagamento,
                                                                           c.FormaDePagamentoBancoPadraoConsolidado
                                                                       }))
            {
                // The header is built from the group key, and its CodigoDoLote identifies this
                // batch in every segment and in the trailer.
                var headerDoLote = ObterRegistroHeaderDoLoteVersao40(transacoesLote.Key.ModalidadeDePagamento,
                                                                     transacoesLote.Key.TipoDePagamento,
                                                                     transacoesLote.Key.FormaDePagamentoBancoPadraoConsolidado);

                listaDeRegistros.Add(headerDoLote);

                // This number is assigned to segment A and then incremented. F and B records take
                // segmentoA.NumeroSequencialDoRegistro instead, so they share the number of their
                // A record.
                int numeroSequencialDoRegistro = 1;

                // Starts at 1 to count the header. For example, two transactions that each write A
                // and B give 1 + 4 = 5, and the trailer then reports 6.
                int quantidadeRegistrosNoLote = 1;

                // The total sent in the trailer. It sums ValorDoPagamento only for the
                // transactions accepted by the check below.
                decimal valorTotalDoLote = 0;

                var transacoes = transacoesLote.ToList();

                #region Registros

                //registros de pagamentos

                foreach (var transacaoDePagamento in transacoes)
                {
                    // The number of the first invoice. It is null when NotasFiscais is null or
                    // empty, and a null or empty value suppresses segment F.
                    var numeroNota = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero;

                    var segmentoA = ObterRegistroDeSegmentoOrdemDerPagamentoADisposicao(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);

                    listaDeRegistros.Add(segmentoA);

                    // True for movement types 999, 519 and 517, as listed in
                    // VerificarTipoDeMovimentoExclusao.
                    var excluirTransacao = VerificarTipoDeMovimentoExclusao(segmentoA.TipoDeMovimento);

                    // Excluded movements add nothing to the total, except 517, which is excluded
                    // but still summed. A 100.00 payment adds 100.00 for a normal movement or for
                    // 517, and 0 for 999 or 519.
                    if (!excluirTransacao || segmentoA.TipoDeMovimento == 517)
                        valorTotalDoLote += transacaoDePagamento.ValorDoPagamento;

                    // Every segment A counts toward the batch quantity, including excluded
                    // movements.
                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoRegistro++;

                    //segmento F

                    if (!string.IsNullOrEmpty(numeroNota) && transacaoDePagamento.GerarSegmentoF && transacaoDePagamento.NaoGerarSegmentoB)
                    {
                        // Reached only when NaoGerarSegmentoB is true, so here F directly follows
                        // A. It receives A's sequential number, not the counter, which has already
                        // been advanced.
                        var segmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote, segmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                        listaDeRegistros.Add(segmentoF);

                        // F adds to the record count but not to the sequential number.
                        quantidadeRegistrosNoLote++;

                    }

                    //segmento B

                    if (transacaoDePagamento.NaoGerarSegmentoB || excluirTransacao)
                        continue;

                    // Reached only when segment B is allowed and the movement is not excluded. An
                    // excluded transaction therefore writes at most A, plus F from the branch
                    // above.
                    var segmentoB = ObterRegistroDeSegmentoB(headerDoLote, segmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                    listaDeRegistros.Add(segmentoB);

                    quantidadeRegistrosNoLote++;

                    // Here NaoGerarSegmentoB is known to be false, so this branch and the earlier
                    // F branch never both run. A transaction writes at most one segment F, either
                    // right after A or after B.
                    if (!string.IsNullOrEmpty(numeroNota) && transacaoDePagamento.GerarSegmentoF)
                    {
                        var segmentoF = ObterRegistroDeSegmentoF(headerDoLote.CodigoDoLote, segmentoA.NumeroSequencialDoRegistro, transacaoDePagamento);

                        listaDeRegistros.Add(segmentoF);

                        quantidadeRegistrosNoLote++;
                    }
                }

                #endregion

                // Receives the count that includes the header. ObterRegistroTrailerDoLote adds the
                // trailer itself.
                var trailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, quantidadeRegistrosNoLote, valorTotalDoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Returns true only for the three listed codes. Any other value, including 0, returns
        /// false.
        /// </summary>
        private bool VerificarTipoDeMovimentoExclusao(int tipoMovimento)
        {
            var naoEnvioNoTxt = new List<int> { 999, 519, 517 };

            var excluir = naoEnvioNoTxt.Contains(tipoMovimento);

            return excluir;
        }

        /// <summary>
        /// Maps the four generic payment types to service types. Any other enum value falls through
        /// the switch and returns Fornecedores.
        /// </summary>
        private EnumTipoDeServico ConverterParaTipoDePagamento(EnumTipoDePagamentoGenerico tipoDePagamentoGenerico)
        {
            switch (tipoDePagamentoGenerico)
            {
                    case EnumTipoDePagamentoGenerico.Fornecedores: return EnumTipoDeServico.Fornecedores;

                       case EnumTipoDePagamentoGenerico.Salarios: return EnumTipoDeServico.Salarios;

                    case EnumTipoDePagamentoGenerico.Beneficios: return EnumTipoDeServico.Beneficios;

                case EnumTipoDePagamentoGenerico.Tributos: return EnumTipoDeServico.Tributos;
            }

            return EnumTipoDeServico.Fornecedores; //valor default
        }

        /// <summary>
        /// Builds the plain trailer. The total quantity is the incoming count plus one for the
        /// trailer, and TotalValorPagos is the sum passed in.
        /// </summary>
        private static ItauPag240PixTrailerDoLote ObterRegistroTrailerDoLote(int loteDeServico,
                                                                             int quantidadeRegistrosNoLote,
                                                                             decimal somatorioDeRegistrosDoLote)
        {
            var trailer = new ItauPag240PixTrailerDoLote
                          {
                              CodigoDoLote = loteDeServico,
                              TotalDaQuantidadeDeRegistrosDoLote = quantidadeRegistrosNoLote + 1,
                              TotalValorPagos = somatorioDeRegistrosDoLote
                          };

            return trailer;
        }

        /// <summary>
        /// Trailer variant with separate principal and collection totals. Both totals take the same
        /// given sum, while other entities and additions are fixed at 0, so principal equals
        /// collection.
        /// </summary>
        private static ItauPag240PixTrailerDoLoteN ObterRegistroTrailerDoLoteSegmentoN(int loteDeServico,
                                                                     
                                                                                       int quantidadeRegistrosNoLote,
                                                                                       decimal somatorioDeRegistrosDoLote)
        {
            var trailer = new ItauPag240PixTrailerDoLoteN
                          {
                              CodigoDoLote = loteDeServico,
                              TotalDaQuantidadeDeRegistrosDoLote = quantidadeRegistrosNoLote + 1,
                              TotalValorPrincipal = somatorioDeRegistrosDoLote,
                              TotalOutrasEntidades = 0,
                              TotalValorAcrescimo = 0,
                              TotalValorArrecadacao = somatorioDeRegistrosDoLote
                          };



            return trailer;
        }

        /// <summary>
        /// Trailer variant whose amounts are recalculated from the DARF records already in
        /// listaDeRegistros, not passed in. Only the quantity comes from the caller, plus one for
        /// the trailer.
        /// </summary>
        private static ItauPag240PixTrailerDoLoteN ObterRegistroTrailerDoLoteSegmentoNDarf(int loteDeServico,
                                                                                        int quantidadeRegistrosNoLote,
                                                                                        List<object> listaDeRegistros)
        {
            // GetType() equality matches the exact ItauPag240PixDarf type only, so records of a
            // derived type would not be counted.
            var todasDarf = listaDeRegistros.Where(r => r.GetType() == typeof(ItauPag240PixDarf)).Cast<ItauPag240PixDarf>().ToList();

            // Limits the sums to this batch code. When no DARF matches, every sum is 0.
            var todasDarfDoLote = todasDarf.Where(l => l.CodigoDoLote == loteDeServico).ToList();

            var trailer = new ItauPag240PixTrailerDoLoteN
            {
                CodigoDoLote = loteDeServico,
                TotalDaQuantidadeDeRegistrosDoLote = quantidadeRegistrosNoLote + 1,
                TotalValorPrincipal = todasDarfDoLote.Sum(l => l.ValorPrincipal),
                TotalOutrasEntidades = 0,
                //soma juros e multa de pagamentos darf
                TotalValorAcrescimo = todasDarfDoLote.Sum(l => l.ValorDosJurosEncargos + l.ValorDaMulta),
                TotalValorArrecadacao = todasDarfDoLote.Sum(l => l.ValorTotal)
            };

            return trailer;
        }

        /// <summary>
        /// Fills segment B with the favored party's address fields, each uppercased with accents
        /// and symbols removed. The address always comes from Cedente, while the inscription type
        /// and number switch to the third party when BeneficiarioTerceiro is set.
        /// </summary>
        private ItauPag240PixSegmentoB ObterRegistroDeSegmentoB(ItauPag240PixHeaderDoLoteV40 headerDoLote,
                                                                int numeroSequencialDoLote,
                                                                TransacaoDePagamento transacaoDePagamento)
        {
            var segmentoB = new ItauPag240PixSegmentoB
                            {
                                CodigoDoLote = headerDoLote.CodigoDoLote,
                                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                                TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                                NumerodaInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                                EnderecoDoFavorecido = transacaoDePagamento.Cedente.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                NumeroDoFavorecido = transacaoDePagamento.Cedente.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                ComplementoDoFavorecido = transacaoDePagamento.Cedente.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                BairroDoFavorecido =
                                    transacaoDePagamento.Cedente.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                CidadeDoFavorecido = transacaoDePagamento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                CepDoFavorecido = transacaoDePagamento.Cedente.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                EstadoDoFavorecido = transacaoDePagamento.Cedente.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                            };

            return segmentoB;
        }

        /// <summary>
        /// Builds segment B for Pix payments, which carries the key type and key instead of an
        /// address. The inscription is trimmed and left-padded to 14 digits, so an 11-digit CPF
        /// such as 12345678901 becomes 00012345678901.
        /// </summary>
        private ItauPag240PixSegmentoBChavePix ObterRegistroDeSegmentoBChavePix(ItauPag240PixHeaderDoLoteV40 headerDoLote,
                                                                                int numeroSequencialDoLote,
                                                                                TransacaoDePagamento transacaoDePagamento)
        {
            var segmentoB = new ItauPag240PixSegmentoBChavePix
                            {
                                CodigoDoLote = headerDoLote.CodigoDoLote,
                                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                                TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                                NumerodaInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento)?.Trim().PadLeft(14,'0'),
                                TipoChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("00"),
                                ChavePix = transacaoDePagamento.ChavePix
                            };

            //apenas documentos
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
                segmentoB.ChavePix = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
            //numeros de telefone
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
                segmentoB.ChavePix = transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,").NoSpaces();


            // The result is returned as built unless the key type is bank data and no non-blank
            // key was supplied. Only that case falls through to the account-based encoding below.
            if (transacaoDePagamento.TipoChavePix != TipoChavePixEnum.ChaveDadosBancarios || !string.IsNullOrEmpty(transacaoDePagamento.ChavePix?.Trim()))
                return segmentoB;

           //para pix de contas

            segmentoB.TipoChavePix = "05"; //pix de conta corrente;

            // Both of these account types are written as the ContaCorrente code, formatted as two
            // digits.
            if (transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ChequeEspecial || transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ChaveDeEnderecamento)
            {
                segmentoB.ChavePix = TipoContaBancariaEnum.ContaCorrente.To<int>().ToString("00");
                return segmentoB;
            }

            // Any other account type writes its own numeric enum value as two digits in ChavePix.
            segmentoB.ChavePix = transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("00");

            return segmentoB;
        }

        /// <summary>
        /// Selects the inscription type source. It uses the third-party value when
        /// BeneficiarioTerceiro is true, otherwise the Cedente value, and converts it with
        /// ObterTipoDeInscricao.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                       ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                       : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// Returns the third party's inscription or the Cedente's CNPJ/CPF, with symbols removed,
        /// under the same BeneficiarioTerceiro switch as the type above.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                       ? transacaoDePagamento.InscricaoTerceiro.RemovaSimbolos()
                       : transacaoDePagamento.Cedente.CnpjCpf.RemovaSimbolos();
        }

        /// <summary>
        /// Builds segment A for a current-account credit from the transaction. The favored bank
        /// code is padded to three digits before the ISPB lookup, so a code of 1 is looked up as
        /// 001.
        /// </summary>
        private ItauPag240PixSegmentoA ObterRegistroDeSegmentoCreditoContaCorrente(ItauPag240PixHeaderDoLoteV40 headerDoLote,
                                                                                   int numeroSequencialDoLote,
                                                                                   TransacaoDePagamento transacaoDePagamento)
        {
            var segmentoA = new ItauPag240PixSegmentoA
                            {
                                CodigoDoLote = headerDoLote.CodigoDoLote,
                                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                                TipoDeMovimento = ObterTipoDeMovimento(transacaoDePagamento),
                                BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco.RemovaSimbolos(),
                                AgenciaConta = ObterAgenciaConta(transacaoDePagamento.ContaFavorecido),
                                NumeroNota = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                                NumeroDeInscricao = ObterNumeroDeInscricao(transacaoDePagamento)?.Trim(),
                                FinalidadeDocStatusFuncionario = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.RemovaSimbolos(),
                                NossoNumero = transacaoDePagamento.NossoNumero.RemovaSimbolos(),
                                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
                                FinalidadeDetalhe = transacaoDePagamento.IdentificadorTedJudicial.RemovaSimbolos(),
                                CodigoIspb = Bancos.BancoIspb.ObterPor(transacaoDePagamento.ContaFavorecido.CodigoDoBanco.ComZerosAEsquerda(3)).CodigoIspb,
                            };

            // Without PermitirRiscoSacado the record is returned as built. Otherwise SeuNumero and
            // NumeroNota are rewritten in fixed ten-character form.
            if (!transacaoDePagamento.PermitirRiscoSacado)
                return segmentoA;

            //alteração para risco sacado para pagamentos pix

            segmentoA.SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo().PadLeft(10,'0');
            // Overwrites the earlier NumeroNota. Leading zeros are stripped, then the value is
            // padded back to ten, so 000123 becomes 0000000123. With no invoices the result is
            // null.
            segmentoA.NumeroNota = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero?.TrimStart('0').PadLeft(10,'0');

            return segmentoA;
        }

        /// <summary>
        /// For a third-party beneficiary, the third party's name is used when it is not blank,
        /// otherwise the Cedente name. Both are trimmed, uppercased, and stripped of accents and
        /// symbols.
        /// </summary>
        private string ObterNomeDoBeneficiarioFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
                return string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                           ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                           : transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();


            return transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }
    }
}
