/*
 * Fills in the payment data of bank collection slips and passes them to printing. CalcularBoleto
 * normalizes the bank number and wallet, generates a nosso número where none is set, then builds
 * the 44-character barcode and, from it, the digitable line. The barcode and the digitable line
 * both use the same free field, built from agency, wallet, agreement and nosso número.
 * ObterBoletoParaImpressao runs that calculation first and then reshapes fields for display, so
 * call order matters: the digitable line reads the barcode, and printing reads both.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240Febraban
{
    public class BancoAsaProcessarBoleto : BaseProcessadorDeBoleto
    {
        private readonly ModuloCalculo _moduloDeCalculo;

        public BancoAsaProcessarBoleto()
        {
            LayoutsBancario = new List<ILayoutDeCobranca> { new BancoAsaCob240Layout() };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The check digit is recomputed from the first document's bank number and applied to
            // every document, so any digit already on other documents is overwritten.
            var numeroBanco = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // Only a null, empty or whitespace nosso número triggers generation; an existing
                // one is kept as is.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    // Cuts the stripped value to the mask length, dropping the check digit that
                    // CalcularNossoNumero appends, so the account stores only the base number.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero
                        .RemovaSimbolos().Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }
                
                // The barcode must be set before the digitable line, which copies its general
                // digit and value block from CodigoDeBarras.
                documento.CodigoDeBarras = this.CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = this.CalcularLinhaDigitável(documento);
            }
        }
        
        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Null or empty input is returned unchanged; otherwise only the text before the first
            // '-' is kept and given a fresh modulo 11 digit, e.g. "123-0" becomes "123-" plus the
            // digit of "123".
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco :
                $"{numeroBanco.Split('-')[0]}-{_moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>()}";
        }
        
        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var bancoCarteira = documento.NumeroBanco.Split('-')[0];
            const int moeda = 9;
            var valorDocumento = documento.ValorDocumento;
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // "N2" uses the current culture's separators, and removing ',' and '.' leaves the
            // value in cents, e.g. 1234.56 gives "1,234.56", then "123456", then "0000123456";
            // PadLeft never truncates longer values.
            var valorPreenchidoComZeros = valorDocumento.ToString("N2").RemoveCharacter(",.","").PadLeft(10, '0');
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var codigoBarrasWithoutDigit = bancoCarteira + moeda + fatorVencimento + valorPreenchidoComZeros + campoLivre;
            var digitoVerificador = _moduloDeCalculo.CalculaDigitoModulo11(codigoBarrasWithoutDigit);
            // Substring(4, 39) needs at least 43 characters and drops any beyond. With a 3-digit
            // bank, a 4-digit factor and the 10-digit value, that means a 25-character free field.
            // The modulo 11 digit is placed as the fifth character, giving 44.
            var codigoBarras = codigoBarrasWithoutDigit.Substring(0, 4) + digitoVerificador + codigoBarrasWithoutDigit.Substring(4, 39);
            return codigoBarras;
        }
        
        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;
            var numeroAgenciaBase = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-').First();
            numeroAgenciaBase = numeroAgenciaBase.PadLeft(propriedadeDaLicenca.AgenciaMascara.Split('-').First().Length, '0');
            var carteiraBase = documento.Carteira.PadLeft(3,'0');
            var nossoNumeroBase = documento.NossoNumero?.RemovaSimbolos();
            // Leading zeros are trimmed and then padded back to the mask length, so "000123" with
            // a 7-character mask becomes "0000123"; longer values stay whole.
            var convenioBase = documento.CodigoConvenio.TrimStart('0').PadLeft(propriedadeDaLicenca.ConvenioMascara.Length, '0');
            // The nosso número part includes its check digit, because only symbols are stripped.
            var campoLivre = $"{numeroAgenciaBase}{carteiraBase}{convenioBase}{nossoNumeroBase}";
            return campoLivre;
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var bancoCarteira = documento.NumeroBanco.Split('-')[0];
            // Field 1 is the bank, currency code 9 and the first 5 free-field characters. Fields 2
            // and 3 take characters 6–15 and 16–25, so a free field shorter than 25 throws.
            var campo1 = bancoCarteira + 9 + campoLivre.Substring(0, 5);
            var digitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(campo1, true);
            var campo2 = campoLivre.Substring(5, 10);
            var digitoVerificador2 = _moduloDeCalculo.CalculaDigitoModulo10(campo2, true);
            var campo3 = campoLivre.Substring(15, 10);
            var digitoVerificador3 = _moduloDeCalculo.CalculaDigitoModulo10(campo3, true);
            // Position 5 of the barcode is its modulo 11 digit, and the next 14 characters are the
            // due-date factor followed by the value.
            var digitoVerificadorGeral = documento.CodigoDeBarras.Substring(4 ,1);
            var campo4 = documento.CodigoDeBarras.Substring(5 ,14);
            
            // Produces "AAAAA.AAAAD BBBBB.BBBBBD CCCCC.CCCCCD K FFFFFFFFFFFFFF", each of the first
            // three blocks ending in its modulo 10 digit.
            var linhaDigitavel = 
                $"{campo1.Substring(0, 5)}.{campo1.Substring(5, 4)}{digitoVerificador}";
            linhaDigitavel += $" {campo2.Substring(0, 5)}.{campo2.Substring(5, 5)}{digitoVerificador2}";
            linhaDigitavel += $" {campo3.Substring(0, 5)}.{campo3.Substring(5, 5)}{digitoVerificador3}";
            linhaDigitavel += $" {digitoVerificadorGeral}";
            linhaDigitavel += $" {campo4}";
            return linhaDigitavel;
        }
        
        private string CalcularNossoNumero(DocumentoCobranca documento, string nossoNumeroParaCalcular = null)
        {
            return this.CalcularNossoNumero(documento.ContaCorrenteCedente, nossoNumeroParaCalcular);
        }
        
        private string CalcularNossoNumero(IIdentificacaoDaContaCorrente contaCorrente, string nossoNumeroParaCalcular)
        {
            var propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;
            var nossoNumeroBase = nossoNumeroParaCalcular ?? ObterProximoNossoNumero(0);
            var numeroAgenciaBase = contaCorrente.NumeroDaAgencia.Split('-').First();
            numeroAgenciaBase = numeroAgenciaBase
                .PadLeft(propriedadeDaLicenca.AgenciaMascara.Split('-').First().Length, '0');
            // Uses the account's wallet rather than documento.Carteira; CalcularBoleto sets the
            // two equal before calling here.
            var carteiraBase = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var nossoNumeroGerar = $"{numeroAgenciaBase}{carteiraBase}{nossoNumeroBase}";

            // The modulo 10 digit covers agency, wallet and base, but only the base and digit are
            // returned, e.g. base "00001234" with digit 7 gives "00001234-7".
            var digito = _moduloDeCalculo.CalculaDigitoModulo10(nossoNumeroGerar, true);
            return $"{nossoNumeroBase}-{digito}";
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(
            List<DocumentoCobranca> documentosCobranca)
        {
            using(var impressao = new ImpressaoBoleto())
            {
                this.CalcularBoleto(documentosCobranca);
                var siglaEspecieDocumento = this.LayoutBancario.ObterSiglaEspeciesDeDocumentos();
                documentosCobranca.ForEach(d =>
                {
                    if (d.DescontoFinanceiro > 0)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }

                    // An unmatched type yields a default pair whose Value is null, so the original
                    // code is kept.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // Splits the stripped number into the mask-length base and the single
                    // following digit. For an 8-character mask, "12345678-9" stays "12345678-9". A
                    // number shorter than the mask length plus one throws.
                    d.NossoNumero = $"{d.NossoNumero.RemovaSimbolos().Substring(0, this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length)}-{d.NossoNumero.RemovaSimbolos().Substring(this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length, 1)}";
                });
                
                // Carnê layout is used only when the account asks for it and the collection
                // modality is not Pix.
                return this.ContaCorrenteCobranca.EhImpressaoCarne && this.ContaCorrenteCobranca.ModalidadeDeCobranca != ModalidadeDeBoletoEnum.Pix
                    ? this.PrepararEImprimirCarnes(documentosCobranca, impressao, null)
                    : impressao.ObterBoletoParaImpressao(documentosCobranca, this.ContaCorrenteCobranca.LayoutDeBoleto, this.ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
