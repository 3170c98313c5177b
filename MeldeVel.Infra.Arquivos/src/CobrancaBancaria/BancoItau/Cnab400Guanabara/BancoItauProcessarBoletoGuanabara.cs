/*
 * Fills in Itaú billing slips and renders them for printing. CalcularBoleto gives each document
 * the bank number with a modulo-11 digit and the wallet code. It generates a nosso número when one
 * is missing, builds the barcode and then derives the typeable line from that barcode.
 * ObterBoletoParaImpressao runs that calculation, reshapes fields for display and passes the list
 * to ImpressaoBoleto, either as carnês or as single slips. The barcode and the typeable line each
 * rebuild the free field from the same document data.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400BRL;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400DDP;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab444Trust;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.CNAB400LSI;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara.Registros;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400Guanabara
{
    public class BancoItauProcessarBoletoGuanabara : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Shared checksum helper: modulo 11 for the bank digit and barcode, modulo 10 for nosso
        /// número and typeable-line fields.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        public BancoItauProcessarBoletoGuanabara()
        {
            // LayoutBancario, read by the methods below, supplies the mask widths that size
            // agency, account and nosso número.
            LayoutsBancario = new List<ILayoutDeCobranca>()
            {
                new BancoItauCob400LayoutGuanabara(),
                new BancoItauCob400Layout(),
                new BancoItauCob240Layout(),
                new BancoItauCob400DdpLayout(),
                new BancoItauCob400LayoutLsInt(),
                new BancoItauCob444LayoutBrlTrust(),
                new BancoItauCob444LayoutLanvaRa()
            };

            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // Only the first document's bank number is read, and every document gets that value.
            // An empty list yields null, and the loop then does nothing.
            var numeroBanco = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;

                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // A blank or whitespace-only nosso número triggers generation. An existing one is
                // kept unchanged.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(documento);

                    // Keeps the leading digits up to the mask length, which drops the appended
                    // check digit. For example, with an 8-digit mask, "12345678-3" stores
                    // "12345678".
                    ContaCorrenteCobranca.UltimoNossoNumero =
                        documento.NossoNumero.RemovaSimbolos().Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }

                // The barcode must be set first, because the typeable line copies its check digit
                // and its factor and value digits.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);

                documento.LinhaDigitavel = CalcularLinhaDigitável(documento);
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Keeps the text before any hyphen and appends a fresh modulo-11 digit. "341" and
            // "341-X" therefore normalize alike. Null or empty input is returned unchanged.
            return (string.IsNullOrEmpty(numeroBanco) ? numeroBanco : $"{numeroBanco.Split('-')[0]}-{_moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>()}");
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var bancoSemDigito = documento.NumeroBanco.Split('-')[0];
            var moeda = 9; //Real
            var valorNominal = documento.ValorDocumento;
            var fatorVencimentoAtualizado = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Yields the value in cents. For example, 1234.5 formats as "1,234.50" or "1.234,50"
            // and becomes "0000123450".
            var valorTituloZerosEsquerda = valorNominal.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');

            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);

            // The parts are bank code, currency, due-date factor, value and the free field.
            // Substring(4, 39) below needs at least 43 characters here.
            var codBarraSemDAC = $"{bancoSemDigito}{moeda}{fatorVencimentoAtualizado}{valorTituloZerosEsquerda}{campoLivre}";
            var digitoVerificador = _moduloDeCalculo.CalculaDigitoModulo11(codBarraSemDAC);

            // Inserts the modulo-11 digit at index 4, after bank and currency, giving 44
            // characters.
            var codigoBarrasComDigito = $"{codBarraSemDAC.Substring(0, 4)}{digitoVerificador}{codBarraSemDAC.Substring(4, 39)}";

            return codigoBarrasComDigito;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var propriedadesDeLayout = LayoutBancario.PropriedadeDaLicenca;

            // Uses only the text before the hyphen. Padding followed by Substring fits the agency
            // exactly to the mask width, keeping the leftmost digits when it is too long.
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0]
                .PadLeft(propriedadesDeLayout.AgenciaMascara.RemovaSimbolos().Length, '0').Substring(0, propriedadesDeLayout.AgenciaMascara.RemovaSimbolos().Length);
            var carteira = documento.Carteira;
            // The account number and its check digit are joined before being fitted to the account
            // mask.
            var conta = (documento.ContaCorrenteCedente.NumeroDaConta + documento.ContaCorrenteCedente.DigitoVerificadorDaConta)
                .PadLeft(propriedadesDeLayout.ContaMascara.RemovaSimbolos().Length, '0').Substring(0, propriedadesDeLayout.ContaMascara.RemovaSimbolos().Length);
            // PadLeft never truncates, so a stripped value longer than 9 digits shifts every later
            // field.
            var nossoNumero = documento.NossoNumero?.RemovaSimbolos().PadLeft(9, '0');

            // CalcularLinhaDigitável slices this at 0–5, 5–15 and 15–25, so it must hold at least
            // 25 characters.
            return $"{carteira}{nossoNumero}{agencia}{conta}000";
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);

            var numeroBanco = documento.NumeroBanco.Split('-')[0];

            // Field 1 is the bank code, currency 9 and the first five free-field characters,
            // followed by a modulo-10 digit.
            var bancoCarteiraPriCorpo = $"{numeroBanco}{9}{campoLivre.Substring(0, 5)}";
            var dac1 = _moduloDeCalculo.CalculaDigitoModulo10(bancoCarteiraPriCorpo, true);

            var segundoCorpo = campoLivre.Substring(5, 10);
            var dac2 = _moduloDeCalculo.CalculaDigitoModulo10(segundoCorpo, true);

            var terceiroCorpo = campoLivre.Substring(15, 10);
            var dac3 = _moduloDeCalculo.CalculaDigitoModulo10(terceiroCorpo, true);

            // Fields 4 and 5 come from the barcode: its check digit at index 4 and the 14
            // characters after it.
            var dac4 = documento.CodigoDeBarras.Substring(4, 1);

            var quintoCorpo = documento.CodigoDeBarras.Substring(5, 14);

            // Each of the first three fields splits into 5 characters, a dot, then the rest with
            // its digit.
            var linhaDigitavel = $"{bancoCarteiraPriCorpo.Substring(0, 5)}.{bancoCarteiraPriCorpo.Substring(5, 4)}{dac1}";
            linhaDigitavel += $" {segundoCorpo.Substring(0, 5)}.{segundoCorpo.Substring(5, 5)}{dac2}";
            linhaDigitavel += $" {terceiroCorpo.Substring(0, 5)}.{terceiroCorpo.Substring(5, 5)}{dac3}";
            linhaDigitavel += $" {dac4}";
            linhaDigitavel += $" {quintoCorpo}";

            return linhaDigitavel;
        }

        /// <summary>
        /// Produces "sequence-digit". The modulo-10 digit covers agency, account, the 3-digit
        /// wallet and the sequence.
        /// </summary>
        private string CalcularNossoNumero(DocumentoCobranca documento)
        {
            var propriedadesDaLicensa = LayoutBancario.PropriedadeDaLicenca;

            var seuNumero = ObterProximoNossoNumero();
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0];
            var conta = documento.ContaCorrenteCedente.NumeroDaConta.Split('-')[0];

            // Pads to the mask part before the hyphen. Longer values are not shortened.
            agencia = agencia.PadLeft(propriedadesDaLicensa.AgenciaMascara.Split('-')[0].Length, '0');
            conta = conta.PadLeft(propriedadesDaLicensa.ContaMascara.Split('-')[0].Length, '0');
            var carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');

            var contatenado = $"{agencia}{conta}{carteira}{seuNumero}";
            var digito = _moduloDeCalculo.CalculaDigitoModulo10(contatenado, true);

            return $"{seuNumero}-{digito}";
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            Dictionary<DocumentoCobranca, MemoryStream> retorno;
            using (var impressaoBoleto = new ImpressaoBoleto())
            {
                // Runs first, so every document has a nosso número and barcode before the
                // reshaping below.
                CalcularBoleto(documentosCobranca);

                var tiposDeDocumentosParaBoleto = LayoutBancario.ObterSiglaEspeciesDeDocumentos();
                documentosCobranca.ForEach(d =>
                {
                    // A positive financial discount replaces ValorDesconto. Zero or a negative
                    // value leaves it untouched.
                    if (d.DescontoFinanceiro > 0)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }

                    // An unmapped type gives a default pair with a null Value, so the original
                    // type is kept.
                    d.TipoDocumento = tiposDeDocumentosParaBoleto.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // Reformats as the mask-length digits, a hyphen, then the next digit. The
                    // stripped value must be longer than the mask for this to work.
                    d.NossoNumero = d.NossoNumero.RemovaSimbolos().Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length)
                      + "-" + d.NossoNumero.RemovaSimbolos().Substring(LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length, 1);
                });

                // Pix accounts always print single slips, even when carnê printing is enabled.
                if (ContaCorrenteCobranca.EhImpressaoCarne && ContaCorrenteCobranca.ModalidadeDeCobranca != ModalidadeDeBoletoEnum.Pix)
                {
                    retorno = PrepararEImprimirCarnes(documentosCobranca, impressaoBoleto);
                }
                else
                {
                    retorno = impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca,
                        ContaCorrenteCobranca.LayoutDeBoleto,
                        ContaCorrenteCobranca.LayoutDeBoletoStream);
                }
            }

            // The result is captured inside the using block and returned after ImpressaoBoleto is
            // disposed.
            return retorno;
        }
    }
}
