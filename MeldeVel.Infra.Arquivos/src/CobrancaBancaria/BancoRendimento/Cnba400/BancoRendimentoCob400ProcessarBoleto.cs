/*
 * Works out the Banco Rendimento CNAB 400 boleto fields for a list of documents and prepares them
 * for printing. CalcularBoleto gives every document the bank number with its check digit and the
 * account's carteira. It generates a nosso número where none is set, then builds the barcode and
 * from it the digitable line, both around a 25-character free field of agency, carteira, operation
 * and nosso número. The order is required: the free field needs the nosso número, and the
 * digitable line copies digits out of the stored barcode.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnab400;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento.Cnba400
{
    internal class BancoRendimentoCob400ProcessarBoleto : BaseProcessadorDeBoleto
    {
        readonly ModuloCalculo _moduloDeCalculo;

        /// <summary>
        /// Carteira "6" is written as "121" in the free field, the nosso número digit and the
        /// printed document; other codes are left-padded to three digits, so "1" becomes "001".
        /// </summary>
        const string carteira6 = "6";
        const string carteira121 = "121";

        const char zeroChar = '0';

        public BancoRendimentoCob400ProcessarBoleto()
        {
            LayoutsBancario = new List<ILayoutDeCobranca> { new BancoRendimentoCob400Layout() };

            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The first document's bank number is used for all of them; an empty list gives null
            // here and the loop does nothing.
            var numeroDoBanco = CalcularDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var item in documentosCobranca)
            {
                item.NumeroBanco = numeroDoBanco;
                item.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
                
                if (string.IsNullOrEmpty(item.NossoNumero?.Trim()))
                {
                    item.NossoNumero = CalcularNossoNumero(item);

                    // Stores the first mask-length characters (10 with the current mask) as the
                    // account's last number, which drops the "-digit" suffix when the number fills
                    // the mask.
                    ContaCorrenteCobranca.UltimoNossoNumero = item.NossoNumero.Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length);
                }

                item.CodigoDeBarras = CalcularCodigoDeBarras(item);
                item.LinhaDigitavel = CalcularLinhaDigitavel(item);
            }
        }

        string CalcularDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Splitting on '-' means a number already carrying a digit has it replaced by a
            // freshly calculated one.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-').First() + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-').First()).To<string>();
        }

        string CalcularCodigoDeBarras(DocumentoCobranca documento)
        {
            var bancoSemDigito = documento.NumeroBanco.Split('-').First();
            var moeda = 9;
            var valor = documento.ValorDocumento;
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Both separators are removed whatever the culture, so 1234.5 formats as "1,234.50" or
            // "1.234,50", becomes "123450" and pads to "0000123450".
            var numeroCodificadoReal = valor.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, zeroChar);
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var semDigitoCodigoDeBarra = bancoSemDigito + moeda.ToString() + fatorVencimento.ToString() + numeroCodificadoReal + campoLivre;
            // The modulo 11 digit covers all 43 other characters and is inserted at index 4, after
            // bank and currency; Substring(4, 39) throws if the parts total fewer than 43
            // characters.
            var digitoCodigoBarras = _moduloDeCalculo.CalculaDigitoModulo11(semDigitoCodigoDeBarra);
            var codigoDeBarra = semDigitoCodigoDeBarra.Substring(0, 4) + digitoCodigoBarras.ToString() + semDigitoCodigoDeBarra.Substring(4, 39);

            return codigoDeBarra;
        }

        string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var layout = LayoutBancario.PropriedadeDaLicenca;

            // Pads or cuts the agency part before '-' to the width of the mask's first part, 4
            // digits for "0000-0", so "12" becomes "0012" and "123456" becomes "1234".
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-').First().PadLeft(layout.AgenciaMascara.Split('-').First().Length, zeroChar).Substring(0, layout.AgenciaMascara.Split('-').First().Length);
            var carteira = documento.Carteira != carteira6 ? documento.Carteira.PadLeft(3, zeroChar) : carteira121;
            // A null OutrasInformacoes1 counts as empty, so the operation is all zeros and the free
            // field keeps its 25 characters.
            var codigoPlano = (ContaCorrenteCobranca.OutrasInformacoes1 ?? string.Empty).RemovaSimbolos().PadLeft(layout.OutrasInformacao1Mascara.RemovaSimbolos().Length, zeroChar).Substring(0, layout.OutrasInformacao1Mascara.RemovaSimbolos().Length);
            // A nosso número such as "0000000123-4" leaves 11 digits here, which with 4 agency, 3
            // carteira and 7 operation digits gives the 25 characters that the digitable line
            // splits into 5, 10 and 10.
            var nossoNumero = documento.NossoNumero?.RemovaSimbolos();
            var campoLivre = agencia + carteira + codigoPlano + nossoNumero;

            return campoLivre;
        }

        string CalcularLinhaDigitavel(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var bancoSemDigito = documento.NumeroBanco.Split('-').First();
            var moeda = 9;

            var primeiroCampo = bancoSemDigito + moeda.ToString() + campoLivre.Substring(0, 5);
            var digitoPrimeiroCampo = _moduloDeCalculo.CalculaDigitoModulo10(primeiroCampo, true);

            var segundoCampo = campoLivre.Substring(5, 10);
            var digitoSegundoCampo = _moduloDeCalculo.CalculaDigitoModulo10(segundoCampo, true);

            var terceiroCampo = campoLivre.Substring(15, 10); 
            var digitoTerceiroCampo = _moduloDeCalculo.CalculaDigitoModulo10(terceiroCampo, true);

            // These are read from the stored barcode, so CodigoDeBarras must be set first: index 4
            // is its general check digit, and the 14 characters after it hold the due factor and
            // amount.
            var digitoCampoGeral = documento.CodigoDeBarras.Substring(4, 1);
            var fatorVencimento = documento.CodigoDeBarras.Substring(5, 14);

            var linhaDigitavel = primeiroCampo.Substring(0, 5) + "." + primeiroCampo.Substring(5, 4) + digitoPrimeiroCampo.ToString();
            linhaDigitavel += " " + segundoCampo.Substring(0, 5) + "." + segundoCampo.Substring(5, 5) + digitoSegundoCampo.ToString();
            linhaDigitavel += " " + terceiroCampo.Substring(0, 5) + "." + terceiroCampo.Substring(5, 5) + digitoTerceiroCampo.ToString();
            linhaDigitavel += " " + digitoCampoGeral;
            linhaDigitavel += " " + fatorVencimento;

            return linhaDigitavel;
        }

        string CalcularNossoNumero(DocumentoCobranca documento)
        {
            // The check digit is modulo 10 over agency, carteira and the new number together, but
            // only "number-digit" is returned.
            var nossoNumero = ObterProximoNossoNumero(0);

            var layout = LayoutBancario.PropriedadeDaLicenca;

            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-').First();
            agencia = agencia.PadLeft(layout.AgenciaMascara.Split('-').First().Length, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo != carteira6 ? ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0') : carteira121;

            var nossoNumeroComDigito = agencia + carteira + nossoNumero;

            var digitoVerificadorNossoNumero = _moduloDeCalculo.CalculaDigitoModulo10(nossoNumeroComDigito, true);

            return nossoNumero + "-" + digitoVerificadorNossoNumero.ToString();
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            using (var impressaoBoleto = new ImpressaoBoleto())
            {
                // Runs before the adjustments below, so those only change what is printed; the
                // free field already maps "6" to "121".
                CalcularBoleto(documentosCobranca);

                Dictionary<string, string> siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(d => {
                    if (d.DescontoFinanceiro > 0)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }

                    if (d.Carteira == carteira6) d.Carteira = carteira121;

                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                });

                return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
