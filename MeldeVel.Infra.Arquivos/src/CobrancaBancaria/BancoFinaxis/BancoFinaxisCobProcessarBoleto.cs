/*
 * Builds Finaxis boleto data for a batch of billing documents. For each document it sets the bank
 * number with its check digit and the account's carteira, and generates a nosso número with a
 * check digit when none is given. It then derives the bar code and, from it, the formatted linha
 * digitável. A single campo livre, built from the convênio, nosso número, carteira and layout
 * identifier, feeds both results. The bar code must be computed first, because fields 4 and 5 of
 * the linha digitável are copied out of it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis
{
    public class BancoFinaxisCobProcessarBoleto : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Last character of the campo livre: "3" when the bank issues the boleto, "4" when the
        /// cedente does.
        /// </summary>
        private const string LayoutRegistradoComEmissaoPeloBanco = "3";
        private const string LayoutDiretoComEmissaoPeloCedente = "4";
        private const int TamanhoDaCarteira = 2;
        private readonly ModuloCalculo _moduloDeCalculo;

        /// <summary>
        /// Nosso número width is the digit count of the license mask; the Finaxis mask "0000000000"
        /// gives 10.
        /// </summary>
        private int TamanhoDoNossoNumero => LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length;

        public BancoFinaxisCobProcessarBoleto()
        {
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new BancoFinaxisCob400Layout()
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number from the first document is applied to every document; an empty list
            // yields null and the loop does nothing.
            var numeroBancoComDigito = ObterNumeroDoBancoComDigito(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBancoComDigito;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // Documents that already have a nosso número keep it; only blank or whitespace
                // ones get a new number.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    // The account's last nosso número is stored without the "-digit" suffix.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.Split('-')[0];
                }

                documento.CodigoDeBarras = CalcularCodigoDeBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitavel(documento);
            }
        }

        /// <summary>
        /// Without an explicit number, the next one comes from the base processor; it is stripped
        /// of symbols and zero-padded, e.g. 123 becomes 0000000123.
        /// </summary>
        private string CalcularNossoNumero(DocumentoCobranca documento, string proximoNossoNumeroInformado = null)
        {
            var proximoNossoNumero = (proximoNossoNumeroInformado ?? ObterProximoNossoNumero()).RemovaSimbolos().PadLeft(TamanhoDoNossoNumero, '0');

            var carteira = documento.Carteira.PadLeft(2, '0');

            var restoModulo11 = _moduloDeCalculo.ObterRestoDoCalculoModulo11Base7(carteira + proximoNossoNumero);

            return proximoNossoNumero + "-" + ObterDigitoDoNossoNumero(restoModulo11);
        }

        /// <summary>
        /// Maps the modulo 11 remainder to a digit: 0 gives "0", 1 gives "P", and any other r gives
        /// 11 - r, so remainder 3 yields "8".
        /// </summary>
        private static string ObterDigitoDoNossoNumero(int restoModulo11)
        {
            switch (restoModulo11)
            {
                case 0: return 0.ToString();
                case 1: return "P";
                default: return (11 - restoModulo11).ToString();
            }
        }

        /// <summary>
        /// Drops any digit after '-' and appends a freshly computed modulo 11 digit, so "094" and
        /// "094-x" give the same result.
        /// </summary>
        private string ObterNumeroDoBancoComDigito(string numeroBanco)
        {
            if (string.IsNullOrEmpty(numeroBanco))
                return numeroBanco;

            var numeroBancoSemDigito = numeroBanco.Split('-')[0];
            var digito = _moduloDeCalculo.CalculaDigitoModulo11(numeroBancoSemDigito);
            return numeroBancoSemDigito + "-" + digito.To<string>();
        }

        private string CalcularCodigoDeBarras(DocumentoCobranca documento)
        {
            var numeroBanco = documento.NumeroBanco.Split('-')[0];
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Value in cents, ten digits: 1234.5 formats as "1,234.50" or "1.234,50", both
            // separators are removed to give "123450", and padding gives "0000123450".
            var valorDocumento = documento.ValorDocumento.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
            var campoLivre = ObterCampoLivre(documento);
            var bancoMoedaFatorVencimentoEValorDocumento = $"{numeroBanco}{9}{fatorVencimento}{valorDocumento}{campoLivre}";

            var digitoModulo11 = _moduloDeCalculo.CalculaDigitoModulo11(bancoMoedaFatorVencimentoEValorDocumento);
            // The general check digit is inserted after bank and currency; with a 3-digit bank and
            // 4-digit factor the source is 3+1+4+10+25 = 43 characters, giving 44.
            return $"{bancoMoedaFatorVencimentoEValorDocumento.Substring(0, 4)}{digitoModulo11}{bancoMoedaFatorVencimentoEValorDocumento.Substring(4, 39)}";
        }

        private string ObterCampoLivre(DocumentoCobranca documento)
        {
            var convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos().PadLeft(12, '0');
            var nossoNumero = ObterNossoNumeroNoTamanhoDaMascara(documento);
            var carteira = documento.Carteira.PadLeft(2, '0');
            var layout = ObterIdentificadorDeLayout(documento);

            // 12-digit convênio + 10-digit nosso número + 2-digit carteira + 1-character layout =
            // 25, so the padding only fills shorter results.
            return (convenio + nossoNumero + carteira + layout).PadLeft(25, '0');
        }

        private string ObterNossoNumeroNoTamanhoDaMascara(DocumentoCobranca documento)
        {
            var nossoNumeroSemDigito = documento.NossoNumero.Split('-')[0].RemovaSimbolos().PadLeft(TamanhoDoNossoNumero, '0');
            // Short numbers get leading zeros; longer ones keep their leftmost mask-width
            // characters.
            return nossoNumeroSemDigito.Length > TamanhoDoNossoNumero ? nossoNumeroSemDigito.Substring(0, TamanhoDoNossoNumero) : nossoNumeroSemDigito;
        }

        private static string ObterIdentificadorDeLayout(DocumentoCobranca documento)
        {
            return documento.BancoEmiteBoleto ? LayoutRegistradoComEmissaoPeloBanco : LayoutDiretoComEmissaoPeloCedente;
        }

        private string CalcularLinhaDigitavel(DocumentoCobranca documento)
        {
            var numeroBancoSemDigito = documento.NumeroBanco.Split('-')[0];
            var campoLivre = ObterCampoLivre(documento);

            // Field 1 is bank, currency and the first five campo livre characters, shown as 5.4
            // plus a modulo 10 digit; fields 2 and 3 are the remaining 20 characters.
            var codigoBancoEMoeda = $"{numeroBancoSemDigito}{9}{campoLivre.Substring(0, 5)}";
            var campo2 = campoLivre.Substring(5, 10);
            var campo3 = campoLivre.Substring(15, 10);

            // CodigoDeBarras must already be set: field 4 is its check digit, and field 5 is its
            // factor and value.
            var campo4 = documento.CodigoDeBarras.Substring(4, 1);
            var campo5 = documento.CodigoDeBarras.Substring(5, 14);

            var digitoCalculado1 = _moduloDeCalculo.CalculaDigitoModulo10(codigoBancoEMoeda);
            var digitoCalculado2 = _moduloDeCalculo.CalculaDigitoModulo10(campo2);
            var digitoCalculado3 = _moduloDeCalculo.CalculaDigitoModulo10(campo3);

            var campoComDigito1 = $"{codigoBancoEMoeda.Substring(0, 5)}.{codigoBancoEMoeda.Substring(5, 4)}{digitoCalculado1}";
            campoComDigito1 += $" {campo2.Substring(0, 5)}.{campo2.Substring(5, 5)}{digitoCalculado2}";
            campoComDigito1 += $" {campo3.Substring(0, 5)}.{campo3.Substring(5, 5)}{digitoCalculado3}";

            campoComDigito1 += $" {campo4}";
            campoComDigito1 += $" {campo5}";

            return campoComDigito1;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            // Every document is recalculated before rendering.
            using (var relatorioBoleto = new ImpressaoBoleto())
            {
                CalcularBoleto(documentosCobranca);
                return relatorioBoleto.ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
