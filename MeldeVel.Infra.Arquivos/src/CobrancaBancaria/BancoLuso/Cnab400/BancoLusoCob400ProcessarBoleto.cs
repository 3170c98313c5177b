/*
 * Fills in the bank number, wallet, our-number, barcode and typeable line of each collection
 * document for this bank's CNAB 400 layout, and prepares the documents for printing.
 * CalcularBoleto drives the work: it derives the bank number once, gives each document a new
 * our-number only when it has none, then builds the barcode and, from it, the typeable line. Both
 * codes embed the same free field, so its width decides how each one is sliced. Printing
 * recalculates everything first and only then rewrites a few fields for display.
 */
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400
{
    internal class BancoLusoCob400ProcessarBoleto : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Shared calculator for the modulo 10 and modulo 11 check digits and the due-date factor
        /// used throughout.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        /// <summary>
        /// Wallet 6 is encoded as 121 in the free field and in the our-number digit, and is printed
        /// as 121.
        /// </summary>
        private const string carteira6 = "6";
        private const string carteira121 = "121";

        public BancoLusoCob400ProcessarBoleto()
        {
            this.LayoutsBancario = new List<ILayoutDeCobranca>() { new BancoLusoCob400Layout() };
            this._moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // Only the first document's bank number is read, and every document gets the result:
            // "600" or "600-X" both become "600-" plus the modulo 11 digit of "600". A null or
            // empty first value is passed through unchanged.
            var numeroBanco = CalcularDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    // Keeps the first NossoNumeroMascara-length characters (10 for the mask in
                    // BancoLusoCob400PropriedadeDaLicenca), which drops the "-digit" suffix added
                    // by CalcularNossoNumero.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length);
                }
                // The barcode must exist before the typeable line is built, because the line
                // copies its check digit and positions 6 to 19.
                documento.CodigoDeBarras = CalcularCodigoDeBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitavel(documento);
            }
        }

        private string CalcularDigitoDoBancoEObterNumero(string numeroBanco)
        {
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + this._moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularCodigoDeBarras(DocumentoCobranca documento)
        {
            var bancoNumero = documento.NumeroBanco.Split('-')[0];
            var bancoMoeda = 9;

            var valorDocumento = documento.ValorDocumento;
            var vencimentoEmFatorDataBase = this._moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // The value is written in cents without separators and left-padded to 10 digits, e.g.
            // 1234.56 shown as "1,234.56" becomes "0000123456".
            var valorDocumentoComMascara = valorDocumento.ToString("N2").RemoveCharacter($",.", "").PadLeft(10, '0');

            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);

            // Bank, currency 9, due-date factor, 10-digit value and free field; Substring(4, 39)
            // below needs at least 43 characters here.
            var codigoSemDv = $"{bancoNumero}{bancoMoeda}{vencimentoEmFatorDataBase}{valorDocumentoComMascara}{campoLivre}";
            var dv = this._moduloDeCalculo.CalculaDigitoModulo11(codigoSemDv);

            // The modulo 11 digit goes in at position 5, after bank and currency, giving 44
            // characters when the unchecked code has 43.
            var codigo = $"{codigoSemDv.Substring(0, 4)}{dv}{codigoSemDv.Substring(4, 39)}";

            return codigo;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var propiedadesDaLicenca = LayoutBancario.PropriedadeDaLicenca;

            // Agency digits before the hyphen are padded and cut to the mask's width, 4 for
            // "0000-0", so "12-3" gives "0012".
            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(propiedadesDaLicenca.AgenciaMascara.Split('-')[0].Length, '0').Substring(0, propiedadesDaLicenca.AgenciaMascara.Split('-')[0].Length);
            // Wallet 6 becomes 121; any other code is left-padded to 3 but never truncated.
            var carteira = documento.Carteira != carteira6 ? documento.Carteira.PadLeft(3, '0') : carteira121;
            // A null OutrasInformacoes1 counts as empty, so the operation is all zeros and the free
            // field keeps its length.
            var operacao = (ContaCorrenteCobranca.OutrasInformacoes1 ?? string.Empty).RemovaSimbolos().PadLeft(propiedadesDaLicenca.OutrasInformacao1Mascara.RemovaSimbolos().Length, '0').Substring(0, propiedadesDaLicenca.OutrasInformacao1Mascara.RemovaSimbolos().Length);
            // The our-number goes in last with symbols removed, so the check digit from
            // CalcularNossoNumero stays inside the free field.
            var nossoNumero = documento.NossoNumero?.RemovaSimbolos();

            return $"{agencia}{carteira}{operacao}{nossoNumero}";
        }

        private string CalcularLinhaDigitavel(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var numeroBanco = documento.NumeroBanco.Split('-')[0];
            var moeda = 9;

            // Block 1 is bank, currency and free-field characters 1 to 5; blocks 2 and 3 take
            // characters 6 to 15 and 16 to 25, so the free field must hold at least 25.
            var documentoPrimeiroBloco = numeroBanco + moeda + campoLivre.Substring(0, 5);
            var documentoPrimeiroBlocoComVerificador = this._moduloDeCalculo.CalculaDigitoModulo10(documentoPrimeiroBloco, true);

            var documentoSegundoBloco = campoLivre.Substring(5, 10);
            var documentoSegundoBlocoComVerificador = this._moduloDeCalculo.CalculaDigitoModulo10(documentoSegundoBloco, true);

            var documentoTerceiroBloco = campoLivre.Substring(15, 10);
            var documentoTerceiroBlocoComVerificador = this._moduloDeCalculo.CalculaDigitoModulo10(documentoTerceiroBloco, true);

            var posicao5CodigoBarras = documento.CodigoDeBarras.Substring(4, 1);
            var posicao6aPosicao19CodigoBarras = documento.CodigoDeBarras.Substring(5, 14);

            // Each block is written as 5 characters, a dot, the rest and its modulo 10 result;
            // then come the barcode check digit and barcode positions 6 to 19, each group
            // separated by a space.
            var linhaDigitavel = documentoPrimeiroBloco.Substring(0, 5) + "." + documentoPrimeiroBloco.Substring(5, 4) + documentoPrimeiroBlocoComVerificador;
            linhaDigitavel += " " + documentoSegundoBloco.Substring(0, 5) + "." + documentoSegundoBloco.Substring(5, 5) + documentoSegundoBlocoComVerificador;
            linhaDigitavel += " " + documentoTerceiroBloco.Substring(0, 5) + "." + documentoTerceiroBloco.Substring(5, 5) + documentoTerceiroBlocoComVerificador;
            linhaDigitavel += " " + posicao5CodigoBarras;
            linhaDigitavel += " " + posicao6aPosicao19CodigoBarras;

            return linhaDigitavel;
        }

        private string CalcularNossoNumero(DocumentoCobranca documento)
        {
            // The next sequence number comes from the base class; the modulo 10 digit covers
            // agency, wallet and this number, but only the number and digit are returned, as
            // "number-digit".
            var nossoNumero = ObterProximoNossoNumero(0);
            var propiedadesDaLicenca = LayoutBancario.PropriedadeDaLicenca;

            var agencia = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0];
            // Here the agency is padded but not cut to 4, unlike in the free field.
            agencia = agencia.PadLeft(propiedadesDaLicenca.AgenciaMascara.Split('-')[0].Length, '0');

            var carteira = ContaCorrenteCobranca.Carteira.Codigo != carteira6 ? ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0') : carteira121;
            var codigo = agencia + carteira + nossoNumero;
            var digitoVerificador = this._moduloDeCalculo.CalculaDigitoModulo10(codigo, true);

            return nossoNumero + "-" + digitoVerificador;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            using (var impressao = new ImpressaoBoleto())
            {
                // Every field is recomputed first, so the wallet rewrite below changes only what
                // is printed, not the barcode or typeable line.
                CalcularBoleto(documentosCobranca);
                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(d =>
                {
                    if (d.DescontoFinanceiro > 0)
                    {
                        // A positive financial discount is shown as the discount value; otherwise
                        // ValorDesconto is left as it was.
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }
                    if (d.Carteira == carteira6) 
                        d.Carteira = carteira121;

                    // The type is replaced by its abbreviation when a key matches; with no match
                    // the default pair has a null value, so the original type is kept.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;

                });

                // The ImpressaoBoleto instance is disposed once the streams have been returned.
                return impressao
                    .ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
