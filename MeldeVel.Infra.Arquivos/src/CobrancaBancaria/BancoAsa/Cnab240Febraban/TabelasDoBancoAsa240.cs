namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240Febraban
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoAsa240 : TabelasDoBanco
    {
    }
}
