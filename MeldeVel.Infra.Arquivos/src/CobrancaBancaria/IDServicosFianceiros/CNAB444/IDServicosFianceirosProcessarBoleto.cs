/*
 * Fills in bank-slip data for a list of collection documents and prepares them for printing.
 * CalcularBoleto gives each document the bank number with its modulo-11 digit and the wallet code.
 * It then generates or recalculates the NossoNumero with a modulo-10 digit and builds the barcode
 * and, from it, the typeable line. The free field built from wallet, NossoNumero, agency and
 * account feeds both of them. The printing entry point runs that calculation, reshapes some fields
 * for display and sends the documents either to carnê printing or to the single-slip printer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.IDServicosFianceiros.CNAB444
{
    public class IDServicosFianceirosProcessarBoleto : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Used by every calculation below for modulo-10 and modulo-11 digits and the due-date
        /// factor.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        public IDServicosFianceirosProcessarBoleto()
        {
            LayoutsBancario = new List<ILayoutDeCobranca> { new IDServicosFianceirosCobLayout() };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // Computed once, outside the loop, because it does not depend on the document; with a
            // non-empty code the result has the form code-digit.
            var numeroBanco = CalculaDigitoDoBancoEObterNumero("439");
            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // A blank or whitespace-only NossoNumero gets a fresh number. The last-used number
                // kept on the account is the digits-only value cut to the mask's digit count,
                // which drops the check digit that CalcularNossoNumero appends after the dash.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    this.ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.RemovaSimbolos().Substring(0, this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }
                else if (documento.RecalcularNossoNumero)
                {
                    // An existing number is kept unless the document asks for recalculation, and
                    // then its current value is the base instead of the next sequence number.
                    documento.NossoNumero = CalcularNossoNumero(documento, documento.NossoNumero);
                }

                // Order matters: CalcularLinhaDigitavel reads the general check digit and the
                // factor-plus-value block from CodigoDeBarras.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitavel(documento);
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Only the part before the first dash goes into the modulo-11 calculation; null or
            // empty input comes back unchanged, without a digit.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var codigoBanco = documento.NumeroBanco.Split('-')[0];
            var moeda = 9;
            var valor = documento.ValorDocumento;
            var fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // The value is formatted with two decimals, its separators are removed and it is
            // zero-padded to ten digits: 1234.56 gives 1,234.56 or 1.234,56 depending on culture,
            // then 123456, then 0000123456. Longer values are not cut.
            var valorTratado = valor.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
            var campoLivre = this.ObterCampoLivreDoParaCodigoDeBarras(documento);
            var codigoDeBarras = codigoBanco + moeda.ToString() + fatorVencimento.ToString() + valorTratado + campoLivre;
            // The modulo-11 digit is computed over the string without it and inserted at index 4,
            // after bank code and currency. Substring(4, 39) needs at least 43 assembled
            // characters, and anything beyond that is dropped.
            var dv = _moduloDeCalculo.CalculaDigitoModulo11(codigoDeBarras);
            var codigoDeBarrasRetorno = codigoDeBarras.Substring(0, 4) + dv.ToString() + codigoDeBarras.Substring(4, 39);
            return codigoDeBarrasRetorno;
        }

        /// <summary>
        /// Joins wallet, the NossoNumero digits including its check digit, the agency part before a
        /// dash and account plus account digit, then 000. Agency and account are zero-padded and
        /// then cut to the digit count of their masks. The length is not checked here, but both the
        /// barcode and the typeable line slice the result at fixed positions.
        /// </summary>
        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            var mascaraDoLayout = LayoutBancario.PropriedadeDaLicenca;
            var agenciaCedente = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0].PadLeft(mascaraDoLayout.AgenciaMascara.RemovaSimbolos().Length, '0').Substring(0, mascaraDoLayout.AgenciaMascara.RemovaSimbolos().Length);
            var carteira = documento.Carteira;
            var contaCorrente = (documento.ContaCorrenteCedente.NumeroDaConta + documento.ContaCorrenteCedente.DigitoVerificadorDaConta).PadLeft(mascaraDoLayout.ContaMascara.RemovaSimbolos().Length, '0').Substring(0, mascaraDoLayout.ContaMascara.RemovaSimbolos().Length);
            var nossoNumero = documento.NossoNumero?.RemovaSimbolos();
            var campoLivre = carteira + nossoNumero + agenciaCedente + contaCorrente + "000";
            return campoLivre;
        }
        private string CalcularLinhaDigitavel(DocumentoCobranca documento)
        {
            var campoLivre = this.ObterCampoLivreDoParaCodigoDeBarras(documento);
            var codigoBanco = documento.NumeroBanco.Split('-')[0];
            // Field 1 is bank code, currency 9 and the first five free-field characters. Fields 2
            // and 3 take free-field positions 5–14 and 15–24, so the free field must have at least
            // 25 characters. Each of the three fields gets its own modulo-10 digit.
            var campo1 = codigoBanco + (9).ToString() + campoLivre.Substring(0, 5);
            var dv1 = _moduloDeCalculo.CalculaDigitoModulo10(campo1, true);
            var campo2 = campoLivre.Substring(5, 10);
            var dv2 = _moduloDeCalculo.CalculaDigitoModulo10(campo2, true);
            var campo3 = campoLivre.Substring(15, 10);
            var dv3 = _moduloDeCalculo.CalculaDigitoModulo10(campo3, true);
            // Group four is the barcode's general check digit at index 4, and group five is
            // barcode positions 5–18, the due-date factor followed by the value.
            var dv4 = documento.CodigoDeBarras.Substring(4, 1);
            var campo5 = documento.CodigoDeBarras.Substring(5, 14);
            // Groups are separated by spaces; each of the first three has a dot after five
            // characters and its digit appended at the end.
            var linhaDigitavel = campo1.Substring(0, 5) + "." + campo1.Substring(5, 4) + dv1;
            linhaDigitavel += " " + campo2.Substring(0, 5) + "." + campo2.Substring(5, 5) + dv2;
            linhaDigitavel += " " + campo3.Substring(0, 5) + "." + campo3.Substring(5, 5) + dv3;
            linhaDigitavel += " " + dv4;
            linhaDigitavel += " " + campo5;
            return linhaDigitavel;
        }

        /// <summary>
        /// Returns the number, a dash and a modulo-10 digit computed over agency, account, the
        /// three-digit wallet and the number, joined in that order. Agency and account lose any
        /// suffix after a dash and are zero-padded to the length of their mask's part before the
        /// dash; unlike in the free field, they are not cut when longer. Without an explicit base,
        /// the number comes from ObterProximoNossoNumero(0).
        /// </summary>
        private string CalcularNossoNumero(DocumentoCobranca documento, string nossoNumeroParaCalcular = null)
        {
            var mascaraDoLayout = LayoutBancario.PropriedadeDaLicenca;
            var nossoNumero = nossoNumeroParaCalcular ?? this.ObterProximoNossoNumero(0);
            var agenciaCedente = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-')[0];
            var contaCorrente = documento.ContaCorrenteCedente.NumeroDaConta.Split('-')[0];
            agenciaCedente = agenciaCedente.PadLeft(mascaraDoLayout.AgenciaMascara.Split('-')[0].Length, '0');
            contaCorrente = contaCorrente.PadLeft(mascaraDoLayout.ContaMascara.Split('-')[0].Length, '0');
            var carteira = this.ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            var nossoNumeroCompleto = agenciaCedente + contaCorrente + carteira + nossoNumero;
            var digito = _moduloDeCalculo.CalculaDigitoModulo10(nossoNumeroCompleto, true);
            return nossoNumero + "-" + digito;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            Dictionary<DocumentoCobranca, MemoryStream> boletosPreenchidos;

            using (ImpressaoBoleto impressao = new ImpressaoBoleto())
            {
                // Calculation runs first, so every document has its NossoNumero, barcode and
                // typeable line before its display fields are rewritten below.
                CalcularBoleto(documentosCobranca);
                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(d =>
                {
                    if (d.DescontoFinanceiro > 0)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }
                    // Replaces the type code with its acronym from the layout; when no key
                    // matches, the default pair's null Value keeps the original type.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // Shows the NossoNumero as mask-length digits, a dash and the next single
                    // digit, which needs the digits-only value to be longer than the mask's digit
                    // count.
                    d.NossoNumero = $"{d.NossoNumero.RemovaSimbolos().Substring(0, this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length)}-{d.NossoNumero.RemovaSimbolos().Substring(this.LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length, 1)}";
                });

                // Carnê printing is used only when the account asks for it and the collection mode
                // is not Pix; otherwise the account's slip layout is used.
                if (this.ContaCorrenteCobranca.EhImpressaoCarne && this.ContaCorrenteCobranca.ModalidadeDeCobranca != ModalidadeDeBoletoEnum.Pix)
                    boletosPreenchidos = PrepararEImprimirCarnes(documentosCobranca, impressao, null);
                else
                    boletosPreenchidos = impressao.ObterBoletoParaImpressao(documentosCobranca, this.ContaCorrenteCobranca.LayoutDeBoleto, this.ContaCorrenteCobranca.LayoutDeBoletoStream);

            }
            return boletosPreenchidos;
        }
    }
}
