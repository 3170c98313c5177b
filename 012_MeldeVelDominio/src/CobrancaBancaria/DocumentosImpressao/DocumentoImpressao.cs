namespace MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao
{
    public class DocumentoImpressao
    {
    }
}
