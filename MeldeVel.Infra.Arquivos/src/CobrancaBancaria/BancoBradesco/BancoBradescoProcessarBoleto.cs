/*
 * Turns billing documents into payable slips for the bank and for the partner layouts listed in
 * the constructor. CalcularBoleto gives each document a bank number with its check digit, the
 * wallet, an own number when it is blank, the barcode and the typeable line.
 * ObterBoletoParaImpressao runs that first, then adjusts discount, species and agency and passes
 * the documents to ImpressaoBoleto. Both depend on base-class state: the charging account (wallet,
 * last own number, slip layout) and the active layout, whose own-number mask sets the own-number
 * width. The barcode must be built before the typeable line, which copies part of it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Layout;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ALNOVO;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATH;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ATL;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BMA;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BPA;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400BSF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400C6;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CAN;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400CRE;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DAY;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DebitoCC;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400FDC;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400HSBC;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400IDV;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400KSF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400LSI;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400M7;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400NFO;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400ONIX;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PAU;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PIN;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400PLU;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400QUA;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400REDF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RNX;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400RUBI;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SARF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SIF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SOF;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400SYVEREL;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400TKM;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400UNI;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco
{
    /// <summary>
    /// Slip processor of the bank's CNAB 400 layouts, its own and those of the partners that
    /// issue through it: own number with its modulo 11 base 7 digit over wallet and number, the
    /// barcode with the free field agency, wallet, own number, account and 0, and the typeable
    /// line.
    /// </summary>
    public class BancoBradescoProcessarBoleto : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Supplies the modulo 10 and modulo 11 digits, the base-7 modulo 11 remainder and the
        /// due-date factor. One instance serves every document.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        public BancoBradescoProcessarBoleto()
        {
            // All these layouts share the same own-number, barcode and typeable-line rules below.
            // Only the active layout's own-number mask changes the result.
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new BancoBradescoCob400Layout(), new BancoBradescoCob400LayoutApoio(), new BancoBradescoCob400LayoutNT(),
                new BancoBradescoCob400LayoutAlnovo(), new BancoBradescoCob400LayoutAthena(), new BancoBradescoCob400LayoutAtlanta(),
                new BancoBradescoCob400LayoutBma(), new BancoBradescoCob400LayoutPara(), new BancoBradescoCob400LayoutBsFedic(),
                new BancoBradescoCob400LayoutC6(), new BancoBradescoCob400LayoutPriveVik(), new BancoBradescoCob400LayoutCresol(),
                new BancoBradescoCob400LayoutDaycoval(), new BancoBradescoCob400DebitoCcLayout(), new BancoBradescoCob400LayoutFdic(),
                new BancoBradescoCob400LayoutGenial(), new BancoBradescoCob400LayoutHsbc(), new BancoBradescoCob400LayoutIndusval(),
                new BancoBradescoCob400LayoutKsf(), new BancoBradescoCob400LayoutLsInt(), new BancoBradescoCob400LayoutM7(),
                new BancoBradescoCob400LayoutNaFom(), new BancoBradescoCob400LayoutOnix(), new BancoBradescoCob400LayoutPau(),
                new BancoBradescoCob400LayoutPine(), new BancoBradescoCob400LayoutPlu(), new BancoBradescoCob400LayoutQuatar(),
                new BancoBradescoCob400RedFactorLayout(), new BancoBradescoCob400LayoutRnx(), new BancoBradescoCob400LayoutRubi(),
                new BancoBradescoCob400LayoutSarf(), new BancoBradescoCob400LayoutSifra(), new BancoBradescoCob400LayoutSofisa(),
                new BancoBradescoCob400LayoutSyverel(), new BancoBradescoCob400LayoutTkm(), new BancoBradescoCob400LayoutUni()
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number is read from the first document only and then written to all of
            // them. With an empty list it is null and the loop does nothing.
            var numeroBanco = documentosCobranca.FirstOrDefault()?.NumeroBanco;
            // Only the part before a hyphen is kept, and a fresh modulo 11 digit is appended. So
            // 237 and 237-2 both become 237 followed by a hyphen and the digit
            // CalculaDigitoModulo11 returns.
            if (!string.IsNullOrEmpty(numeroBanco))
                numeroBanco = $"{numeroBanco.Split('-')[0]}-{_moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0])}";

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                // The wallet comes from the charging account, not the document. It must be set
                // before the own number is computed, because the own-number digit covers the
                // wallet.
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
                // Only a null or blank own number is generated. An existing one is kept as given
                // and goes straight into the barcode.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    // The result has the form number-hyphen-digit, for example 00000000123
                    // followed by a hyphen and its digit.
                    documento.NossoNumero = CalcularNossoNumero(documento);
                    // The last number used is stored without its check digit.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.Split('-')[0];
                }

                // The typeable line copies the barcode's check digit, factor and value.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);
                // This reads CodigoDeBarras from the previous step. Computing it first would read
                // an empty or stale barcode.
                documento.LinhaDigitavel = CalcularLinhaDigitavel(documento);
            }
        }

        /// <summary>
        /// The given number, or the account's next one, with its digit: modulo 11 with weights 2
        /// to 7 over the two-digit wallet and the number; remainder 0 gives 0, remainder 1 gives
        /// P, any other 11 minus the remainder.
        /// </summary>
        public string CalcularNossoNumero(DocumentoCobranca documento, string proximoNossoNumero = null)
        {
            // The number is zero-padded to the mask length without symbols, so with the 11-zero
            // mask 123 becomes 00000000123. PadLeft never shortens, so a longer number stays as it
            // is.
            var nossoNumero = (proximoNossoNumero ?? ObterProximoNossoNumero()).PadLeft(NossoNumeroMascara.Length, '0');
            // The wallet is padded to two digits, so wallet 9 becomes 09. With an 11-digit mask,
            // the remainder is taken over 13 digits: 09 followed by the number.
            var resto = _moduloDeCalculo.ObterRestoDoCalculoModulo11Base7(documento.Carteira.PadLeft(2, '0') + nossoNumero);
            // For example, remainder 4 gives digit 7 and remainder 10 gives digit 1. Only
            // remainder 1 produces the letter P.
            var digito = resto == 0 ? "0" : resto == 1 ? "P" : (11 - resto).ToString();
            return $"{nossoNumero}-{digito}";
        }

        /// <summary>
        /// This is re-read from the active layout's license properties on every use, so switching
        /// LayoutBancario changes the own-number width everywhere in this class.
        /// </summary>
        private string NossoNumeroMascara => LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos();

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            // The value is formatted with two decimals, and RemoveCharacter takes out commas and
            // dots. The result is padded to 10 digits, so 1234.5 gives 0000123450. PadLeft does
            // not cut, so an amount needing more than 10 digits lengthens the barcode.
            var valor = documento.ValorDocumento.ToString("N2").RemoveCharacter(",.").PadLeft(10, '0');
            // This concatenates the bank code without its digit, currency code 9, the due-date
            // factor from ModuloCalculo, the 10-digit value and the 25-character free field.
            var semDigito = $"{documento.NumeroBanco.Split('-')[0]}9{_moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento)}{valor}{ObterCampoLivre(documento)}";
            // The modulo 11 digit over the whole string is inserted after bank and currency, at
            // index 4. The typeable line later reads it back from that position.
            return semDigito.Substring(0, 4) + _moduloDeCalculo.CalculaDigitoModulo11(semDigito) + semDigito.Substring(4);
        }

        /// <summary>
        /// Agency (4), wallet (2), own number without digit (11), account without digit (7) and 0.
        /// The own number comes with its digit, after a hyphen or, as generation stores it, without.
        /// </summary>
        private string ObterCampoLivre(DocumentoCobranca documento)
        {
            var conta = documento.ContaCorrenteCedente;
            // The part before a hyphen, without symbols, is padded to 4. The Substring keeps the
            // last four characters, so a longer agency is cut from the left: 12345 gives 2345.
            var agencia = conta.NumeroDaAgencia.Split('-')[0].RemovaSimbolos().PadLeft(4, '0');
            // Same rule with 7 digits: account 12345-6 gives 0012345, and a longer account loses
            // its leading characters.
            var numeroDaConta = conta.NumeroDaConta.Split('-')[0].RemovaSimbolos().PadLeft(7, '0');
            // The value is padded to mask length plus one, and the first mask-length characters
            // are kept, which drops the trailing digit. With an 11-digit mask, 1234-P becomes
            // 00000001234P once RemovaSimbolos drops the hyphen, and the free field gets
            // 00000001234.
            var nossoNumero = documento.NossoNumero.RemovaSimbolos().PadLeft(NossoNumeroMascara.Length + 1, '0').Substring(0, NossoNumeroMascara.Length);
            // With the 11-digit mask the parts give 4+2+11+7+1 = 25 characters. The wallet is
            // padded but never cut, so a wallet longer than two characters lengthens the field and
            // shifts the typeable-line fields.
            return agencia.Substring(agencia.Length - 4) + documento.Carteira.PadLeft(2, '0') + nossoNumero +
                   numeroDaConta.Substring(numeroDaConta.Length - 7) + "0";
        }

        private string CalcularLinhaDigitavel(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivre(documento);
            // Field one is the bank code, currency 9 and the first five free-field characters (the
            // four agency digits and the first wallet digit). That makes nine digits with a
            // three-digit bank code.
            var campoUm = $"{documento.NumeroBanco.Split('-')[0]}9{campoLivre.Substring(0, 5)}";
            // Field two takes free-field characters 5 to 14 and field three takes 15 to 24, so the
            // trailing 0 of the free field ends field three.
            var campoDois = campoLivre.Substring(5, 10);
            var campoTres = campoLivre.Substring(15, 10);
            // Each field is split after its fifth character with a dot and gets its own modulo 10
            // digit. Then come the barcode check digit at index 4 and the 14 barcode characters
            // after it, the factor followed by the value.
            return $"{campoUm.Substring(0, 5)}.{campoUm.Substring(5, 4)}{_moduloDeCalculo.CalculaDigitoModulo10(campoUm)} " +
                   $"{campoDois.Substring(0, 5)}.{campoDois.Substring(5, 5)}{_moduloDeCalculo.CalculaDigitoModulo10(campoDois)} " +
                   $"{campoTres.Substring(0, 5)}.{campoTres.Substring(5, 5)}{_moduloDeCalculo.CalculaDigitoModulo10(campoTres)} " +
                   $"{documento.CodigoDeBarras.Substring(4, 1)} {documento.CodigoDeBarras.Substring(5, 14)}";
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            // Disposed as the using block ends, after the returned dictionary has been built.
            using (var impressao = new ImpressaoBoleto())
            {
                // Calculation runs before the adjustments below. So the barcode and typeable line
                // use the agency as it was, and ObterCampoLivre pads or cuts it to four digits on
                // its own.
                CalcularBoleto(documentosCobranca);
                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();
                documentosCobranca.ForEach(d =>
                {
                    // A positive financial discount replaces the printed discount value. Zero or a
                    // negative value leaves ValorDesconto unchanged.
                    if (d.DescontoFinanceiro > decimal.Zero)
                        d.ValorDesconto = d.DescontoFinanceiro;
                    // A missing key yields a default pair whose Value is null, so the original
                    // species code is kept. A dictionary cannot hold the key twice, so any match
                    // is the only one.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // This changes the caller's documents. Leading zeros are dropped and the
                    // agency is padded back to four, so 00123 becomes 0123, while 12345 stays
                    // whole.
                    d.ContaCorrenteCedente.NumeroDaAgencia = d.ContaCorrenteCedente.NumeroDaAgencia.TrimStart('0').PadLeft(4, '0');
                });

                // The slip layout and its stream both come from the charging account, not from the
                // active layout.
                return impressao.ObterBoletoParaImpressao(documentosCobranca,
                    ContaCorrenteCobranca.LayoutDeBoleto,
                    ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
