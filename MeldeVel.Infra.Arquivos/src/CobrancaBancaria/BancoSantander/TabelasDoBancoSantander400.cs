namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoSantander400 : TabelasDoBanco
    {
    }
}
