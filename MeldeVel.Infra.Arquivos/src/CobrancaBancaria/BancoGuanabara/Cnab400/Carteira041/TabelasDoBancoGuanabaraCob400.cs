namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoGuanabara.Cnab400.Carteira041
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoGuanabaraCob400 : TabelasDoBanco
    {
    }
}
