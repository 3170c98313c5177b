/*
 * Fills in the bank number with its check digit, the nosso número, the barcode and the typed line
 * of each charge document, then hands the documents to the boleto printer. CalcularBoleto drives
 * the work for each document: it settles the nosso número first, then builds the barcode from the
 * free field, and only then the typed line, which copies the barcode's check digit, due-date
 * factor and amount. The free field is rebuilt for both. The current layout's masks set every
 * padded width, so a mask change shifts every position that the barcode and typed line read.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cnab400SOF;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa {
    public class BancoAsaProcessarBoleto : BaseProcessadorDeBoleto {

        private readonly ModuloCalculo _moduloDeCalculo;

        /// <summary>
        /// Created only so that its CodigoDoLayout can be compared with the current layout's code
        /// in RecalcularNossoNumeroSemDv.
        /// </summary>
        private readonly BancoItauCob400LayoutSofisa _bancoItauCob400LayoutSofisa;

        private const string CodigoCarteiraSofisa112 = "112";

        public BancoAsaProcessarBoleto() {
            _bancoItauCob400LayoutSofisa = new BancoItauCob400LayoutSofisa();
            LayoutsBancario = new List<ILayoutDeCobranca>() {
                new BancoAsaCob240Layout()
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca) {
            // Every document gets the bank number computed from the first one, so the list is
            // treated as belonging to one bank. An empty list leaves nothing to do, and a null or
            // empty first number is copied unchanged to all documents.
            string numeroBanco = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach(DocumentoCobranca c in documentosCobranca) {
                c.NumeroBanco = numeroBanco;
                c.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // A blank nosso número is drawn from ObterProximoNossoNumero. The account's
                // UltimoNossoNumero is then set to its digits cut to the mask's digit count, which
                // drops the check digit: with a ten-digit mask, 0000000123-7 is stored as
                // 0000000123.
                if(string.IsNullOrEmpty(c.NossoNumero?.Trim())) {
                    c.NossoNumero = CalcularNossoNumero(c);
                    ContaCorrenteCobranca.UltimoNossoNumero = c.NossoNumero.RemovaSimbolos().Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length);
                }
                else if(c.RecalcularNossoNumero) {
                    // An existing number is kept as the base and only gets a check digit appended
                    // when the document asks for it.
                    c.NossoNumero = CalcularNossoNumero(c, c.NossoNumero);
                }
                // Order matters here: the typed line reads the check digit, due-date factor and
                // amount from CodigoDeBarras, so the barcode must be set first.
                c.CodigoDeBarras = CalcularCodigoBarras(c);
                c.LinhaDigitavel = CalcularLinhaDigitável(c);
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco) {
            // Splitting on '-' removes any digit that is already present, and the new digit is
            // appended to the remaining number, so a value that already contains a digit keeps
            // only one.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularCodigoBarras(DocumentoCobranca documento) {
            string numeroBanco = documento.NumeroBanco.Split('-')[0];
            const int moeda = 9;
            decimal valorDocumento = documento.ValorDocumento;
            int fatorVencimento = _moduloDeCalculo.CalculaFatorVencimento(documento.DataVencimento);
            // The N2 text loses its separators and is zero-padded to 10, so 1234.56 becomes
            // 0000123456. Which separators N2 emits depends on the current culture, so both ','
            // and '.' are removed.
            string valor = valorDocumento.ToString("N2").RemoveCharacter(",.", "").PadLeft(10, '0');
            string campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            // Before the check digit this is 3 bank digits, currency 9, a 4-digit due-date factor,
            // 10 amount digits and a 25-character free field, 43 characters in all.
            string codigoDeBarras = numeroBanco + moeda.ToString() + fatorVencimento.ToString() + valor + campoLivre;
            int digito = _moduloDeCalculo.CalculaDigitoModulo11(codigoDeBarras);
            // The modulo-11 digit is computed over those 43 characters and inserted at index 4,
            // giving the 44-digit boleto barcode. Substring(4, 39) throws if the free field came
            // out shorter than 25 characters.
            string codigoBarras = codigoDeBarras.Substring(0, 4) + digito.ToString() + codigoDeBarras.Substring(4, 39);
            return codigoBarras;
        }

        private string ObterCampoLivreDoParaCodigoDeBarras(DocumentoCobranca documento) {
            // This may give the document's nosso número a check digit as a side effect before it
            // is read below.
            RecalcularNossoNumeroSemDv(documento);
            var propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;
            // The agency part before '-' is zero-padded and then cut to the agency mask's digit
            // count, so it always has exactly that width.
            string agenciaCedente = documento.ContaCorrenteCedente.NumeroDaAgencia.Split('-').First().PadLeft(propriedadeDaLicenca.AgenciaMascara.RemovaSimbolos().Length, '0').Substring(0, propriedadeDaLicenca.AgenciaMascara.RemovaSimbolos().Length);
            string carteira = documento.Carteira;
            // A null OutrasInformacoes1 yields null, which concatenates as an empty string and
            // shortens the free field.
            string conta = ContaCorrenteCobranca.OutrasInformacoes1?.RemovaSimbolos().PadLeft(propriedadeDaLicenca.OutrasInformacao1Mascara.RemovaSimbolos().Length, '0').Substring(0, propriedadeDaLicenca.OutrasInformacao1Mascara.RemovaSimbolos().Length);
            // Symbols are removed, so the nosso número's check digit enters the free field without
            // its hyphen.
            string nossoNumero = documento.NossoNumero?.RemovaSimbolos();
            string campoLivre = agenciaCedente + carteira + conta + nossoNumero;
            return campoLivre;
        }

        private void RecalcularNossoNumeroSemDv(DocumentoCobranca documento) {
            // Only the Sofisa layout combined with carteira 112 needs this. Every other
            // combination leaves the nosso número as it is.
            if(LayoutBancario.CodigoDoLayout != _bancoItauCob400LayoutSofisa.CodigoDoLayout || documento.Carteira != CodigoCarteiraSofisa112) return;

            var propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;

            // Skips empty numbers, numbers too long to fit, and numbers that already contain '-'.
            // The last case stops the second call per document, from the typed line, from adding a
            // second check digit.
            if((string.IsNullOrEmpty(documento.NossoNumero) || documento.NossoNumero.RemovaSimbolos()?.TrimStart('0').Length > propriedadeDaLicenca.NossoNumeroMascara.Length - 1 || documento.NossoNumero.Contains("-"))) return;

            // Leading zeros are replaced by padding to the full mask length, symbols included:
            // with a ten-character mask, 123 becomes 0000000123 before the check digit is
            // appended.
            string nossoNumeroParaCalcular = documento.NossoNumero.RemovaSimbolos().TrimStart('0').PadLeft(propriedadeDaLicenca.NossoNumeroMascara.Length, '0');
            documento.NossoNumero = CalcularNossoNumero(documento, nossoNumeroParaCalcular);
        }

        private string CalcularLinhaDigitável(DocumentoCobranca documento) {
            string campoLivre = ObterCampoLivreDoParaCodigoDeBarras(documento);
            string numeroBanco = documento.NumeroBanco.Split('-')[0];
            const int moeda = 9;
            // Field 1 is the 3 bank digits, currency 9 and the first 5 free-field characters.
            // Fields 2 and 3 are free-field characters 5–14 and 15–24. Each field gets its own
            // digit from CalculaDigitoModulo10.
            string codigoBarrasParte1 = numeroBanco + moeda.ToString() + campoLivre.Substring(0, 5);
            int digito1 = _moduloDeCalculo.CalculaDigitoModulo10(codigoBarrasParte1, true);
            string codigoBarrasParte2 = campoLivre.Substring(5, 10);
            int digito2 = _moduloDeCalculo.CalculaDigitoModulo10(codigoBarrasParte2, true);
            string codigoBarrasParte3 = campoLivre.Substring(15, 10);
            int digito3 = _moduloDeCalculo.CalculaDigitoModulo10(codigoBarrasParte3, true);
            // The general check digit and the 14-character due-date factor plus amount are copied
            // from the barcode, at index 4 and indexes 5–18.
            string digitoVerificador = documento.CodigoDeBarras.Substring(4, 1);
            string fatorDeVencimentoEValor = documento.CodigoDeBarras.Substring(5, 14);
            // Produces AAAAA.AAAAD BBBBB.BBBBBD CCCCC.CCCCCD K FFFFVVVVVVVVVV, where each D is a
            // field digit and K is the barcode's digit.
            string linhaDigitavel = codigoBarrasParte1.Substring(0, 5) + "." + codigoBarrasParte1.Substring(5, 4) + digito1.ToString();
            linhaDigitavel = linhaDigitavel + " " + codigoBarrasParte2.Substring(0, 5) + "." + codigoBarrasParte2.Substring(5, 5) + digito2.ToString();
            linhaDigitavel = linhaDigitavel + " " + codigoBarrasParte3.Substring(0, 5) + "." + codigoBarrasParte3.Substring(5, 5) + digito3.ToString();
            linhaDigitavel = linhaDigitavel + " " + digitoVerificador;
            linhaDigitavel = linhaDigitavel + " " + fatorDeVencimentoEValor;
            return linhaDigitavel;
        }

        private string CalcularNossoNumero(DocumentoCobranca documento, string nossoNumeroParaCalcular = null) {
            return CalcularNossoNumero(documento.ContaCorrenteCedente, nossoNumeroParaCalcular);
        }

        /// <summary>
        /// The check digit covers agency, carteira and number together, so a change to any of them
        /// changes it. Example: agency 123-4 with mask 0000-0 gives 0123, carteira code 9 gives
        /// 009, and number 0000000123 gets the digit computed over 01230090000000123, returned as
        /// 0000000123-D.
        /// </summary>
        private string CalcularNossoNumero(IIdentificacaoDaContaCorrente contaCorrente, string nossoNumeroParaCalcular) {
            IPropriedadeDaLicenca propriedadeDaLicenca = LayoutBancario.PropriedadeDaLicenca;
            string n = nossoNumeroParaCalcular ?? ObterProximoNossoNumero(0);
            string numeroAgencia = contaCorrente.NumeroDaAgencia.Split('-').First();
            // Unlike in the free field, the agency is only padded here and never cut, so a longer
            // agency keeps all its digits.
            numeroAgencia = numeroAgencia.PadLeft(propriedadeDaLicenca.AgenciaMascara.Split('-').First().Length, '0');
            // The carteira comes from the billing account, not from the document.
            string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
            string numeroParaCalculoDv1 = numeroAgencia + carteira + n;
            int dv1 = _moduloDeCalculo.CalculaDigitoModulo10(numeroParaCalculoDv1, true);
            return n + "-" + dv1;
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca) {
            Dictionary<DocumentoCobranca, MemoryStream> imagemDocumentos;
            using(var impressao = new ImpressaoBoleto()) {
                // This runs first so every document has its nosso número, barcode and typed line
                // before the print-only changes below.
                CalcularBoleto(documentosCobranca);
                var siglaEspecieDocumento = LayoutBancario.ObterSiglaEspeciesDeDocumentos();
                documentosCobranca.ForEach(d => {
                    if(d.DescontoFinanceiro > decimal.Zero) {
                        d.ValorDesconto = d.DescontoFinanceiro;
                    }
                    // Replaces the document type with its sigla when a key matches. With no match,
                    // FirstOrDefault gives a default pair whose null Value keeps the original
                    // type.
                    d.TipoDocumento = siglaEspecieDocumento.FirstOrDefault(x => x.Key == d.TipoDocumento).Value ?? d.TipoDocumento;

                    // Rewrites the printed nosso número as the mask's digit count, a hyphen and
                    // the one following digit. After symbols are removed it must hold at least one
                    // digit more than the mask.
                    d.NossoNumero = d.NossoNumero.RemovaSimbolos().Substring(0, LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length) + "-" + d.NossoNumero.RemovaSimbolos().Substring(LayoutBancario.PropriedadeDaLicenca.NossoNumeroMascara.RemovaSimbolos().Length, 1);
                });

                // Carnê printing is used only when the account asks for it and its modality is not
                // Pix; otherwise the account's boleto layout and its stream are used.
                if(ContaCorrenteCobranca.EhImpressaoCarne && ContaCorrenteCobranca.ModalidadeDeCobranca != ModalidadeDeBoletoEnum.Pix) {
                    imagemDocumentos = PrepararEImprimirCarnes(documentosCobranca, impressao, null);
                }
                else {

                    imagemDocumentos = impressao.ObterBoletoParaImpressao(documentosCobranca, ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
                }
            }

            return imagemDocumentos;
        }
    }
}
