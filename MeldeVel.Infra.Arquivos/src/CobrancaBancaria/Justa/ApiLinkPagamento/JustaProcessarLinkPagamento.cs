/*
 * Prepares payment-link slips for the Justa layout. CalcularBoleto gives each document the bank
 * number, the carteira code of the inherited ContaCorrenteCobranca, and a NossoNumero.
 * ObterBoletoParaImpressao runs that step before it hands the documents to ImpressaoBoleto for
 * rendering. The bank number and carteira are shared by the whole batch, while a NossoNumero is
 * generated only where one is missing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.ModulosDeCalculos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Justa.ApiLinkPagamento
{
    public class JustaProcessarLinkPagamento : BaseProcessadorDeBoleto
    {
        private readonly ModuloCalculo _moduloDeCalculo;

        public JustaProcessarLinkPagamento()
        {
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new JustaCobLinkPagamentoApiLayout()
            };
            _moduloDeCalculo = new ModuloCalculo();
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
            // Only the first document's bank number is read. It is rebuilt from its part before
            // the first '-' plus the check digit that ModuloCalculo computes for that part, so
            // "123-4" becomes "123-" followed by the digit computed for "123". An empty list
            // yields null and the loop does nothing.
            var numeroBanco = CalculaDigitoDoBancoEObterNumero(documentosCobranca.FirstOrDefault()?.NumeroBanco);
            foreach (var documento in documentosCobranca)
            {
                documento.NumeroBanco = numeroBanco;
                documento.Carteira = ContaCorrenteCobranca.Carteira.Codigo;
                // A whitespace-only NossoNumero counts as missing and gets a new GUID.
                if (!string.IsNullOrEmpty(documento.NossoNumero?.Trim()))
                    continue;
                documento.NossoNumero = CalcularNossoNumero();
            }
        }

        private string CalculaDigitoDoBancoEObterNumero(string numeroBanco)
        {
            return string.IsNullOrEmpty(numeroBanco)
                ? numeroBanco
                : numeroBanco.Split('-')[0] + "-" + _moduloDeCalculo.CalculaDigitoModulo11(numeroBanco.Split('-')[0]).To<string>();
        }

        private string CalcularNossoNumero()
        {
            return ObterNovoGuid();
        }


        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(
            List<DocumentoCobranca> documentosCobranca)
        {
            using (var impressaoBoleto = new ImpressaoBoleto())
            {
                CalcularBoleto(documentosCobranca);
                return impressaoBoleto.ObterBoletoParaImpressao(documentosCobranca,
                    ContaCorrenteCobranca.LayoutDeBoleto, ContaCorrenteCobranca.LayoutDeBoletoStream);
            }
        }
    }
}
