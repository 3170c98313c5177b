/*
 * Builds the record objects for an Itaú CNAB 240 payment remittance. It covers segment A for Pix
 * and transfers, segment A for payment orders held at the agency, a nota fiscal variant of segment
 * A, segment O, a DARF segment N, and the version 30 lot header. Each segment builder takes a lot
 * header built earlier, copies its CodigoDoLote and uses the caller's sequential number. It then
 * fills the fields from a TransacaoDePagamento, cleaning text with the RemovaSimbolos, EmMaiusculo
 * and RemoverAcentos extensions. Company data comes from the shared ContaCorrente, and
 * favored-party data comes from the transaction. Movement codes pass through
 * ConverterParaTipoDeMovimento, except that Pix segment A may emit an inscription-type code
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Fills every field first, then adjusts the bank, account and account-type fields by
        /// whether a Pix key is present. Risk-sacado transactions also get SeuNumero and a
        /// NumeroNota taken from the first nota fiscal.
        /// </summary>
        private ItauPag240PixSegmentoA ObterRegistroDeSegmentoATransacaoPix(ItauPag240PixHeaderDoLoteV40 headerDoLote,
    int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var ret = new ItauPag240PixSegmentoA
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ObterTipoDeMovimento(transacaoDePagamento),
                CodigoIspb = BancoIspb.ObterPor(transacaoDePagamento.ContaFavorecido.CodigoDoBanco.ComZerosAEsquerda(3)).CodigoIspb,
                BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco.RemovaSimbolos(),
                AgenciaConta = ObterAgenciaConta(transacaoDePagamento.ContaFavorecido),
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                NumeroNota = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDeInscricao = ObterNumeroDeInscricao(transacaoDePagamento)?.Trim().PadLeft(14, '0'),
                Camara = CamaraCompensadoraPix,
                TipoDeContaPix = ObterTiposDeConta(transacaoDePagamento.ContaFavorecido.TipoConta),
                NossoNumero = transacaoDePagamento.NossoNumero.RemovaSimbolos(),
                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento)
            };

            // With a Pix key, the bank and agency/account are blanked. The account type becomes
            // the integer of ChaveDeEnderecamento through ToString() with no width, not through
            // ObterTiposDeConta.
            if (!string.IsNullOrEmpty(transacaoDePagamento.ChavePix))
            {
                ret.BancoFavorecido = string.Empty;
                ret.AgenciaConta = string.Empty;
                ret.TipoDeContaPix = TipoContaBancariaEnum.ChaveDeEnderecamento.To<int>().ToString();
            }

            // The account is marked as an addressing key but carries no key. Without this step
            // ObterTiposDeConta's "04" would be sent, so the ContaCorrente integer is written
            // instead, formatted to two digits.
            if (string.IsNullOrEmpty(transacaoDePagamento.ChavePix) && transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ChaveDeEnderecamento)
            {
                ret.TipoDeContaPix = TipoContaBancariaEnum.ContaCorrente.To<int>().ToString("00");
            }

            // Non-risk-sacado transactions keep NumeroNota as the cleaned SeuNumero and leave
            // SeuNumero unset.
            if (!transacaoDePagamento.PermitirRiscoSacado)
                return ret;

            ret.SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo().PadLeft(10, '0');
            // Only the first nota fiscal counts, and only its text before the first comma. Leading
            // zeros are stripped, then the value is zero-padded to 10: "000123,456" becomes "123",
            // then "0000000123". With no notas, or a null Numero, the field is null.
            ret.NumeroNota = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero?.Split(',').First().TrimStart('0').PadLeft(10, '0');
            return ret;

        }
        /// <summary>
        /// Maps the account type to its two-character layout code. ContaPagamento is the only code
        /// with letters ("PG"), and any unlisted type falls back to "01", the same code as
        /// ContaCorrente.
        /// </summary>
        private string ObterTiposDeConta(TipoContaBancariaEnum enumTipoDeConta)
        {
            switch (enumTipoDeConta)
            {
                case TipoContaBancariaEnum.ContaPoupanca:
                    return "03";
                case TipoContaBancariaEnum.ContaPagamento:
                    return "PG";
                case TipoContaBancariaEnum.ContaCorrente:
                    return "01";
                case TipoContaBancariaEnum.ChaveDeEnderecamento:
                    return "04";
                default:
                    return "01";
            }
        }


        /// <summary>
        /// Segment A for an order at disposal leaves out the ISPB code, the Pix account type and
        /// the clearing house. The inscription is not padded here, and agency/account comes from
        /// the fixed-layout builder below.
        /// </summary>
        private ItauPag240PixSegmentoA ObterRegistroDeSegmentoOrdemDerPagamentoADisposicao(ItauPag240PixHeaderDoLoteV40 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var ret = new ItauPag240PixSegmentoA
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ObterTipoDeMovimento(transacaoDePagamento),
                BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco.RemovaSimbolos(),
                AgenciaConta = ObterAgenciaContaOrdemDisposicao(transacaoDePagamento.ContaFavorecido),
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDeInscricao = ObterNumeroDeInscricao(transacaoDePagamento),
                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento)
            };
            return ret;
        }
        /// <summary>
        /// Builds a 20-character agency/account field: '0', four agency digits, a space, twelve
        /// zeros, a space and '0'. Only the agency comes from the favored account.
        /// </summary>
        private string ObterAgenciaContaOrdemDisposicao(IdentificacaoDaContaCorrente contaFavorecido)
        {
            const char DIGITO_CONTA_VAZIO = '0';
            const char DV_CONTA = '0';
            const char ESPACO_EM_BRANCO = ' ';
            // Only the part before the first hyphen is kept, so "1234-5" gives "1234". It is then
            // padded to four characters and passed through MaxLength(4), so "12" becomes "0012".
            var dadosBancarios = contaFavorecido.NumeroDaAgencia.Split('-')[0];

            var agenciaConta =
            $"{DIGITO_CONTA_VAZIO}{dadosBancarios.PadLeft(4, '0').MaxLength(4)}{ESPACO_EM_BRANCO}{string.Empty.PadLeft(12, '0')}{ESPACO_EM_BRANCO}{DV_CONTA}";
            return agenciaConta;
        }
        /// <summary>
        /// Finalidade is filled only for the two TED forms of lancamento; every other form gets an
        /// empty string.
        /// </summary>
        private string ObterFinalidadeTed(TransacaoDePagamento transacaoDePagamento)
        {
            var lancamento = ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento, transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado);
            if (lancamento != EnumFormaDePagamento.TedOutroTitular && lancamento != EnumFormaDePagamento.TedMesmoTitutlar)
                return string.Empty;

            // A purely numeric finalidade is cut to its first five characters: "1234567" becomes
            // "12345", while "123" stays "123".
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                var campoSomenteNumrico = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
                string fydocTed = campoSomenteNumrico.Length > 5 ?
                campoSomenteNumrico.Substring(0, 5) :
                campoSomenteNumrico;
                return fydocTed;
            }
            else
            {
                // A masked finalidade must contain at least one hyphen and have a numeric part
                // before the first one. Otherwise an exception names the value and the document's
                // SeuNumero. "00010-CREDITO" gives "00010"; "CREDITO-1" throws.
                var campoComaMascaras = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split('-');
                if (campoComaMascaras.Length == 1 || !campoComaMascaras[0].EhSomenteNumeros())
                    throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layout!");
                string fydocTed = campoComaMascaras[0].Length > 5 ?
                campoComaMascaras[0].Substring(0, 5) :
                campoComaMascaras[0];

                return fydocTed;
            }
        }
        /// <summary>
        /// These four modalities are the ones for which ObterTipoDeMovimento may send the titular's
        /// inscription-type code instead of a movement code. The list is rebuilt on each call.
        /// </summary>
        private bool ValidarTransferenciaMesmoBanco(EnumModalidadesDePagamentoGenerico modalidade)
        {
            var modalidades = new List<EnumModalidadesDePagamentoGenerico>
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco
            };

            return modalidades.Contains(modalidade);
        }

        /// <summary>
        /// Exclusion always yields 999. For other movements, a zero validation setting or a
        /// modality outside the same-bank list uses the normal movement conversion; otherwise the
        /// inscription code is used. Example: inclusion, CreditoEmContaCorrente, CNPJ titular,
        /// ValidarCnpjCompleto gives 2.
        /// </summary>
        private int ObterTipoDeMovimento(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.TipoDeMovimento == EnumTiposDeMovimentoGenerico.Exclusao
                ? 999
                : transacaoDePagamento.TipoValidacaoInscricsoTitularNoBancoEnum == 0 || !ValidarTransferenciaMesmoBanco(transacaoDePagamento.ModalidadeDePagamento) ? ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento) : 
                ConverterParaInscricaoDoTitular(ObterTipoInscricaoTitular(transacaoDePagamento), transacaoDePagamento.TipoValidacaoInscricsoTitularNoBancoEnum);
        }
 
        /// <summary>
        /// A third-party beneficiary's own inscription type wins; otherwise the cedente's type is
        /// used.
        /// </summary>
        private static EnumTipoDeInscricaoGenerico ObterTipoInscricaoTitular(TransacaoDePagamento transacaoDePagamento)
            => transacaoDePagamento.BeneficiarioTerceiro ? transacaoDePagamento.TipoInscricaoTerceiro : transacaoDePagamento.Cedente.TipoDeInscricao;

        /// <summary>
        /// Returns the favored party's inscription unpadded. The Pix segment pads it to 14 itself,
        /// while the order-at-disposal segment uses it as is.
        /// </summary>
        private string ObterNumeroDeInscricao(TransacaoDePagamento transacaoDePagamento)
        {
            return ObterInscricaoDoFavorecido(transacaoDePagamento);
        }

        /// <summary>
        /// CPF always gives 1. CNPJ gives 2 only when full-CNPJ validation is requested and 3
        /// otherwise, and any other inscription type throws.
        /// </summary>
        private int ConverterParaInscricaoDoTitular(EnumTipoDeInscricaoGenerico tipoInscricao, EnumTipoValidacaoInscricsoTitularNoBanco tipoValidacaoInscricsoTitularNoBancoEnum)
        {
            switch (tipoInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 1;
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return tipoValidacaoInscricsoTitularNoBancoEnum == EnumTipoValidacaoInscricsoTitularNoBanco.ValidarCnpjCompleto ? 2 : 3;
                default:
                    throw new Exception("$Tipo de inscrição não convertida para Tipo de Inscrição do Banco Itaú. Somente Tipos de Inscrição CPF e CNPJ são válidos para essa conversão.");
            }
        }

        /// <summary>
        /// Unlike the other segment A builders, this one uses the transaction's own agency and the
        /// cedente's CNPJ/CPF, not the favored account. Its movement type always goes through the
        /// plain conversion, never the inscription-code path.
        /// </summary>
        private ItauPag240PixSegmentoANotaFiscal ObterRegistroDeSegmentoNotaFiscal(ItauPag240PixHeaderDoLoteV40 headerDoLote,
    int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var ret = new ItauPag240PixSegmentoANotaFiscal
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                Agencia = transacaoDePagamento.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDeInscricao = transacaoDePagamento.Cedente.CnpjCpf.RemovaSimbolos(),
                TipoDeIdentificacao = ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao).To<string>(),
            };

            return ret;
        }

        /// <summary>
        /// Dates and amount are passed unformatted. The value to pay is the payment value, the one
        /// the lot trailer sums.
        /// </summary>
        private ItauPag240PixSegmentoO ObterRegistroDeSegmentoO(ItauPag240PixHeaderDoLoteV30 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) => new ItauPag240PixSegmentoO
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                Nome = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento,
                ValorAPagar = transacaoDePagamento.ValorDoPagamento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos()
            };

        /// <summary>
        /// The DARF contributor name is always the account holder from ContaCorrente. ValorTotal
        /// takes the document value, while principal, fine and interest are copied separately. All
        /// three dates are written as ddMMyyyy strings.
        /// </summary>
        private ItauPag240PixDarf ObterRegistroDeSegmentoNDarfNormal(ItauPag240PixHeaderDoLoteV30 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) => new ItauPag240PixDarf
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorTotal = transacaoDePagamento.ValorDoDocumento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos(),
                CodigoDeReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                NumeroDeReferencia = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                PeriodoDeApuracao = transacaoDePagamento.DataReferencia.ConverteDataParaString("ddMMyyyy"),
                TipoDaInscricaoDoContribuinte = ObterTipoDeInscricaoContribuinte(transacaoDePagamento),
                NumeroDaInscricaoDoContribuinte = ObterNumeroInscricaoContribuinte(transacaoDePagamento),
                ValorPrincipal = transacaoDePagamento.ValorPrincipal,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                ValorDosJurosEncargos = transacaoDePagamento.ValorDaMora,
            };

        /// <summary>
        /// Returns 1 for CPF-style and 2 for CNPJ-style. IdentificacaoContribuite 0 gives 1 at
        /// once, and 1 with a notification number gives 2. Otherwise an explicit contributor
        /// inscription decides by its type, and failing that the account holder's type does.
        /// Example: IdentificacaoContribuite 2, no notification, a CNPJ inscription gives 2.
        /// </summary>
        private int ObterTipoDeInscricaoContribuinte(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.IdentificacaoContribuite == 0 || (transacaoDePagamento.IdentificacaoContribuite == 1 && !string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao?.Trim())))
            {
                return transacaoDePagamento.IdentificacaoContribuite == 0 ? 1 : 2;
            }
            else if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoDoContribuinte))
            {
                return (int)transacaoDePagamento.TipoInscricaoContribuinte == (int)EnumTipoDeInscricaoGenerico.Cpf ? 1 : 2;
            }
            return (int)ContaCorrente.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ? 1 : 2;
        }

        /// <summary>
        /// Picks the number in priority order: the notification number, then the contributor
        /// inscription, then the account holder's CNPJ/CPF. Each path strips symbols and spaces and
        /// pads to 14 characters, with zeros on the left for non-CPF and spaces on the right for
        /// CPF. Example: CPF "123.456.789-01" becomes "12345678901" plus three spaces.
        /// </summary>
        private string ObterNumeroInscricaoContribuinte(TransacaoDePagamento transacaoDePagamento)
        {
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao?.Trim()))
            {
                // For a notification number the padding depends on IdentificacaoContribuite being
                // non-zero, not on an inscription type.
                return transacaoDePagamento.IdentificacaoContribuite != 0 ?
                    transacaoDePagamento.NumeroParcelaNotificacao?.Trim().RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') :
                    transacaoDePagamento.NumeroParcelaNotificacao?.Trim().RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
            }
            else if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoDoContribuinte?.Trim().RemovaSimbolos()))
            {
                return (int)transacaoDePagamento.TipoInscricaoContribuinte != (int)EnumTipoDeInscricaoGenerico.Cpf ?
                        transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') :
                        transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
            }
            else
            {
                return (int)ContaCorrente.Sacado.TipoDeInscricao != (int)EnumTipoDeInscricaoGenerico.Cpf ? ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') : ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
            }
        }

        /// <summary>
        /// Virtual, so a derived generator can map movements differently. Inclusion is 0,
        /// alteration 517 and exclusion 999, and any other movement throws with its name in the
        /// message.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            switch (tipoDeMovimento)
            {
                case EnumTiposDeMovimentoGenerico.Alteracao:
                    return 517;
                case EnumTiposDeMovimentoGenerico.Exclusao:
                    return 999;
                case EnumTiposDeMovimentoGenerico.Inclusao:
                    return 0;
                default: throw new Exception($"Tipo de Movimento {tipoDeMovimento} não convertida para Tipo de Movimento do Banco Itaú");
            }
        }

        /// <summary>
        /// Builds the version 30 lot header whose CodigoDoLote the segment builders copy, so it has
        /// to exist before that lot's segments. Operation type is fixed to "C". Every company field
        /// is read from ContaCorrente and its Sacado, upper-cased with accents and symbols removed.
        /// </summary>
        private ItauPag240PixHeaderDoLoteV30 ObterRegistroHeaderDoLoteVersao30(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamento)
        {
            var ret = new ItauPag240PixHeaderDoLoteV30
            {
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDePagamento = ConverterParaTipoDePagamento(tipoDePagamentoGenerico).To<int>(),
                FormaDePagamento = ConverterParaLancamento(modalidadesDePagamento, formaDePagamento).To<int>(),
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                Dac = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            };
            return ret;
        }
    }
}
