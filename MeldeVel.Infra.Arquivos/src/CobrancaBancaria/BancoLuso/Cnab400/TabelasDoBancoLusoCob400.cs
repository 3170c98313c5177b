namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso.Cnab400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoLusoCob400 : TabelasDoBanco
    {
    }
}
