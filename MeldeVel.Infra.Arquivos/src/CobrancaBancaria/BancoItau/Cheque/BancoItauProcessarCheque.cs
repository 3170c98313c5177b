namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque
{
    using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240;

    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// The processor of Itaú's cheque-custody layout. Its remittance sends each cheque's CMC7 as
    /// read, so there is nothing to calculate on the documents, and a cheque prints no slip.
    /// </summary>
    public class BancoItauProcessarCheque : BaseProcessadorDeBoleto
    {
        public BancoItauProcessarCheque()
        {
            LayoutsBancario = new List<ILayoutDeCobranca>
            {
                new BancoItauCobCheque240Layout(),
            };
        }

        public override void CalcularBoleto(List<DocumentoCobranca> documentosCobranca)
        {
        }

        public override Dictionary<DocumentoCobranca, MemoryStream> ObterBoletoParaImpressao(List<DocumentoCobranca> documentosCobranca)
        {
            return null;
        }
    }
}
