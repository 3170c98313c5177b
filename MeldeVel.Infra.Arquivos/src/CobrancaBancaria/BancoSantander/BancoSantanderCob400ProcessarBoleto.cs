/*
 * Fills each document's bank number with its check digit, our number, 44-digit barcode and typed
 * line for three 400-position layouts, then prepares the documents for printing. CalcularBoleto is
 * the entry point: it computes the bank digit once, generates a mod-11-checked our number only
 * when the field is blank and stores it on the account, then builds the barcode before the typed
 * line, since the typed line reads the barcode's digits. Both rebuild the same 25-character free
 * field from the account. Two layouts, recognised by comparing layout codes with the instances
 * kept from the constructor, change which agreement or our number goes into it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SYVEREL;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab400SOF;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    /// <summary>
    /// Processes slips for the 400-position layouts, with agreement and our number handling that
    /// varies by layout.
    /// </summary>
    public class BancoSantanderCob400ProcessarBoleto : BaseProcessadorDeBoleto
    {
        private readonly ModuloCalculo _moduloDeCalculo;
        /// <summary>
        /// Kept as fields so the active layout can be compared against their layout codes.
        /// </summary>
        private readonly BancoSantanderCob400LayoutSofisa _bancoSantanderCob400LayoutSofisa;
        private readonly BancoSantanderCob400LayoutSyverel _bancoSantanderCob400LayoutBocom;
        private const string Carteira101CobrancaRapidaComRegistro = "101";
        private const int Zero = 0;
        private const int NumeroUm = 1;
        private const int NumeroOnze = 11;
        private const int NumeroDez = 10;

        private readonly Dictionary<string, string> _listaDescricaoCarteira = new Dictionary<string, string>()
        {
            {"1","Simples c/ Registro    "},
            {"3","Caucionada c/ Registro "},
            {"4","Descontada c/ Registro "},
            {"5","Rápida c/ Registro     "},
        };

        public BancoSantanderCob400ProcessarBoleto()
        {
            // The same instances are placed in LayoutsBancario below, so their layout codes can be
            // compared with whichever layout is active.
            _bancoSantanderCob400LayoutSofisa = new BancoSantanderCob400LayoutSofisa();
            _bancoSantanderCob400LayoutBocom = new BancoSantanderCob400LayoutSyverel();
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new BancoSantanderCob400Layout(),
                _bancoSantanderCob400LayoutSofisa,
                _bancoSantanderCob400LayoutBocom
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank digit comes from the first document only and is written to every document,
            // so one call should carry a single bank; an empty list yields null and skips the
            // loop.
            var numeroBancoComDigito = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBancoComDigito;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // Runs before any our number is generated or stored for the document.
                BloquearConvonioVazioSeNecessario();

                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero();
                    // Keeps the first mask-length characters of the generated value, e.g. mask
                    // length 7 and "0000123-5" give "0000123", so the account's last number
                    // continues the sequence; existing numbers never update it.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length);
                }

                // Must run before the typed line, which slices the check digit, due factor and
                // value out of this barcode.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitável(documento);
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Any "-digit" suffix is cut off before computing and appending, so "033-7" and "033"
            // both yield "033-" plus the mod-11 digit of "033"; null or empty is returned
            // unchanged.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var banco = documento.NumeroBanco.Split('-')[0];
            var valor = documento.ValorDocumento;
            var fatorDeVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Value in cents padded to ten digits, e.g. 50.00 gives "5000" and then "0000005000";
            // removing both "," and "." also strips thousands separators.
            var valorDocumento = valor.ToString("N2").RemoveCharacter(",.", "").PadLeft(NumeroDez, '0');
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);

            // Forty-three characters when the bank has three digits and the due factor four: bank,
            // currency "9", factor, ten-digit value and 25-character free field.
            var codigoBarrasParcial = banco + 9.ToString() + fatorDeVencimento.ToString() + valorDocumento + campoLivre;

            var modulo = _moduloDeCalculo.ObterRestoDoCalculoModulo11(codigoBarrasParcial, NumeroDez);
            var digitoVerificador = modulo;

            var letrasProibidasNoDigitoVerificador = new List<int>() { Zero, NumeroUm, NumeroDez };
            // If the remainder is 0, 1 or 10, the check digit becomes 1; any other remainder is
            // used as it stands.
            if (letrasProibidasNoDigitoVerificador.Contains(modulo))
            {
                digitoVerificador = NumeroUm;
            }

            // The check digit goes in at index 4, giving 44 digits; a partial code shorter than 43
            // characters makes Substring throw.
            var codigoBarras = codigoBarrasParcial.Substring(0, 4) + digitoVerificador + codigoBarrasParcial.Substring(4, 39);
            return codigoBarras;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            IPropriedadeDaLicenca propriedadeLicenca = LayoutBancario.PropriedadeDaLicenca;
            var zero = 0.ToString();
            // Agreement width follows the licence mask with symbols removed instead of a fixed
            // seven digits.
            var convenio = ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().PadLeft(propriedadeLicenca.ConvenioMascara.RemovaSimbolos().Length, '0').Substring(0, propriedadeLicenca.ConvenioMascara.RemovaSimbolos().Length);
            // Leading zeros are removed and the number repadded to exactly 13 digits, so the free
            // field always carries 13 characters here.
            var nossoNumero = ObterNossoNumeroParaCodigoDeBarras(documento)?.RemovaSimbolos().TrimStart('0').PadLeft(13, '0').Substring(0, 13);
            // A filled second extra-information field is padded to three digits, e.g. "5" becomes
            // "005", but a longer value is not cut and lengthens the free field; blank falls back
            // to "101".
            var carteira = !string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes2?.Trim()) ? ContaCorrenteCobranca.OutrasInformacoes2?.Trim().PadLeft(3, '0') : Carteira101CobrancaRapidaComRegistro;

            // For this layout the agreement slot is filled from the third extra information field,
            // sized by its own mask.
            if (LayoutBancario.CodigoDoLayout.ToUpper().Equals(_bancoSantanderCob400LayoutBocom.CodigoDoLayout.ToUpper()))
            {
                convenio = ContaCorrenteCobranca.OutrasInformacoes3?.RemovaSimbolos().PadLeft(propriedadeLicenca.OutrasInformacao3Mascara.RemovaSimbolos().Length, '0').Substring(0, propriedadeLicenca.OutrasInformacao3Mascara.RemovaSimbolos().Length);
            }

            // Free field layout: "9", agreement, 13-digit number, fixed "0" and three-digit
            // portfolio; it must total 25 characters for the typed line slices to line up.
            return 9 + convenio + nossoNumero + zero + carteira;
        }

        private string ObterNossoNumeroParaCodigoDeBarras(DocumentoCobranca documento)
        {
            // Only this layout prefers the correspondent number, and only when it is filled.
            var ehLayoutSofisa = LayoutBancario.CodigoDoLayout.ToUpper().Equals(_bancoSantanderCob400LayoutSofisa.CodigoDoLayout.ToUpper());
            // Non-Sofisa layouts always use NossoNumero; the Sofisa layout uses the correspondent
            // number unless it is null or blank.
            return ehLayoutSofisa ? string.IsNullOrEmpty(documento.NossoNumeroCorrespondente?.Trim()) ? documento.NossoNumero : documento.NossoNumeroCorrespondente : documento.NossoNumero;
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var banco = documento.NumeroBanco.Split('-')[0];
            
            // Nine characters: the three-digit bank, currency "9" and the first five free-field
            // characters, later split 5.4.
            var primeiroCampoSemDigito = banco + 9.ToString() + campoLivre.Substring(0, 5);
            var primeiroDigitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(primeiroCampoSemDigito, true);

            var segundoCampoSemDigito = campoLivre.Substring(5, NumeroDez);
            var segundoDigitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(segundoCampoSemDigito, true);

            // The second and third fields take free-field characters 5 to 14 and 15 to 24, so a
            // free field under 25 characters makes Substring throw.
            var terceiroCampoSemDigito = campoLivre.Substring(15, NumeroDez);
            var terceiroDigitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(terceiroCampoSemDigito, true);

            // Index 4 is where CalcularCodigoBarras inserted its check digit; the fifteen
            // characters from index 4 are that digit and the fourteen-digit factor and value.
            var quartoCampo = documento.CodigoDeBarras.Substring(4, 1);
            var quintoCampo = documento.CodigoDeBarras.Substring(5, 14);

            // Groups have 11, 12 and 12 characters with the dot and mod-10 digit, then the single
            // check digit and the 14-digit tail, separated by spaces.
            var linhaDigitavel = primeiroCampoSemDigito.Substring(0, 5) + "." + primeiroCampoSemDigito.Substring(5, 4) + primeiroDigitoVerificador;
            linhaDigitavel += " " + segundoCampoSemDigito.Substring(0, 5) + "." + segundoCampoSemDigito.Substring(5, 5) + segundoDigitoVerificador;
            linhaDigitavel += " " + terceiroCampoSemDigito.Substring(0, 5) + "." + terceiroCampoSemDigito.Substring(5, 5) + terceiroDigitoVerificador;
            linhaDigitavel += " " + quartoCampo;
            linhaDigitavel += " " + quintoCampo;

            return linhaDigitavel;
        }

        private string CalcularNossoNumero()
        {
            var nossoNumero = ObterProximoNossoNumero();

            var modulo = _moduloDeCalculo.ObterRestoDoCalculoModulo11(nossoNumero, 1);
            // Eleven minus the remainder, e.g. remainder 2 gives 9; remainders 0 and 1 become 0
            // below.
            var digito = NumeroOnze - modulo;

            if (modulo == 0 || modulo == 1)
            {
                digito = 0;
            }

            // The hyphen separates the sequence from its digit; later steps strip it with
            // RemovaSimbolos or cut it off by the mask length.
            var nossoNumeroComDigitoVerificador = $"{nossoNumero}-{digito}";

            return nossoNumeroComDigitoVerificador;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            const decimal NumeroZero = 0;

            using (var impressao = new ImpressaoBoleto())
            {
                // Recalculates on the caller's own documents, so they come back changed; numbers
                // already filled are kept, so no new our number is drawn for them.
                CalcularBoleto(documentosCobranca);

                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(d =>
                {
                    // Saved before the currency is overwritten so this layout can restore the
                    // original value below.
                    var moeda = d.SiglaMoeda;
                    if (d.DescontoFinanceiro > NumeroZero)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }

                    // Looks up the species code; when no key matches, the default pair has a null
                    // Value and the original code is kept.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    // Overwritten for every layout; the Sofisa branch puts the earlier currency
                    // back.
                    d.SiglaMoeda = "REAL";
                    // CalcularBoleto set the account's portfolio code, so codes "1", "3", "4" and
                    // "5" become captions and other codes stay as they are.
                    d.Carteira = _listaDescricaoCarteira?.FirstOrDefault(x => x.Key == d.Carteira).Value?.Trim() ?? d.Carteira;
                    // Normalised the same way as in the barcode so the printed number matches the
                    // encoded one.
                    d.NossoNumero = d.NossoNumero?.RemovaSimbolos().TrimStart('0').PadLeft(13, '0').MaxLength(13);
                    // Underscores become hyphens; a null document number stays null.
                    d.NumeroDocumento = d.NumeroDocumento?.Replace("_", "-");

                    // Compares layout codes exactly here, while the free field compares them after
                    // ToUpper.
                    if (LayoutBancario.CodigoDoLayout == _bancoSantanderCob400LayoutSofisa.CodigoDoLayout)
                    {
                        // Derived the same way as the free-field portfolio, so the printed value
                        // matches the barcode's.
                        var numeroCarteira =
                            !string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes2?.Trim())
                                ? ContaCorrenteCobranca.OutrasInformacoes2?.Trim().PadLeft(3, '0')
                                : Carteira101CobrancaRapidaComRegistro;

                        // The printed portfolio is wrapped in bold tags, which the slip template
                        // must render as markup.
                        d.Carteira = "<b>" + numeroCarteira + "</b>";
                        d.SiglaMoeda = moeda;
                    }
                    else if(LayoutBancario.CodigoDoLayout == _bancoSantanderCob400LayoutBocom.CodigoDoLayout)
                    {
                        // The printed agreement comes from the same field the barcode uses for
                        // this layout, keeping both consistent.
                        d.CodigoConvenio = ContaCorrenteCobranca.OutrasInformacoes3?.RemovaSimbolos().Trim().PadLeft(LayoutBancario.PropriedadeDaLicenca.OutrasInformacao3Mascara.RemovaSimbolos().Length, '0');
                    }
                });

                // Booklet printing only when the account asks for it and the modality is not Pix;
                // otherwise each slip is printed with the account's slip layout.
                if (ContaCorrenteCobranca.EhImpressaoCarne && ContaCorrenteCobranca.ModalidadeDeCobranca != ModalidadeDeBoletoEnum.Pix)
                {
                    return PrepararEImprimirCarnes(documentosCobranca, impressao);
                }

                return impressao.ObterBoletoParaImpressao(documentosCobranca,ContaCorrenteCobranca.LayoutDeBoleto,ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
