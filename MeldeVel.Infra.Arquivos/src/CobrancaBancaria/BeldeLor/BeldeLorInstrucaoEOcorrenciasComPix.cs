/*
 * Pix-related codes for a remittance action and for return occurrences. The inclusion action and
 * the plain QR-code occurrence share "61", so a reader must know the file direction.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor
{
    public static class BeldeLorInstrucaoEOcorrenciasComPix
    {
        public const string AcaoRemessaInclusaoComQrCode = "61";
        public const string OcorrenciaComPixQrCode = "61";
        public const string OcorrenciaComPixQrCodeComJuros = "62";
        public const string OcorrenciaComPixSemProtesto = "63";
        public const string OcorrenciaComPixComDesconto = "64";
    }
}
