namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoKobold.Cnab400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoKobold : TabelasDoBanco
    {
    }
}
