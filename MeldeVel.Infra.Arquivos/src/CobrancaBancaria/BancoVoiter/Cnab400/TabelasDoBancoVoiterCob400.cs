namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVoiter.Cnab400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoVoiterCob400 : TabelasDoBanco
    {
    }
}
