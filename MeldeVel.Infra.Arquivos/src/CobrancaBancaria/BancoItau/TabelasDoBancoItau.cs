namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoItau : TabelasDoBanco
    {
    }
}
