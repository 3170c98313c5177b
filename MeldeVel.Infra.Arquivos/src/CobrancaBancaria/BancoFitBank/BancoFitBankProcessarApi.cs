/*
 * Builds the collection data for bank 450. For each document it fills, in order, the bank number
 * with its check digit, a sequence number when none is set, the barcode and the typeable line. The
 * order matters because each step reads fields set by the steps before it. The barcode and the
 * line share one free field, built from the wallet, the sequence number, the slip's API key and
 * the agreement code. ObterBoletoParaImpressao runs the same calculation before handing the
 * documents to the printing component.
 */
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFitBank.ApiV10;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFitBank.ApiV14BolePix;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFitBank
{
    public class BancoFitBankProcessarApi : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Supplies the due-date factor and the modulo 10 and modulo 11 check digits used by the
        /// calculations below.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        public BancoFitBankProcessarApi()
        {
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new BancoFitBankCobApiLayout(),
                new BancoFitBankCobApiBolePixLayout()
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // Computed once per call. From "450" it yields "450-" plus its modulo 11 digit, and
            // only the part before the dash enters the barcode and the line.
            var banco = this.CalculaDigitoDoBancoEObterNumero("450");

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = banco;

                // A number that is null, empty or only spaces is replaced with the next one from
                // the sequence; any other number is kept as it is.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                    documento.NossoNumero = this.CalcularNossoNumero(documento);

                // The barcode must be set before the typeable line, because the line copies the
                // barcode's check digit and its due-date and value block.
                documento.CodigoDeBarras = this.CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = this.CalcularLinhaDigitável(documento);
            }
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            string numeroBanco = documento.NumeroBanco.Split('-')[0];
            var numeroMoeda = 9;
            decimal valor = documento.ValorDocumento;
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Two decimals with the separators removed, left-padded to ten digits. For example,
            // 1234.56 formats as "1,234.56" or "1.234,56" depending on culture, and either way
            // becomes "0000123456".
            var valorFormatado = valor.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var codigoDeBarrasSemDigito = numeroBanco + numeroMoeda + fatorVencimento + valorFormatado + campoLivre;
            // The digit is computed over the code without it, then inserted right after the
            // currency digit, at index 4.
            var digitoVerificador = _moduloDeCalculo.CalculaDigitoModulo11(codigoDeBarrasSemDigito);
            var codigoDeBarras = numeroBanco + numeroMoeda + digitoVerificador + fatorVencimento + valorFormatado + campoLivre;

            return codigoDeBarras;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var layoutRemessa = LayoutBancario.PropriedadeDaLicenca;
            var carteira = ObterCarteira(documento);
            var nossoNumero = documento.NossoNumero.Split('-')[0];
            // The agreement code is zero-padded and cut to the length of the license's mask
            // without symbols, so it always fills that width; a null code becomes all zeros.
            var codigoconvenio = (documento.CodigoConvenio ?? string.Empty).PadLeft(layoutRemessa.ConvenioMascara.RemovaSimbolos().Length, '0').MaxLength(layoutRemessa.ConvenioMascara.RemovaSimbolos().Length);
            // A null API key stays null, and string concatenation then adds nothing for it.
            var chaveBoleto = documento.ChaveBoletoApi?.PadLeft(7, '0');
            var campoLivresemDigito = carteira + nossoNumero + chaveBoleto + codigoconvenio;
            int digito = _moduloDeCalculo.CalculaDigitoModulo10(campoLivresemDigito, true);
            // A modulo 10 digit and a fixed zero close the free field.
            var campoLivre = campoLivresemDigito + digito + "0";
            return campoLivre;
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var numeroBanco = documento.NumeroBanco.Split('-')[0];
            // campo1 needs at least nine characters, for example with a three-digit wallet; with
            // fewer, the Substring calls below throw.
            var campo1 = numeroBanco + 9 + ObterCarteira(documento) + campoLivre.Substring(3, 8).MaxLength(2);
            var campo2 = campoLivre.Substring(3, 8).Substring(2) + campoLivre.Substring(11, 7).MaxLength(4);
            var campo3 = campoLivre.Substring(campoLivre.Length - 10);
            var digito1 = _moduloDeCalculo.CalculaDigitoModulo10(campo1, true);
            var digito2 = _moduloDeCalculo.CalculaDigitoModulo10(campo2, true);
            var digito3 = _moduloDeCalculo.CalculaDigitoModulo10(campo3, true);
            // Index 4 of the barcode is its general check digit, and the next 14 characters hold
            // the due-date factor and the value.
            var digito4 = documento.CodigoDeBarras.Substring(4, 1);
            var digito56 = documento.CodigoDeBarras.Substring(5, 14);
            var linhaDigitavel = campo1.Substring(0, 5) + "." + campo1.Substring(5, 4) + digito1;
            linhaDigitavel = linhaDigitavel + " " + campo2.Substring(0, 5) + "." + campo2.Substring(5, 5) + digito2;
            linhaDigitavel = linhaDigitavel + " " + campo3.Substring(0, 5) + "." + campo3.Substring(5, 5) + digito3;
            linhaDigitavel = linhaDigitavel + " " + digito4;
            linhaDigitavel = linhaDigitavel + " " + digito56;
            return linhaDigitavel;
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // A null or empty input is returned unchanged.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        public string CalcularNossoNumero(DocumentoCobranca documento)
        {
            // The document is not read; the number comes from the base sequence called with 0.
            var nossoNumero = ObterProximoNossoNumero(0);
            return nossoNumero;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            using (var impressaoBoleto = new ImpressaoBoleto())
            {
                this.CalcularBoleto(documentosCobranca);

                // Leading zeros are dropped only for printing, after the barcode and line were
                // built from the untrimmed wallet. The documents keep the trimmed value
                // afterwards.
                documentosCobranca.ForEach(documento =>
                {
                    documento.Carteira = ObterCarteira(documento).TrimStart('0');
                });

                return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca, this.ContaCorrenteCobranca.LayoutDeBoleto, this.ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }

        private string ObterCarteira(DocumentoCobranca documento)
        {
            // The account's OutrasInformacoes1, when not empty, overrides the wallet of every
            // document.
            return !string.IsNullOrEmpty(this.ContaCorrenteCobranca.OutrasInformacoes1) ? this.ContaCorrenteCobranca.OutrasInformacoes1 : documento.Carteira;
        }
    }
}
