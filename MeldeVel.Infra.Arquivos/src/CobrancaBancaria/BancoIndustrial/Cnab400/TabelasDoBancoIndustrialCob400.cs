namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoIndustrialCob400 : TabelasDoBanco
    {
    }
}
