namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes
{
    /// <summary>
    /// The base class over which MockDeObjetoCom layers the COM-style interfaces it is asked for.
    /// </summary>
    public abstract class ObjetoComParaTeste
    {
    }
}
