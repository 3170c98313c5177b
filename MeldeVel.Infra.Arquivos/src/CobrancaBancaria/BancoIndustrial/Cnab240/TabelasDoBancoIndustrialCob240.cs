namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab240
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoIndustrialCob240 : TabelasDoBanco
    {
    }
}
