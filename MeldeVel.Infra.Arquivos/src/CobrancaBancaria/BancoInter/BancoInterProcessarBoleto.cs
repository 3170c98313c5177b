/*
 * Computes Banco Inter boleto data in place. CalcularBoleto gives the bank number a fresh mod-11
 * digit, fills in the carteira and assigns a nosso número where one is missing. It then builds the
 * 44-character barcode, and the digitable line is built from that barcode. The barcode and the
 * digitable line both use the same campo livre, made of agency, carteira, OutrasInformacoes1 and
 * nosso número. ObterBoletoParaImpressao runs that calculation first and reformats fields for
 * printing only afterwards, so the print changes never feed into the barcode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter.Cnab400;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter
{
    public class BancoInterProcessarBoleto : BaseProcessadorDeBoleto
    {
        private const int NumeroUm = 1;
        /// <summary>
        /// Shared by every calculation here for the mod-10 and mod-11 check digits and the due-date
        /// factor.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        public BancoInterProcessarBoleto()
        {
            // Registers the standard and the Garantia CNAB400 layouts as the ones this processor
            // handles.
            LayoutsBancario = new List<ILayoutDeCobranca>
                {new BancoInterCob400Layout(), new Cnab400Garantia.BancoInterCob400GarantiaLayout()};
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number is read from the first document only, recomputed once, then stamped
            // on every document; an empty list yields null and the loop does nothing.
            var numeroBanco = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);
            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
                // An existing nosso número is kept; only a null, empty or whitespace one gets the
                // next sequence number.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    // Keeps only as many leading characters as the mask has, so the trailing check
                    // digit is left out of the account's last used number.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.RemovaSimbolos().Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }

                // Order matters: the digitable line copies the check digit and the
                // factor-and-value block out of CodigoDeBarras, so the barcode must be set first.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitável(documento);
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Keeps the part before '-' and appends a fresh mod-11 digit, so '077' and '077-X'
            // both become '077-' plus the computed digit; null or empty input is returned
            // unchanged.
            return string.IsNullOrEmpty(numeroBanco)
                ? numeroBanco
                : $"{numeroBanco.Split('-')[0]}-{_moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>()}";
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var bancoSplitted = documento.NumeroBanco.Split('-')[0];
            const int moeda = 9;
            var valor = documento.ValorDocumento;
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Formatting with "N2" and then stripping both ',' and '.' leaves only digits whatever
            // the culture: 1234.5 gives '1,234.50' or '1.234,50', then '123450', padded to
            // '0000123450'.
            var valorDocumento = valor.ToString("N2").RemoveCharacter(",.").PadLeft(10, '0');
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            // Bank, currency 9, due factor, value and campo livre form the barcode without its
            // digit; this string must be at least 43 characters for the split below.
            var codigoDeBarraSemDigito = $"{bancoSplitted}{moeda}{fatorVencimento}{valorDocumento}{campoLivre}";
            var digitoVerificador = _moduloDeCalculo.CalculaDigitoModulo11(codigoDeBarraSemDigito);
            // The mod-11 digit goes in at index 4, after bank and currency; Substring(4, 39) drops
            // anything past 43 characters and throws if the string is shorter.
            var codigoDeBarra = $"{codigoDeBarraSemDigito.Substring(0, 4)}{digitoVerificador}{codigoDeBarraSemDigito.Substring(4, 39)}";
            return codigoDeBarra;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var propLayoutLicenca = LayoutBancario.PropriedadeDaLicenca;
            // Agency digits before '-' are left-padded with zeros to the mask width and cut to it;
            // with a four-character mask, '12-3' becomes '0012'.
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0]
                .PadLeft(propLayoutLicenca.AgenciaMascara.Split('-')[0].Length, '0')
                .Substring(0, propLayoutLicenca.AgenciaMascara.Split('-')[0].Length);
            var carteira = documento.Carteira.PadLeft(3, '0');
            // A null OutrasInformacoes1 leaves this null, and the concatenation below treats it as
            // empty.
            var outraInformacao1 = ContaCorrenteCobranca.OutrasInformacoes1?.RemovaSimbolos().PadLeft(propLayoutLicenca.OutrasInformacao1Mascara.Split('-')[0].Length, '0').Substring(0, propLayoutLicenca.OutrasInformacao1Mascara.Split('-')[0].Length);
            var nossoNumero = documento.NossoNumero?.RemovaSimbolos();
            var campoLivre = agencia + carteira + outraInformacao1 + nossoNumero;
            return campoLivre;
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var numeroBanco = documento.NumeroBanco.Split('-')[0];
            // Field one is bank, currency 9 and the first 5 campo livre characters; fields two and
            // three are campo livre positions 5–14 and 15–24, and each field gets its own mod-10
            // digit.
            var campoUm = $"{numeroBanco}{9}{campoLivre.Substring(0, 5)}";
            var calculoDigitoCampoUm = _moduloDeCalculo.CalculaDigitoModulo10(campoUm, true);
            var campoDois = campoLivre.Substring(5, 10);
            var calculoDigitoCampoDois = _moduloDeCalculo.CalculaDigitoModulo10(campoDois, true);
            var campoTres = campoLivre.Substring(15, 10);
            var calculoDigitoCampoTres = _moduloDeCalculo.CalculaDigitoModulo10(campoTres, true);
            // Index 4 of the barcode is its check digit, and the 14 characters after it (due
            // factor and value) are copied unchanged.
            var digitoVerificador = documento.CodigoDeBarras.Substring(4, 1);
            var fatorVencimentoMoedaEValor = documento.CodigoDeBarras.Substring(5, 14);
            // Each field is split with a dot after its fifth character and followed by its digit;
            // the fields are joined by spaces and end with the barcode digit and the 14-character
            // block.
            var linhaDigitavel = campoUm.Substring(0, 5) + "." + campoUm.Substring(5, 4) + calculoDigitoCampoUm;
            linhaDigitavel += " " + campoDois.Substring(0, 5) + "." + campoDois.Substring(5, 5) + calculoDigitoCampoDois;
            linhaDigitavel += " " + campoTres.Substring(0, 5) + "." + campoTres.Substring(5, 5) + calculoDigitoCampoTres;
            linhaDigitavel += " " + digitoVerificador;
            linhaDigitavel += " " + fatorVencimentoMoedaEValor;
            return linhaDigitavel;
        }

        private string CalcularNossoNumero(DocumentoCobranca documento)
        {
            // Takes the next sequence from the base processor; the mod-10 digit covers agency, the
            // three-digit carteira and the sequence, and the result is returned as
            // 'sequence-digit'.
            var nossoNumero = ObterProximoNossoNumero(0);
            var carteira = documento.Carteira.PadLeft(3, '0');
            var propLayoutLicenca = LayoutBancario.PropriedadeDaLicenca;
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0]
                .PadLeft(propLayoutLicenca.AgenciaMascara.Split('-')[0].Length, '0')
                .Substring(0, propLayoutLicenca.AgenciaMascara.Split('-')[0].Length);
            var concat = $"{agencia}{carteira}{nossoNumero}";
            var digito = _moduloDeCalculo.CalculaDigitoModulo10(concat, true);
            return $"{nossoNumero}-{digito}";
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            using (var impressao = new ImpressaoBoleto())
            {
                // Calculation runs before the print-only changes below, so the agency re-padding
                // and nosso número reformatting don't reach the barcode.
                CalcularBoleto(documentosCobranca);
                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();
                var outrasInformacoes1 = !string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes1?.Trim())
                    ? ContaCorrenteCobranca.OutrasInformacoes1?.Trim()
                    : ContaCorrenteCobranca.Carteira.Tipo;
                documentosCobranca.ForEach(d =>
                {
                    // Only a positive DescontoFinanceiro replaces ValorDesconto; a zero or
                    // negative one leaves it as is.
                    if (d.DescontoFinanceiro > decimal.Zero)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }
                    // Maps the species code to its sigla, e.g. '01' to 'DM' with the Inter tables;
                    // an unknown code yields the default pair, whose null Value keeps the original
                    // code.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // Strips leading zeros and pads back to four characters: '00123' becomes
                    // '0123' and '7' becomes '0007'.
                    d.ContaCorrenteCedente.NumeroDaAgencia = d.ContaCorrenteCedente.NumeroDaAgencia.TrimStart('0').PadLeft(4, '0');
                    // Inserts '-' before the final character, so the last character prints as a
                    // separate digit.
                    d.NossoNumero = d.NossoNumero.Substring(0, d.NossoNumero.Length - 1) + "-" +
                                    d.NossoNumero.Substring(d.NossoNumero.Length - 1, 1);
                });

                return impressao.ObterBoletoParaImpressao(documentosCobranca,
                    ContaCorrenteCobranca.LayoutDeBoleto,
                    ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
