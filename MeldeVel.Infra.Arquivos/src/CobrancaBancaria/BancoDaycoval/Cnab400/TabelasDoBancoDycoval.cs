namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoDaycoval.Cnab400
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBancoDycoval : TabelasDoBanco
    {
    }
}
