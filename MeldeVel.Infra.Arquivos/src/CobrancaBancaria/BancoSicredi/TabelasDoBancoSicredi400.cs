namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoSicredi400 : TabelasDoBanco
    {
    }
}
