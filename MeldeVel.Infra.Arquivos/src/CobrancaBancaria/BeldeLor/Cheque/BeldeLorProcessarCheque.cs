/*
 * Fills three integer check digits on each DocumentoCobranca with one modulo-11 routine from a
 * shared ModuloCalculo. The routine runs on three inputs: the bank number, bank code and agency
 * joined into one string; the account number up to its first hyphen; and the cheque number.
 * CalcularBoleto loops over the list, calls the three private helpers and writes their results
 * back onto the same document objects. The constructor registers the single cheque CNAB 240
 * layout.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cheque
{
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cheque.Cnab240;
    using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
    using MeldeVel.Infra.Tipos.Extensoes;

    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// This processor computes the check digits for the first line of a BeldeLor cheque. It
    /// fills ChequeC1, C2 and C3 on each document.
    /// </summary>
    public class BeldeLorProcessarCheque : BaseProcessadorDeBoleto
    {
        /// <summary>
        /// Created once in the constructor and reused for every digit of every document.
        /// </summary>
        private readonly ModuloCalculo _moduloDeCalculo;

        public BeldeLorProcessarCheque()
        {
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new BeldeLorCobCheque240Layout(),
            };

            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // An empty list changes nothing. The three helpers only read fields other than
            // ChequeC1, ChequeC2 and ChequeC3, so the order of the assignments does not affect the
            // results.
            foreach (var documento in documentosCobranca)
            {
                documento.ChequeC1 = CalcularLinha1C1(documento);
                documento.ChequeC2 = CalcularLinha1C2(documento);
                documento.ChequeC3 = CalcularLinha1C3(documento);
            }
        }

        private int CalcularLinha1C3(DocumentoCobranca documento)
        {
            var conta = documento.NumeroDoCheque;

            var digito = _moduloDeCalculo.CalculaDigitoLinha1DoChequeModulo11(conta);
            return digito;
        }
        private int CalcularLinha1C2(DocumentoCobranca documento)
        {
            // Only the text before the first hyphen is used, with no padding. For example, account
            // "12345-6" feeds "12345", and an account without a hyphen is used whole.
            var numBanco = documento.ContaCorrenteSacado.NumeroDaConta.Split('-')[0];

            var digito = _moduloDeCalculo.CalculaDigitoLinha1DoChequeModulo11(numBanco);
            return digito;
        }
        private int CalcularLinha1C1(DocumentoCobranca documento)
        {
            // Each part keeps the text before its first hyphen and is zero-padded on the left to
            // its width. For example, bank number "1-7" becomes "001" and agency "12-3" becomes
            // "0012".
            var numBanco = documento.NumeroBanco.Split('-')[0].PadLeft(3, '0').MaxLength(3);
            var codBanco = documento.ContaCorrenteSacado.CodigoDoBanco.Split('-')[0].PadLeft(3, '0').MaxLength(3);
            var numAgencia = documento.ContaCorrenteSacado.NumeroDaAgencia.Split('-')[0].PadLeft(4, '0').MaxLength(4);
            // The parts are joined as bank number, bank code, agency: "001", "237" and "0012" give
            // "0012370012". Changing the order changes the digit.
            var str = numBanco + codBanco + numAgencia;

            var digito = _moduloDeCalculo.CalculaDigitoLinha1DoChequeModulo11(str);
            return digito;
        }
        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            return null;
        }
    }
}
