/*
 * Fills in Santander boleto data and prepares it for printing. CalcularBoleto walks the documents.
 * It stamps each with the bank number plus check digit and the account's carteira, generates a
 * nosso número where one is blank, then builds the barcode and, from it, the typed line. The
 * barcode must come first, because the typed line copies its check digit and its factor-and-value
 * block. ObterCampoLivreDoParaCodigoDeBarras supplies the same free field to both.
 * ObterBoletoParaImpressao runs that calculation, rewrites fields as display text and passes the
 * documents to ImpressaoBoleto, either as carnês or as ordinary boletos.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab150;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240GEN;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    public class BancoSantanderCob240ProcessarBoleto : BaseProcessadorDeBoleto
    {
        private readonly ModuloCalculo _moduloDeCalculo;
        /// <summary>
        /// Carteira written into the free field when the account's OutrasInformacoes2 is blank.
        /// </summary>
        private const string Carteira101CobrancaRapidaComRegistro = "101";
        private const int Zero = 0;
        private const int NumeroUm = 1;
        private const int NumeroOnze = 11;
        private const int NumeroDez = 10;

        /// <summary>
        /// Values carry trailing padding that ObterBoletoParaImpressao trims; codes not listed are
        /// printed unchanged.
        /// </summary>
        private readonly Dictionary<string, string> _listaDescricaoCarteira = new Dictionary<string, string>()
        {
            {"1","Simples c/ Registro    "},
            {"3","Caucionada c/ Registro "},
            {"4","Descontada c/ Registro "},
            {"5","Rápida c/ Registro     "},
        };

        public BancoSantanderCob240ProcessarBoleto()
        {
            LayoutsBancario = new List<ILayoutDeCobranca> { new BancoSantanderCob240Layout(), new BancoSantaderCob150Layout(), new BancoSantanderGenialCob240Layout(), new BancoSantanderCob240VendorLayout() };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The bank number comes from the first document only and is stamped on every document;
            // an empty list yields null here and the loop does nothing.
            var numeroBancoComDigito = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBancoComDigito;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                BloquearConvonioVazioSeNecessario();

                // Only a blank or whitespace nosso número is generated; an existing one is used as
                // is.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero();
                    // Keeps the first NossoNumeroMascara.Length characters, which leaves out the
                    // "-digit" suffix when the base has exactly the mask length; a shorter value
                    // makes Substring throw.
                    ContaCorrenteCobranca.UltimoNossoNumero = documento.NossoNumero.Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.Length);
                }

                // Must run before CalcularLinhaDigitável, which reads characters 4 to 18 of
                // CodigoDeBarras.
                documento.CodigoDeBarras = CalcularCodigoBarras(documento);
                documento.LinhaDigitavel = CalcularLinhaDigitável(documento);
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Any existing "-digit" suffix is dropped before computing and before appending, so
            // passing an already suffixed number still yields a single suffix.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento)
        {
            var banco = documento.NumeroBanco.Split('-')[0];
            var valor = documento.ValorDocumento;
            var fatorDeVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // Strips both separators whatever the culture, so 1234.5 becomes "1.234,50" or
            // "1,234.50", then "123450", padded to "0000123450".
            var valorDocumento = valor.ToString("N2").RemoveCharacter(",.", "").PadLeft(NumeroDez, '0');
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);

            var codigoBarrasParcial = banco + 9.ToString() + fatorDeVencimento.ToString() + valorDocumento + campoLivre;

            var modulo = _moduloDeCalculo.ObterRestoDoCalculoModulo11(codigoBarrasParcial, NumeroDez);
            var digitoVerificador = modulo;

            var letrasProibidasNoDigitoVerificador = new List<int>() { Zero, NumeroUm, NumeroDez };
            // Remainders of 0, 1 or 10 become 1; any other remainder is used directly as the
            // digit.
            if (letrasProibidasNoDigitoVerificador.Contains(modulo))
            {
                digitoVerificador = NumeroUm;
            }

            // Inserts the check digit at index 4, after bank and currency digit 9; the partial
            // code needs at least 43 characters, giving 44.
            var codigoBarras = codigoBarrasParcial.Substring(0, 4) + digitoVerificador + codigoBarrasParcial.Substring(4, 39);
            return codigoBarras;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento)
        {
            IPropriedadeDaLicenca propriedadeLicenca = LayoutBancario.PropriedadeDaLicenca;
            var zero = 0.ToString();
            // Padded and then cut to the first 7 characters, so "12345" becomes "0012345" and a
            // longer code keeps its leftmost seven.
            var convenio = ContaCorrenteCobranca.CodigoConvenio?.RemovaSimbolos().PadLeft(7, '0')
                .Substring(0, 7);
            // Removing symbols drops the hyphen before the digit, so number and digit fill one
            // slot of mask length plus one.
            var nossoNumero = documento.NossoNumero?.RemovaSimbolos().PadLeft(propriedadeLicenca.NossoNumeroMascara.Length + 1, '0').Substring(0, propriedadeLicenca.NossoNumeroMascara.Length + 1);
            // PadLeft only widens, so a value longer than three characters is kept whole.
            var carteira = !string.IsNullOrEmpty(ContaCorrenteCobranca.OutrasInformacoes2?.Trim()) ? ContaCorrenteCobranca.OutrasInformacoes2?.Trim().PadLeft(3, '0') : Carteira101CobrancaRapidaComRegistro;

            return 9 + convenio + nossoNumero + zero + carteira;
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento)
        {
            var campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            var banco = documento.NumeroBanco.Split('-')[0];
            
            // Bank, 9 and five free-field characters, shown as 5.4 plus a modulo-10 digit; fields
            // two and three take free-field characters 5–14 and 15–24, shown as 5.5 plus a digit.
            var primeiroCampoSemDigito = banco + 9.ToString() + campoLivre.Substring(0, 5);
            var primeiroDigitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(primeiroCampoSemDigito, true);

            var segundoCampoSemDigito = campoLivre.Substring(5, NumeroDez);
            var segundoDigitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(segundoCampoSemDigito, true);

            var terceiroCampoSemDigito = campoLivre.Substring(15, NumeroDez);
            var terceiroDigitoVerificador = _moduloDeCalculo.CalculaDigitoModulo10(terceiroCampoSemDigito, true);

            // The fourth field repeats the barcode check digit, and the fifth is the 14 characters
            // after it.
            var quartoCampo = documento.CodigoDeBarras.Substring(4, 1);
            var quintoCampo = documento.CodigoDeBarras.Substring(5, 14);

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

            // The digit is 11 minus the remainder, and remainders 0 and 1 give 0; for example, a
            // remainder of 3 yields base + "-8".
            var modulo = _moduloDeCalculo.ObterRestoDoCalculoModulo11(nossoNumero, 1);
            var digito = NumeroOnze - modulo;

            if (modulo == 0 || modulo == 1)
            {
                digito = 0;
            }

            return nossoNumero + "-" + digito;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            const decimal NumeroZero = 0;

            using (var impressao = new ImpressaoBoleto())
            {
                // Runs before the steps below, which overwrite Carteira and TipoDocumento with
                // display text.
                CalcularBoleto(documentosCobranca);

                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();

                documentosCobranca.ForEach(d =>
                {
                    // Only a positive financial discount replaces ValorDesconto.
                    if (d.DescontoFinanceiro > NumeroZero)
                    {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }

                    d.SiglaMoeda = "REAL";
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;
                    d.Carteira = _listaDescricaoCarteira?.FirstOrDefault(x => x.Key == d.Carteira).Value?.Trim() ?? d.Carteira;
                    d.NumeroDocumento = d.NumeroDocumento.Replace("_", "-");
                });
                // Carnê printing applies only when requested and the modality is not Pix.
                if (ContaCorrenteCobranca.EhImpressaoCarne && ContaCorrenteCobranca.ModalidadeDeCobranca != ModalidadeDeBoletoEnum.Pix)
                {
                    return PrepararEImprimirCarnes(documentosCobranca, impressao);
                }

                return impressao.ObterBoletoParaImpressao(documentosCobranca,ContaCorrenteCobranca.LayoutDeBoleto,ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
