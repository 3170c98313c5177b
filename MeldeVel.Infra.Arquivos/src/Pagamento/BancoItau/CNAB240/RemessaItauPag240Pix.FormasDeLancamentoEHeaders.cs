/*
 * Builds the records of a CNAB 240 payment remittance from the shared ContaCorrente state: the
 * file header, batch headers, F segments and the file trailer, plus text for the beneficiary's
 * branch and account. Generic payment modalities are mapped to the bank's own launch forms, and
 * unmapped combinations throw so that no record is written with an unknown code. Records are
 * collected as plain objects in one list. AdicioneHeader must run on an empty list so its record
 * comes first, and AdicioneTrailler must run last because it counts what the list already holds.
 */
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Arquivos;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Builds a version 4.0 batch header for the paying company. It takes a new batch number
        /// from ObterProximoNumeroDeLoteDeServico on each call, so it should be called once per
        /// batch. Payment type and form are converted to their integer codes, and an unmapped
        /// modality throws. Text fields are uppercased and stripped of accents and symbols, and the
        /// CEP also loses its spaces.
        /// </summary>
        ItauPag240PixHeaderDoLoteV40 ObterRegistroHeaderDoLoteVersao40(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamento)
        {
            return new ItauPag240PixHeaderDoLoteV40
            {
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDePagamento     = ConverterParaTipoDePagamento(tipoDePagamentoGenerico).To<int>(),
                FormaDePagamento    = ConverterParaLancamento(modalidadesDePagamento, formaDePagamento).To<int>(),
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                Dac = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.RemovaSimbolos().RemovaEspacos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            };
        }

        /// <summary>
        /// The caller supplies the batch number and sequence number, so numbering stays consistent
        /// with the other records of the same batch.
        /// </summary>
        ItauPag240PixSegmentoF ObterRegistroDeSegmentoF(int codigoDoLote, int numeroSequencialDoRegistro, TransacaoDePagamento transacaoDePagamento)
        {
            // The message holds only the first invoice's number. It is an empty string when the
            // invoice list is null or empty, or when that number is null.
            var result = new ItauPag240PixSegmentoF
            {
                CodigoDoLote = codigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoRegistro,
                Mensagem = transacaoDePagamento.NotasFiscais?.FirstOrDefault()?.Numero ?? "",
            };

            return result;
        }

        /// <summary>
        /// Maps a generic modality to the bank's launch form. For current-account credit, the
        /// consolidated form picks same-holder versus other-institution credit. Several tax slips
        /// collapse into one barcode-tax form. Taxes without a barcode are resolved by
        /// ConverterFormaDePagamentoTributoBanco. Any modality not listed throws, so the batch
        /// header is never built with a missing code.
        /// </summary>
        EnumFormaDePagamento? ConverterParaLancamento(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente: return 
                            formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.CreditoEmContaCorrenteDeMesmaTitularidade
                            ? EnumFormaDePagamento.CreditoEmContaCorrenteDoMesmoTitular: EnumFormaDePagamento.CreditoEmContaCorrenteEmOutrasInstituições;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime: return EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
                // Both PIX transfer modalities, to the same bank or to another, map to the same
                // launch form.
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco: 
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco: return EnumFormaDePagamento.PixTransferencia;
                case EnumModalidadesDePagamentoGenerico.NotaFiscal: return EnumFormaDePagamento.NotaFiscal;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca: return EnumFormaDePagamento.CreditoEmContaPoupanca;
                case EnumModalidadesDePagamentoGenerico.DocCompe: return EnumFormaDePagamento.TransferenciasOutrosBancos;
                // For TedCip and TedStr, the consolidated form decides which of the two transfer
                // forms is returned.
                case EnumModalidadesDePagamentoGenerico.TedCip: return
                            formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                            ? EnumFormaDePagamento.TransferenciaDentroTitularidade: EnumFormaDePagamento.TransferenciaOutraTitularidade;
                case EnumModalidadesDePagamentoGenerico.TedStr: return
                            formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                            ? EnumFormaDePagamento.TransferenciaDentroTitularidade : EnumFormaDePagamento.TransferenciaOutraTitularidade;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias: return EnumFormaDePagamento.PagamentoDeConcessionarias;
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento: return EnumFormaDePagamento.ChequePagamentoAdministrativo;
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição: return EnumFormaDePagamento.OrdemDePagamento;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros: return EnumFormaDePagamento.LiquidacaoDeTitulosDeOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco: return EnumFormaDePagamento.LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco;
                // Both PIX QR code modalities map to a single QR code form, whichever bank
                // receives the payment.
                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco: return EnumFormaDePagamento.PixQrCode;
                case EnumModalidadesDePagamentoGenerico.DarfSimples:
                case EnumModalidadesDePagamentoGenerico.DareIcmsSp: 
                case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
                case EnumModalidadesDePagamentoGenerico.Darj:
                case EnumModalidadesDePagamentoGenerico.Gare:
                case EnumModalidadesDePagamentoGenerico.Ipva:
                case EnumModalidadesDePagamentoGenerico.Dpvat:
                case EnumModalidadesDePagamentoGenerico.Gnre:
                    return EnumFormaDePagamento.GnreETributosComCodigoDeBarras;

                case EnumModalidadesDePagamentoGenerico.Gps: return EnumFormaDePagamento.Gps;
                case EnumModalidadesDePagamentoGenerico.DarfNormal: return EnumFormaDePagamento.DarfNormal;
                case EnumModalidadesDePagamentoGenerico.Fgts: return EnumFormaDePagamento.Fgts;
                case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais: return EnumFormaDePagamento.IptuIssOutrosTributosMunicipais;
                // This modality carries no code of its own, so the concrete tax comes from the
                // consolidated form.
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    return ConverterFormaDePagamentoTributoBanco(formaDePagamentoBancoPadraoConsolidado);
                default:
                    throw new Exception($"Modalidade de Pagamento {modalidadesDePagamento} não convertida para forma de lançamento");
            }
        }

        /// <summary>
        /// Only the GPS and GARE-SP ICMS consolidated forms are accepted here. Any other value
        /// throws, so an unsupported tax stops generation instead of producing a record.
        /// </summary>
        private EnumFormaDePagamento? ConverterFormaDePagamentoTributoBanco(EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (formaDePagamentoBancoPadraoConsolidado)
            {
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps: return EnumFormaDePagamento.Gps;
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms: return EnumFormaDePagamento.Gare;
                default: throw new Exception($"Forma de Pagamento {formaDePagamentoBancoPadraoConsolidado} não convertida para forma de pagamento banco");
            }
        }

        /// <summary>
        /// Keeps the account's payments whose modality is in the given array, in their original
        /// order. An empty array yields an empty list.
        /// </summary>
        List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            return ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
        }

        /// <summary>
        /// Must run after every other record has been added, because it counts the collection as it
        /// stands at the time of the call. Batches are counted as headers of both layout versions,
        /// V30 and V40.
        /// </summary>
        private static void AdicioneTrailler(ICollection<object> listaDeRegistros)
        {
            var quantidadeDeLotes = listaDeRegistros.OfType<ItauPag240PixHeaderDoLoteV30>().Count();
            quantidadeDeLotes += listaDeRegistros.OfType<ItauPag240PixHeaderDoLoteV40>().Count();

            // The total includes the trailer itself, hence the increment. For example, a file
            // header, one batch header, three segments and one batch trailer make 6 items, and the
            // trailer then reports 7.
            var quantidadeDeDetalhes = listaDeRegistros.Count();
            quantidadeDeDetalhes++;

            var registroDoArquivo= ObterRegistroTrailerDoArquivo(quantidadeDeLotes, quantidadeDeDetalhes);
            listaDeRegistros.Add(registroDoArquivo);
        }

        private static ItauPag240PixTrailerDoArquivo ObterRegistroTrailerDoArquivo(int quantidadeDeLotes, int quantidadeDeDetalhes)
        {
            return new ItauPag240PixTrailerDoArquivo
            {
                TotalDaQuantidadeDeLotes = quantidadeDeLotes,
                TotalDaQuantidadeDeRegistros = quantidadeDeDetalhes,
            };
        }

        /// <summary>
        /// The record is appended at the end of the collection, so it becomes the file's first
        /// record only when the list is still empty.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            var registroHeaderDoArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderDoArquivo);
        }

        /// <summary>
        /// Date and time both come from the same DataEHoraDaRemessa value, so the two fields always
        /// describe one instant. They use the ddMMyyyy and HHmmss formats.
        /// </summary>
        private ItauPag240PixHeaderArquivo ObterRegistroHeaderArquivo()
        {
            var registroHeaderDoArquivo = new ItauPag240PixHeaderArquivo
            {
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                ContaCorrente = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                Dac = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoArquivoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataDeGeracao = ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("ddMMyyyy"),
                HoraDaGeracao = ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("HHmmss")
            };
            return registroHeaderDoArquivo;
        }

        /// <summary>
        /// Maps the inscription kind to the numeric code the layout expects. Any value other than
        /// CPF or CNPJ throws ArgumentOutOfRangeException.
        /// </summary>
        private int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 1;// 1: CPF
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 2;// 2: CNPJ
                default: throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }

        /// <summary>
        /// Returns a single space when there is no beneficiary account. It does the same when the
        /// account number is null, empty or all zeros, because trimming leading zeros then leaves
        /// nothing.
        /// </summary>
        private string ObterAgenciaConta(IdentificacaoDaContaCorrente contaFavorecido)
        {
            if (contaFavorecido == null) return " ";
            if (string.IsNullOrEmpty(contaFavorecido.NumeroDaConta?.TrimStart('0'))) return " ";

            // Beneficiaries at bank codes 341 or 409 use the first formatter, and every other bank
            // uses the second.
            return contaFavorecido.CodigoDoBanco == "341" || contaFavorecido.CodigoDoBanco == "409" ? ObterContaFavorecidoItau(contaFavorecido) : ObterContaFavorecidoOutroBanco(contaFavorecido);
        }

        private string ObterContaFavorecidoItau(IdentificacaoDaContaCorrente contaFavorecido)
        {
            // The branch is normalised to exactly five digits. For example, "0123" trims to "123"
            // and pads to "00123". A longer value keeps only its leftmost five characters.
            var agencia = contaFavorecido.NumeroDaAgencia.TrimStart('0').PadLeft(5, '0').Substring(0, 5);
            // The account is normalised to twelve digits in the same way. For example, "00045678"
            // becomes "000000045678".
            var conta = contaFavorecido.NumeroDaConta.TrimStart('0').PadLeft(12, '0').Substring(0,12);
            // The check digit is padded to at least one character, so an empty digit becomes "0".
            // A longer digit is kept whole.
            var dac = contaFavorecido.DigitoVerificadorDaConta.PadLeft(1, '0');
            // The result is the branch, a space, the account, a space and the digit, for example
            // "00123 000000045678 9".
            var stringDaConta = $"{agencia} {conta} {dac}";
            return stringDaConta;
        }

        private string ObterContaFavorecidoOutroBanco(IdentificacaoDaContaCorrente contaFavorecido)
        {
               var campoFixoVazio=" " ;
               var tamanhoDoCampoAgenciaBeneficiario=5 ;
               var agencia =  contaFavorecido.NumeroDaAgencia;
               // The check digit is padded the same way as in the first formatter, so an empty one
               // becomes "0".
               var dac =  contaFavorecido.DigitoVerificadorDaConta.PadLeft(1, '0');
               var conta = contaFavorecido.NumeroDaConta.TrimStart('0').PadLeft(12, '0').Substring(0,12);
               // The branch is trimmed of leading zeros, then padded and cut to the five-character
               // field width.
               var agenciaPadLeftSubstring =  agencia.TrimStart('0').PadLeft(tamanhoDoCampoAgenciaBeneficiario, '0').Substring(0,tamanhoDoCampoAgenciaBeneficiario);
               // The fixed blank sits between branch and account, and one more space sits before
               // the digit. For example, branch "45", account "987" and digit "1" give "00045
               // 000000000987 1".
               var stringDaConta= $"{agenciaPadLeftSubstring}{campoFixoVazio}{conta} {dac}";
               return stringDaConta;
        }
    }
}
