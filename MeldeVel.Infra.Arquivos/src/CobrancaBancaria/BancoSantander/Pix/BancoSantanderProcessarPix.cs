/*
 * Sets the bank number with its check digit, the account portfolio and, for blank fields, a
 * GUID-based our number on each document for the single instant-payment layout, then prints them.
 * No barcode or typed line is built. ObterBoletoParaImpressao recalculates the documents and
 * passes them straight to the printer with the account's slip layout.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix.SemRem;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix.SemRemessa;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Pix
{
    /// <summary>
    /// Instant-payment processing with no barcode or typed line; only the bank digit and our number
    /// are filled.
    /// </summary>
    public class BancoSantanderProcessarPix : BaseProcessadorDeBoleto
    {
        private readonly ModuloCalculo _moduloDeCalculo;
        
        public BancoSantanderProcessarPix()
        {
            LayoutsBancario = new List<ILayoutDeCobranca> { new BancoSantanderCobPixSemRemessaLayout() };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // The digit comes from the first document's bank and goes on every document; an empty
            // list yields null and skips the loop.
            var numeroBancoComDigito = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);

            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBancoComDigito;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;

                // Existing numbers are kept; the new value is a GUID, not a numeric sequence, and
                // the last number on the account is not updated.
                if (string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                {
                    documento.NossoNumero = CalcularNossoNumero();
                }
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            // Drops any existing "-digit" suffix before appending the mod-11 digit, so the suffix
            // is never doubled; null or empty is returned unchanged.
            return string.IsNullOrEmpty(numeroBanco) ? numeroBanco : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }
        
        private string CalcularNossoNumero()
        {
            return ObterNovoGuid();
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            using (var impressao = new ImpressaoBoleto())
            {
                // Mutates the caller's documents before printing; no printing-specific fields are
                // rewritten for this layout.
                CalcularBoleto(documentosCobranca);
                return impressao.ObterBoletoParaImpressao(documentosCobranca,ContaCorrenteCobranca.LayoutDeBoleto,ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
