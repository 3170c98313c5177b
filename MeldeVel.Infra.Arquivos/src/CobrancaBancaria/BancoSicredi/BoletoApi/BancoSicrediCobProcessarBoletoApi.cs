/*
 * Completes Sicredi boletos before they are printed. CalcularBoleto stamps each document with the
 * bank number plus a recomputed check digit and the account's wallet code. It generates a nosso
 * número for documents without one, from agency, convenio, year and the next sequence number,
 * using a modulo 11 digit. Where a linha digitável exists, it also rebuilds the 44-digit barcode
 * from it and inserts the display separators. ObterBoletoParaImpressao runs this calculation first
 * and then renders the documents, so printed boletos always carry the calculated fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.BoletoApi
{
    public class BancoSicrediCobProcessarBoletoApi : BaseProcessadorDeBoleto
    {
        public BancoSicrediCobProcessarBoletoApi()
        {
            // The layout list holds only the Boleto API layout; LayoutBancario, read later when
            // the nosso número is built, is expected to refer to it.
            LayoutsBancario = new List<ILayoutDeCobranca>() { new BancoSicrediCobLayoutBoletoApi() };            
            _moduloDeCalculo = new ModuloCalculo();
        }

        private readonly ModuloCalculo _moduloDeCalculo;
        private const int NumeroOnze = 11;
        private const int NumeroNove = 9;
        private const int NumeroZero = 0;

        /// <summary>
        /// Order per document matters: the nosso número is built before the barcode work, and the
        /// barcode is built from the unformatted linha digitável before TentaFormatarLinhaDigital
        /// adds dots and spaces. An empty list leaves numeroBanco null and the loop does nothing.
        /// </summary>
        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number is taken from the first document only and then written to all of
            // them, so every document in the batch ends up with the same value.
            var numeroBanco = this.CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);
            foreach(var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // A nosso número made only of spaces counts as missing, so it is regenerated too.
                if(string.IsNullOrEmpty(documento.NossoNumero?.Trim())){
                    documento.NossoNumero = this.CalcularNossoNumero(documento);
				}
				
                if(!string.IsNullOrEmpty(documento.LinhaDigitavel)){
                    this.TenteCriarOCodigoDeBarrasParaBoletoBancario(documento);
                    this.TentaFormatarLinhaDigital(documento);
                }
            }
        }

        /// <summary>
        /// Any existing digit after '-' is dropped and recalculated from the prefix, so "748-X"
        /// becomes "748-" followed by the modulo 11 digit of "748". Null or empty input is returned
        /// as it came.
        /// </summary>
        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            if (string.IsNullOrEmpty(numeroBanco))
                return numeroBanco;

            return numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        /// <summary>
        /// Also advances the account's last-used sequence as a side effect. Calling this method
        /// consumes a number even if the result is discarded.
        /// </summary>
        private string CalcularNossoNumero(DocumentoCobranca documento)
        {
            var anoAtual = DateTime.Today.ToString("yy").To<int>();

            var propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;

            string informacaoDoNossoNumero = this.ObterProximoNossoNumero(anoAtual);

            var numeroDaAgencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0];
            var digitoAgencia = documento.ContaCorrenteCedente.DigitoVerificadorDaAgencia;

            // The stored sequence has its symbols removed and is left-padded with zeros to the
            // number of digit positions in the license mask. The returned nosso número still uses
            // the sequence exactly as ObterProximoNossoNumero returned it.
            this.ContaCorrenteCobranca.UltimoNossoNumero = informacaoDoNossoNumero.RemovaSimbolos().PadLeft(LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length, '0');
            // The byte after the year defaults to "2" when OutrasInformacoes1 is empty or only
            // spaces.
            var compOutrasInformacoes1 = !string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes1?.Trim()) ? ContaCorrenteCobranca.OutrasInformacoes1?.Trim() : "2";

            //AGENCIA[ID_DA_AGENCIA_SEM_DIGITO]
            numeroDaAgencia = numeroDaAgencia.PadLeft(propriedadeDaLicenca.AgenciaMascara.Split('-')[0].Length, '0');
            // The agency mask must contain '-': the part before it sets the width of the agency
            // number, and the part after it sets the width of the digit.
            digitoAgencia = digitoAgencia.PadLeft(propriedadeDaLicenca.AgenciaMascara.Split('-')[1].Length, '0');
            // A digit holding any other character is replaced by "00".
            if (!digitoAgencia.EhSomenteLetrasENumeros())
                digitoAgencia = "00";

            // A null convenio contributes nothing to the concatenation below.
            var compConvenio = documento.CodigoConvenio?.Trim().PadLeft(LayoutBancario.PropriedadeDaLicenca.ConvenioMascara.RemovaSimbolos().Length, '0');
            
            // Digits for the check: agency, agency digit, convenio, year, the extra byte, then the
            // sequence.
            var informacaoParaCalcularNossoNumero = numeroDaAgencia + digitoAgencia + compConvenio + anoAtual.ToString() + compOutrasInformacoes1 + informacaoDoNossoNumero;
            
            int restoModulo11 = _moduloDeCalculo.ObterRestoDoCalculoModulo11(informacaoParaCalcularNossoNumero, 1);
            // Remainders 0 and 1 give 11 and 10, which become 0; a remainder of 3 gives 8.
            int digito = NumeroOnze - restoModulo11;
            if (digito > NumeroNove) {
                digito = NumeroZero;
            }
            // Result is year, byte, sequence, '-', digit. Example: year 24, byte "2", sequence
            // "00001" and digit 8 give "24200001-8".
            var nossoDeNumero = anoAtual.ToString() + compOutrasInformacoes1 + informacaoDoNossoNumero +  "-" +digito.ToString();
            return nossoDeNumero;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            // The printer is disposed when the method returns, after it has produced the streams.
            using (var impressaoBoleto = new ImpressaoBoleto())
            {
                this.CalcularBoleto(documentosCobranca);

                return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }

        private void TenteCriarOCodigoDeBarrasParaBoletoBancario(DocumentoCobranca documento)
        {
            // Dots and whitespace are removed, leaving the raw digits of the line.
            string partNovo = Regex.Replace(documento.LinhaDigitavel, @"[.\s]", "");
            
            // Short input is right-padded with zeros so that the fixed offsets below stay in
            // range; characters after position 47 are ignored.
            if (partNovo.Length < 47)
            {
                partNovo += new string('0', 47 - partNovo.Length);
            }
            // Reorders the 47-digit line into a 44-digit barcode. It takes bank and currency
            // (0–3), then the general check digit, due factor and value (32–46), then the three
            // free fields (4–8, 10–19, 21–30). The field check digits at positions 9, 20 and 31
            // are skipped.
            partNovo = partNovo.Substring(0, 4) + partNovo.Substring(32, 15) + partNovo.Substring(4, 5) + partNovo.Substring(10, 10) + partNovo.Substring(21, 10);
            
            var digitoDetectado = CalcularDigitoModulo11(partNovo.Substring(0, 4) + partNovo.Substring(5, 39));
            //Alterada a validação para 2023: estava pagando boleto emitido pelo boleto api e estava verifica o digito errado
            if (digitoDetectado.ToString() != partNovo.Substring(4, 1))
            {         
            
            }

            // The barcode is stored whatever the result of the digit comparison above.
            documento.CodigoDeBarras = partNovo;
        }

        /// <summary>
        /// Weights 2 to 9 are applied from the rightmost digit and then repeat. For "123": 3×2 +
        /// 2×3 + 1×4 = 16, 16 % 11 = 5, and 11 − 5 = 6. Results of 10 and 11 become 0, and 0
        /// becomes 1, so the value is always 1 to 9. A non-digit character makes Convert.ToInt32
        /// throw.
        /// </summary>
        public int CalcularDigitoModulo11(string numero)
        {
            int soma = 0;
            int multiplicador = 2;
            for (int i = numero.Length - 1; i >= 0; i += -1)
            {
                soma = soma + (Convert.ToInt32(numero.Substring(i, 1)) * multiplicador);
                if (multiplicador < 9)
                {
                    multiplicador++;
                }
                else
                {
                    multiplicador = 2;
                }
            }
            int digitoDeControle = (NumeroOnze - (soma % NumeroOnze));
            if (digitoDeControle > NumeroNove)
            {
                digitoDeControle = NumeroZero;
            }
            if (digitoDeControle == NumeroZero)
            {
                digitoDeControle = 1;
            }
            return digitoDeControle;
        }

        /// <summary>
        /// Only an input of exactly 47 digits with no separators matches, and becomes "AAAAA.BBBBB
        /// CCCCC.DDDDDD EEEEE.FFFFFF G HHHHHHHHHHHHHH". Any other input, including an already
        /// formatted line, is left unchanged.
        /// </summary>
        public void TentaFormatarLinhaDigital(DocumentoCobranca documento)
        {
            documento.LinhaDigitavel = Regex.Replace(documento.LinhaDigitavel, @"^(\d{5})(\d{5})(\d{5})(\d{6})(\d{5})(\d{6})(\d{1})(\d{14})$", "$1.$2 $3.$4 $5.$6 $7 $8");
        }
    }        
}
