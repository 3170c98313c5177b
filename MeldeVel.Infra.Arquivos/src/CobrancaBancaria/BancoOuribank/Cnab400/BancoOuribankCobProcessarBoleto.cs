/*
 * Computes the payable fields of collection documents for bank code 712 and prepares them for
 * printing. CalcularBoleto gives every document the first document's bank number plus a modulo-11
 * digit, and assigns a nosso número with its check digit to any document that has none. It then
 * builds the 44-character barcode and, from that barcode, the typed line, so that order must hold.
 * The free field used by both is rebuilt from agency, portfolio, nosso número and account each
 * time it is needed. ObterBoletoParaImpressao reformats the caller's documents in place before
 * handing them to the printing component.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOuribank.Cnab400
{
    public class BancoOuribankCobProcessarBoleto : BaseProcessadorDeBoleto
    {
        private readonly ModuloCalculo _moduloDeCalculo;
        private const int Zero = 0;
        private const int IndiceUm = 1;
        private const int IndiceDois = 2;
        private const int IndiceQuatro = 4;
        private const int IndiceCinco = 5;
        private const int IndiceDez = 10;
        private const int IndiceOnze = 11;
        private const int IndiceQuatorze = 14;
        private const int IndiceQuinze = 15;
        private const int IndiceTrintaENove = 39;
        public BancoOuribankCobProcessarBoleto()
        {
            this.LayoutsBancario = new List<ILayoutDeCobranca>() { new BancoOuribankCob400Layout() };
            this._moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
           // Only the first document's bank number is read, and the result with its digit
           // overwrites NumeroBanco on every document, whatever each held before.
           var bancoNumero = documentosCobranca.FirstOrDefault()?.NumeroBanco;
            var numeroBanco = CalculaDigitoDoBancoEObterNumero(bancoNumero);
            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;

                if (String.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    // UltimoNossoNumero keeps only the leading mask-width characters of the
                    // symbol-stripped value, so the appended check digit is left out when the
                    // number part fills the mask width.
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.RemovaSimbolos()
                        .Substring(0, this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }

                // The barcode must be set first, because CalcularLinhaDigitável copies its check
                // digit and its factor-and-value digits from CodigoDeBarras.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitável(documento);
            }
        }

        /// <summary>
        /// The whole input is kept and only the part before any hyphen feeds the digit, so "712"
        /// becomes "712-" followed by its modulo-11 digit.
        /// </summary>
        private string RetornarNumeroDoBancoComDigito(string numeroBanco)
        {
            var numero = numeroBanco.Split('-')[0];
            var digito = this._moduloDeCalculo.CalculaDigitoModulo11(numero).To<string>();
            return numeroBanco + "-" + digito;
        }

        /// <summary>
        /// Null or empty input is returned unchanged; the barcode and typed-line methods later
        /// split NumeroBanco, so they need a non-null value.
        /// </summary>
        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            return String.IsNullOrEmpty(numeroBanco) ? numeroBanco : RetornarNumeroDoBancoComDigito(numeroBanco);
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var numeroDoBanco = documento.NumeroBanco.Split('-')[0];
            const int codigoDaMoeda = 9;
            var valorDoDocumeno = documento.ValorDocumento;
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            var valorDoTitulo = valorDoDocumeno.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            // The amount is the N2 text with its separators removed, left-padded to 10; e.g.
            // 1234.56 gives 123456 and then 0000123456.
            var codigoDeBarrasPreenchido = numeroDoBanco + codigoDaMoeda + fatorVencimento + valorDoTitulo + campoLivre;

            var resto = _moduloDeCalculo.ObterRestoDoCalculoModulo11(codigoDeBarrasPreenchido, IndiceUm);

            var codigosDeVericacao = new List<string> { "0", "1", "10" };
            // Remainders 0, 1 and 10 all give digit 1; any other gives 11 minus the remainder,
            // e.g. 4 gives 7.
            var digitoVerficador = codigosDeVericacao.Contains(resto.ToString()) ? IndiceUm.ToString() : (11 - resto).ToString();
           
            // The digit goes at zero-based position 4, after bank and currency; Substring(4, 39)
            // needs 43 assembled characters, giving a 44-character barcode.
            var codigoDeBarras = codigoDeBarrasPreenchido.Substring(0, 4) + digitoVerficador + codigoDeBarrasPreenchido.Substring(4, 39);
            return codigoDeBarras;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var propLicenca = LayoutBancario.PropriedadeDaLicenca;
            
            var tamanhoMascaraAgencia = propLicenca.AgenciaMascara.RemovaSimbolos().Length -1;
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(tamanhoMascaraAgencia, '0').Substring(0,tamanhoMascaraAgencia);

            // Leading zeros are dropped, then the agency is padded or cut to exactly 4, keeping
            // the leftmost digits, e.g. "0123" becomes "123" and then "0123" again.
            agencia = agencia.TrimStart('0').PadLeft(4, '0').Substring(0, 4);

            // Used as stored, without the two-digit padding CalcularNossoNumero applies, so its
            // length counts toward the free field's width.
            var carteira = documento.Carteira;

            var tamanhoMascaraConta = propLicenca.ContaMascara.RemovaSimbolos().Length -1;
            var conta = documento.ContaCorrenteCedente.NumeroDaConta.Split('-')[0].TrimStart('0').PadLeft(tamanhoMascaraConta, '0').Substring(0, tamanhoMascaraConta);

            
            var nossoNumero = documento.NossoNumero.Split('-')[0]
                .PadLeft(propLicenca.NossoNumeroMascara.RemovaSimbolos().Length, '0')
                .Substring(0, propLicenca.NossoNumeroMascara.RemovaSimbolos().Length);

            // The result must be 25 characters, since the typed line slices it up to index 25;
            // e.g. 4 agency + 2 portfolio + 11 nosso número + 7 account + the trailing 0 = 25.
            var campoLivre = agencia + carteira + nossoNumero + conta + Zero.ToString();
            return campoLivre;
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            
            var numeroDoBanco = documento.NumeroBanco.Split('-')[0];
            var campoUm = numeroDoBanco  + 9 + campoLivre.Substring(0, 5);
            var digito1 = _moduloDeCalculo.CalculaDigitoModulo10(campoUm, true);
            
            var campoDois = campoLivre.Substring(5, 10); 
            var digito2 = _moduloDeCalculo.CalculaDigitoModulo10(campoDois, true);
           
            var campoTres = campoLivre.Substring(15, 10);
            var digito3 = _moduloDeCalculo.CalculaDigitoModulo10(campoTres, true);

            var digitoVerficador = documento.CodigoDeBarras.Substring(4, 1); // posição exata na string 

            const int indiceApartirDaQuinta = 5;
            var fatorEValor = documento.CodigoDeBarras.Substring(indiceApartirDaQuinta, IndiceQuatorze); 

            // Groups come out as 5.4 plus digit, then 5.5 plus digit twice, then the barcode check
            // digit and the factor-and-value digits, separated by spaces.
            var linhaDigitavel = campoUm.Substring(0, 5) + "." + campoUm.Substring(5, 4) + digito1;
            linhaDigitavel = linhaDigitavel + " " + campoDois.Substring(0, 5) + "." + campoDois.Substring(5, 5) + digito2;
            linhaDigitavel = linhaDigitavel + " " + campoTres.Substring(0, 5) + "." + campoTres.Substring(5, 5) + digito3;
            linhaDigitavel = linhaDigitavel + " " + digitoVerficador;
            linhaDigitavel = linhaDigitavel + " " + fatorEValor;

            return linhaDigitavel;
        }

        public string CalcularNossoNumero(DocumentoCobranca documento, string proxNossoNumero = null)
        {

           
            // A supplied proxNossoNumero is used as is; otherwise the next value comes from
            // ObterProximoNossoNumero.
            var nossoNumero = proxNossoNumero ?? ObterProximoNossoNumero();
          
            var carteira = documento.Carteira.PadLeft(2, '0');
            var nossoNumeroCompleto = carteira + nossoNumero;
            var resto = _moduloDeCalculo.ObterRestoDoCalculoModulo11Base7(nossoNumeroCompleto, 1);
            string digitoVerificador;
            // Remainder 0 gives "0", 1 gives the letter "P", any other gives 11 minus the
            // remainder; e.g. portfolio "9" and number "123" are checked as "09123", and a
            // remainder of 3 would give "8".
            switch (resto)
            {
                case 0: digitoVerificador = resto.ToString();
                    break;
                case 1: digitoVerificador = "P";
                    break;
                default: digitoVerificador = (11 - resto).ToString();
                    break;
            }
            return nossoNumero + "-" + digitoVerificador;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            // This is the mask length as written, symbols included, and it serves below as the
            // split point between number and check digit.
            var mascaraNossoNumero = LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length;
            using (var impressao = new ImpressaoBoleto())
            {
                ContaCorrenteCobranca.CalcularBoleto(documentosCobranca);

                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(s =>
                    {
                        if (s.DescontoFinanceiro > 0)
                        {
                            s.ValorDesconto = s.DescontoFinanceiro;
                        }

                        // A missing key yields the default pair with a null Value, so the ?? keeps
                        // the original type code.
                        s.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == s.TipoDocumento).Value ??
                                          s.TipoDocumento;

                        // Applies to the whole agency text, hyphen included, so "00123" becomes
                        // "0123" while "0123-4" becomes "123-4".
                        s.ContaCorrenteCedente.NumeroDaAgencia =
                            s.ContaCorrenteCedente.NumeroDaAgencia.TrimStart('0').PadLeft(4, '0');

                        // Takes the first mask-length stripped characters, a hyphen, then the next
                        // character, e.g. length 11 turns "123456789018" into "12345678901-8". A
                        // null NossoNumero becomes "-", and a shorter value throws.
                        var nossonumeroFormatado = s.NossoNumero?.RemovaSimbolos()?.Substring(0, mascaraNossoNumero) + "-" +
                                                s.NossoNumero?.RemovaSimbolos().Substring(mascaraNossoNumero, 1);

                        s.NossoNumero = nossonumeroFormatado;
                    }
                );
                return impressao
                    .ObterBoletoParaImpressao(documentosCobranca,
                        ContaCorrenteCobranca.LayoutDeBoleto,
                        ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
