/*
 * Computes Vortx boleto data for each charge document: the bank number with its check digit, the
 * nosso número with its digit, the barcode and the formatted linha digitável. It can then pass the
 * calculated documents to ImpressaoBoleto for rendering. CalcularBoleto drives the work per
 * document. The barcode and the linha digitável are both built from the same 25-character campo
 * livre, made of agency, account and nosso número. The linha digitável reads the general check
 * digit and the factor-plus-value block straight out of CodigoDeBarras, so the barcode must be set
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    /// <summary>
    /// Classe responsável por realizar e processar os boletos na instituição financeira Vortx. 
    /// </summary>
    public class BancoVortxCobProcessarBoleto : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// The campo livre widths are 4 for the agency, 10 for the account and 11 for the nosso
        /// número, giving the 25 characters that CalcularLinhaDigitavel slices at 0, 5 and 15.
        /// </summary>
        private const int TamanhoDaAgenciaNoCampoLivre = 4;
        private const int TamanhoDaContaNoCampoLivre = 10;
        private const int TamanhoDoValorNoCodigoDeBarras = 10;
        private const int TamanhoDoNossoNumero = 11;
        /// <summary>
        /// Remainders of 0 and 1 yield the digit "0". The same value is also used as the
        /// one-character length when ObterDigitoDoNossoNumero reads a stored digit.
        /// </summary>
        private const int RestoSemDigitoVerificador = 1;
        private const int DivisorDoModuloOnze = 11;
        private const string DigitoZero = "0";
        private readonly ModuloCalculo _moduloDeCalculo;

        public BancoVortxCobProcessarBoleto()
        {
            LayoutsBancario = new List<ILayoutDeCobranca>()
            {
                new BancoVortxCob400Layout()
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number is taken from the first document only and applied to all of them; an
            // empty list gives null and the loop does nothing.
            var numeroBanco = CalcularDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);
            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
                BloquearConvonioVazioSeNecessario();

                // Documents that already carry a nosso número keep it. Only blank ones get the
                // account's next number, and its 11-character form without the digit is written
                // back to UltimoNossoNumero.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(ObterProximoNossoNumero());
                    ContaCorrenteCobranca.UltimoNossoNumero = ObterNossoNumeroSemDigito(documento.NossoNumero);
                }

                // The barcode must be assigned before the linha digitável, which reads characters
                // 4 to 18 of CodigoDeBarras.
                documento.CodigoDeBarras = CalcularCodigoDeBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitavel(documento);
            }
        }

        private static string CalcularNossoNumero(string numeroSemDigito)
        {
            return numeroSemDigito + "-" + CalcularDigitoDoNossoNumero(numeroSemDigito);
        }

        /// <summary>
        /// Prefixes "21" to the number, takes the mod-11 base-7 remainder and maps it: a remainder
        /// of 5 gives 11 - 5 = "6", while 0 or 1 gives "0".
        /// </summary>
        private static string CalcularDigitoDoNossoNumero(string numeroSemDigito)
        {
            var numeroCalculo = "21" + numeroSemDigito;
            var restoDaDivisao = new ModuloCalculo().ObterRestoDoCalculoModulo11Base7(numeroCalculo, RestoSemDigitoVerificador);
            if (restoDaDivisao > RestoSemDigitoVerificador)
                return (DivisorDoModuloOnze - restoDaDivisao).To<string>();

            return DigitoZero;
        }

        /// <summary>
        /// Keeps the part before the first hyphen, strips symbols, then cuts to 11 characters or
        /// zero-pads on the left; for example "123-4" becomes "00000000123" and null becomes eleven
        /// zeros.
        /// </summary>
        public static string ObterNossoNumeroSemDigito(string nossoNumero)
        {
            var numeroComDigito = (nossoNumero??string.Empty).Split('-')[0].RemovaSimbolos();
            if (numeroComDigito.Length > TamanhoDoNossoNumero)
                return numeroComDigito.Substring(0, TamanhoDoNossoNumero);
            return numeroComDigito.PadLeft(TamanhoDoNossoNumero, '0');
        }

        /// <summary>
        /// When the cleaned string is longer than 11 characters, the character right after the
        /// first 11 is taken as the stored digit; shorter values have their digit recomputed from
        /// the padded number.
        /// </summary>
        public static string ObterDigitoDoNossoNumero(string nossoNumero)
        {
            var numeroComDigito = (nossoNumero ?? string.Empty).RemovaSimbolos();
            if (numeroComDigito.Length > TamanhoDoNossoNumero)
                return numeroComDigito.Substring(TamanhoDoNossoNumero, RestoSemDigitoVerificador);
            return CalcularDigitoDoNossoNumero(ObterNossoNumeroSemDigito(nossoNumero));
        }

        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise any digit after a hyphen is
        /// discarded and replaced, so "310" and "310-x" both become "310-" plus the mod-11 digit.
        /// </summary>
        private string CalcularDigitoDoBancoEObterNumero(string numeroBanco)
        {
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]);
        }

        /// <summary>
        /// Missing agency, account or nosso número data turns into zeros, so the result is 25
        /// characters.
        /// </summary>
        private string ObterCampoLivre(DocumentoCobranca documento)
        {
            var agencia = ObterNumeroNoTamanhoDoCampoLivre(ObterNumeroSemDigito(documento.ContaCorrenteCedente?.NumeroDaAgencia), TamanhoDaAgenciaNoCampoLivre);
            var conta = ObterNumeroNoTamanhoDoCampoLivre(ObterNumeroComDigito(documento.ContaCorrenteCedente), TamanhoDaContaNoCampoLivre);
            var nossoNumero = ObterNossoNumeroSemDigito(documento.NossoNumero);
            var campoLivre = agencia + conta + nossoNumero;
            return campoLivre;
        }

        /// <summary>
        /// Leading zeros are dropped before padding so that the final cut keeps the leftmost
        /// significant digits: "01234" with size 4 becomes "1234", and "12345" also becomes "1234".
        /// </summary>
        private static string ObterNumeroNoTamanhoDoCampoLivre(string numero, int tamanhoDoCampo)
        {
            var numeroSemZeroEsquerda = numero.TrimStart('0');
            return numeroSemZeroEsquerda.PadLeft(tamanhoDoCampo, '0').Substring(0, tamanhoDoCampo);
        }

        private static string ObterNumeroSemDigito(string numero)
        {
            return (numero ?? string.Empty).Split('-')[0].RemovaSimbolos();
        }

        /// <summary>
        /// An account number that already contains a hyphen is used as is; otherwise
        /// DigitoVerificadorDaConta is appended, and symbols are then removed.
        /// </summary>
        private static string ObterNumeroComDigito(IIdentificacaoDaContaCorrente contaCorrenteCedente)
        {
            var valor = contaCorrenteCedente?.NumeroDaConta?.Contains("-") == true ? contaCorrenteCedente?.NumeroDaConta : contaCorrenteCedente?.NumeroDaConta + contaCorrenteCedente?.DigitoVerificadorDaConta;
            return (valor ?? string.Empty).RemovaSimbolos();
        }

        private string CalcularCodigoDeBarras(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivre(documento);
            var codigoBanco = documento.NumeroBanco.Split('-')[0];
            var codigoMoeda = 9;
            var fator = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // N2 formatting with both separators removed gives the value in cents: 1234.56 becomes
            // "123456" and then "0000123456".
            var valor = documento.ValorDocumento.ToString("N2").RemoveCharacter(",.").PadLeft(TamanhoDoValorNoCodigoDeBarras, '0');
            // With a three-digit bank code and a four-digit factor this is 43 characters; the
            // mod-11 digit is then inserted at index 4 to form the final barcode.
            var barCode = $"{codigoBanco}{codigoMoeda}{fator}{valor}{campoLivre}";
            var digitoVerificador = _moduloDeCalculo.CalculaDigitoModulo11(barCode);
            return $"{barCode.Substring(0, 4)}{digitoVerificador}{barCode.Substring(4, barCode.Length - 4)}";
        }

        private string CalcularLinhaDigitavel(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivre(documento);
            var codigoBanco = documento.NumeroBanco.Split('-')[0];
            var codigoMoeda = 9;
            // Field 1 is the bank code, currency 9 and the first five campo livre characters,
            // written as 5 + "." + 4 plus its mod-10 digit. This split assumes a three-digit bank
            // code.
            var campo1 = $"{codigoBanco}{codigoMoeda}{campoLivre.Substring(0, 5)}";
            var dv1 = _moduloDeCalculo.CalculaDigitoModulo10(campo1);
            var campo2 = campoLivre.Substring(5, 10);
            var dv2 = _moduloDeCalculo.CalculaDigitoModulo10(campo2);
            var campo3 = campoLivre.Substring(15, 10);
            var dv3 = _moduloDeCalculo.CalculaDigitoModulo10(campo3);
            // Field 4 is the barcode's general check digit, and field 5 is the 14 barcode
            // characters after it: the factor followed by the value.
            var dv4 = documento.CodigoDeBarras.Substring(4, 1);
            var campo5 = documento.CodigoDeBarras.Substring(5, 14);
            var linha = $"{campo1.Substring(0, 5)}.{campo1.Substring(5, 4)}{dv1}";
            linha += $" {campo2.Substring(0, 5)}.{campo2.Substring(5, 5)}{dv2}";
            linha += $" {campo3.Substring(0, 5)}.{campo3.Substring(5, 5)}{dv3}";
            linha += $" {dv4}";
            linha += $" {campo5}";
            return linha;
        }

        /// <summary>
        /// Gera os streams dos boletos para serem utilizados em, por exemplo, download de arquivo.
        /// </summary>
        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            // CalcularBoleto runs first, so each document has its number, barcode and line before
            // rendering with the account's boleto layout.
            using (var impressaoBoleto = new ImpressaoBoleto())
            {
                CalcularBoleto(documentosCobranca);
                return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
