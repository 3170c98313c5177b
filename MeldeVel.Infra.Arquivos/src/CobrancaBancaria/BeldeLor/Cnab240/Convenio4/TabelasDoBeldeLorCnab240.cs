namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Convenio4
{
    /// <summary>
    /// The layout uses the codes most banks share in their billing files.
    /// </summary>
    public class TabelasDoBeldeLorCnab240 : TabelasDoBanco
    {
    }
}
