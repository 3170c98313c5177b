namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBeldeLorCnab400 : TabelasDoBanco
    {
    }
}
