/*
 * Builds the barcode, the typed digit line and the nosso número for bank 712 collection slips,
 * then reformats the documents for printing. CalcularBoleto stamps every document with the bank
 * number plus its modulo-11 digit and fills any missing nosso número. It then derives the barcode
 * and, from it, the digit line. Field widths come from the masks of the active layout's license
 * properties. The 25-character free field is assembled once for the barcode and again for the
 * digit line.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest.Cnab400;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoOurinvest
{
    public class BancoOurinvestProcessarBoleto : BaseProcessadorDeBoleto
    {
        #region Propriedades privadas

        /// <summary>
        /// Check-digit and due-date factor helper shared by the calculations below.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        private const int Zero = 0;
        private const int NumeroUm = 1;
        private const int NumeroOnze = 11;
        #endregion Propriedades privadas

        public BancoOurinvestProcessarBoleto()
        {
            // A single layout is registered for this bank.
            LayoutsBancario = new List<ILayoutDeCobranca>()
            {
                new BancoOurinvestCob400Layout()
            };

            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number is read from the first document only and applied to all. An empty
            // list yields null, which the helper returns unchanged, and the loop then does
            // nothing.
            string numeroBanco = documentosCobranca.FirstOrDefault()?.NumeroBanco;
            string numeroBancoComDigito = CalculaDigitoDoBancoEObterNumero(numeroBanco);

            foreach (DocumentoCobranca doc in documentosCobranca)
            {
                doc.NumeroBanco = numeroBancoComDigito;
                // Whitespace-only values count as missing. Only those documents get a new number,
                // and the account's last number is then cut to the mask's 11 characters of the
                // symbol-stripped value.
                if (string.IsNullOrEmpty(doc.NossoNumero?.Trim()))
                {
                    doc.NossoNumero = this.CalcularNossoNumero(doc, null);
                    this.ContaCorrenteCobranca.UltimoNossoNumero = doc.NossoNumero
                        .RemovaSimbolos()
                        .Substring(0, this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }

                // Order matters: the digit line copies characters 4 to 18 of the barcode, so the
                // barcode must be set first.
                doc.CodigoDeBarras = CalcularCodigoBarras(doc);
                doc.LinhaDigitavel = CalcularLinhaDigitável(doc);
            }
        }


        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Keeps the part before any hyphen and appends its modulo-11 digit, so "712" and
            // "712-x" end up the same. Null or empty input is returned as is.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            string numeroBanco = documento.NumeroBanco.Split('-')[0];
            int codigoMoeda = 9;
            decimal valorDocumento = documento.ValorDocumento;
            int fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // N2 adds thousands and decimal separators, which are stripped so the value becomes
            // cents padded to 10 digits: 1234.56 gives "123456" and then "0000123456".
            string valorDocumentoFormatado = valorDocumento.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
            string campoLivreCodBarra = ObterCampoLivreDoParaCodigoDeBarras(documento);

            // Bank (3), currency 9, due-date factor, value (10) and free field (25). The split
            // below takes 39 characters from index 4, so this must be 43 long, which needs a
            // 4-digit factor and a 2-character carteira.
            string codigoBarras = numeroBanco
                + codigoMoeda.ToString()
                + fatorVencimento.ToString()
                + valorDocumentoFormatado
                + campoLivreCodBarra;

            // DAC Modulo 11
            int resto = _moduloDeCalculo.ObterRestoDoCalculoModulo11(codigoBarras, NumeroUm);
            List<string> restoInvalido = new List<string>() { "0", "1", "10" };

            // Remainders 0, 1 and 10 give digit 1. Any other remainder r gives 11 - r, so a
            // remainder of 3 gives 8.
            string digitoVerificador = restoInvalido.Contains(resto.ToString()) ? NumeroUm.ToString() : (NumeroOnze - resto).ToString();

            // The check digit is inserted at index 4, right after bank and currency, giving 44
            // characters.
            string codBarrasComDv = codigoBarras.Substring(0, 4)
                + digitoVerificador
                + codigoBarras.Substring(4, 39);
            return codBarrasComDv;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            IPropriedadeDaLicenca prpLicenca = this.LayoutBancario.PropriedadeDaLicenca;

            // Each mask's digit count minus its check digit gives the field width: 5 for the
            // agency and 7 for the account.
            int tamanhoLimiteAgencia = prpLicenca.AgenciaMascara.RemovaSimbolos().Length - 1;
            string numeroAgencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(tamanhoLimiteAgencia, '0').Substring(0, tamanhoLimiteAgencia);
            // The agency is fitted to 5 digits, then stripped of leading zeros and refitted to 4,
            // keeping the leftmost digits. "123-4" becomes "00123" and then "0123", while "98765"
            // becomes "9876".
            numeroAgencia = numeroAgencia.TrimStart('0').PadLeft(4, '0').Substring(0, 4);

            // The carteira is used unpadded, so the free field is 25 characters only when it has
            // two.
            string carteira = documento.Carteira;

            int tamanhoLimiteConta = prpLicenca.ContaMascara.RemovaSimbolos().Length - 1;
            // Only the part before the hyphen counts: "0012345-6" becomes "12345" and then
            // "0012345".
            string numeroConta = documento.ContaCorrenteCedente.NumeroDaConta.Split('-')[0].TrimStart('0').PadLeft(tamanhoLimiteConta, '0').Substring(0, tamanhoLimiteConta);

            // The part before the hyphen, padded with zeros or cut to the mask's 11 digits, so the
            // check digit is left out.
            string nossoNumero = documento.NossoNumero.Split('-')[0].PadLeft(prpLicenca.NossoNumeroMascara.RemovaSimbolos().Length, '0').Substring(0, prpLicenca.NossoNumeroMascara.RemovaSimbolos().Length);

            string campoLivre = numeroAgencia + carteira + nossoNumero + numeroConta + Zero.ToString();

            return campoLivre;

            //{Posição   – 01 a 04 – Código da agência cedente(Sem o dígito verificador)}
            //{Posição   – 05 a 06 – Código da carteira}
            //{Posição   – 07 a 17 – Nosso número(Sem o dígito)}
            //{Posição   – 18 a 24 – Código da conta corrente do cedente(Sem o dígito verificador)}
            //{Posição   – 25 – Zeros}
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            // The free field is rebuilt rather than read back. It equals the last 25 barcode
            // characters.
            string campoLivreCodigoBarras = ObterCampoLivreDoParaCodigoDeBarras(documento);
            string numeroBanco = documento.NumeroBanco.Split('-')[0];
            string codigoMoeda = 9.ToString();
            // Campo 1
            string campo1Sem_DV = numeroBanco
                + codigoMoeda.ToString()
                + campoLivreCodigoBarras.Substring(Zero, 5);

            // Field 1 is bank, currency and the first five free-field characters (9 digits).
            // Fields 2 and 3 take the next two 10-character blocks, and each field gets its own
            // modulo-10 digit.
            int dVcampo1 = _moduloDeCalculo.CalculaDigitoModulo10(campo1Sem_DV, true);
            // Campo 2
            string campo2Sem_DV = campoLivreCodigoBarras.Substring(5, 10);
            int dVcampo2 = _moduloDeCalculo.CalculaDigitoModulo10(campo2Sem_DV, true);
            // Campo 3
            string campo3Sem_DV = campoLivreCodigoBarras.Substring(15, 10);
            int dVcampo3 = _moduloDeCalculo.CalculaDigitoModulo10(campo3Sem_DV, true);
            // Campo 4
            string campo4 = documento.CodigoDeBarras.Substring(4, 1);

            // Campo 5
            string campo5 = documento.CodigoDeBarras.Substring(5, 14);

            // The first three fields are split after five characters with a dot. Field 4 is the
            // barcode's general check digit, and field 5 is the 14 characters after it: due-date
            // factor then value.
            string linhaDigitavel = campo1Sem_DV.Substring(0, 5) + "." + campo1Sem_DV.Substring(5, 4) + dVcampo1;
            linhaDigitavel += " " + campo2Sem_DV.Substring(0, 5) + "." + campo2Sem_DV.Substring(5, 5) + dVcampo2;
            linhaDigitavel += " " + campo3Sem_DV.Substring(0, 5) + "." + campo3Sem_DV.Substring(5, 5) + dVcampo3;
            linhaDigitavel += " " + campo4;
            linhaDigitavel += " " + campo5;
            return linhaDigitavel;
        }

        public string CalcularNossoNumero(DocumentoCobranca documento, string proxNossoNumero = null)
        {
            // CalcularBoleto passes null, so there a new sequence is always drawn.
            string numeroSeqUnico = proxNossoNumero ?? ObterProximoNossoNumero(0);
            string carteira = documento.Carteira.PadLeft(2, '0');
            string numeroInicialMenosDV = carteira + numeroSeqUnico;
            // The digit covers the two-digit carteira plus the sequence. Remainder 0 gives "0", 1
            // gives the letter "P", and any other r gives 11 - r, so a remainder of 4 gives "7".
            int resto = _moduloDeCalculo.ObterRestoDoCalculoModulo11Base7(numeroInicialMenosDV, 1);
            string dvNumeroInicial;
            if (resto == 0) { dvNumeroInicial = resto.ToString(); }

            else if (resto == 1) { dvNumeroInicial = "P"; }

            else dvNumeroInicial = (NumeroOnze - resto).ToString();
            // The result is sequence, hyphen, digit; the barcode code splits on the hyphen to get
            // the sequence back.
            string nossoNumero = numeroSeqUnico + "-" + dvNumeroInicial;
            return nossoNumero;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            // The mask holds no symbols, so its raw length is the 11 digits used below to split
            // the nosso número.
            int mascaraNossoNumero = this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length;
            using (ImpressaoBoleto impressaoBoleto = new ImpressaoBoleto())
            {
                // Recalculation comes first so the reformatting below acts on freshly computed
                // values.
                this.ContaCorrenteCobranca.CalcularBoleto(documentosCobranca);
                Dictionary<string, string> siglaEspecieDocumento = this.LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(d =>
                {
                    if(d.DescontoFinanceiro > 0)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }
                    // Swaps the type code for its abbreviation when the map has that key.
                    // Otherwise the default pair's null value keeps the original.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // Changes the cedente account object itself: "00123" becomes "0123".
                    d.ContaCorrenteCedente.NumeroDaAgencia = d.ContaCorrenteCedente.NumeroDaAgencia.TrimStart('0').PadLeft(4, '0');
                    // Rebuilds the nosso número as its first 11 symbol-free characters, a hyphen
                    // and the 12th character. A value shorter than 12 makes Substring throw.
                    string nossoNumero = d.NossoNumero?.RemovaSimbolos()?.Substring(0, mascaraNossoNumero);
                    string mascara = "-";
                    string dywidon = d.NossoNumero?.RemovaSimbolos().Substring(mascaraNossoNumero, 1);
                    d.NossoNumero = nossoNumero + mascara + dywidon;

                });

                return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca, this.ContaCorrenteCobranca.LayoutDeBoleto, this.ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
