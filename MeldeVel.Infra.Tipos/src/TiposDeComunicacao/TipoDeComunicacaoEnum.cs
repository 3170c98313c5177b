namespace MeldeVel.Infra.Tipos.TiposDeComunicacao
{
    /// <summary>
    /// Format of the content that an online API hands back, which also picks the icon of its
    /// import menu: plain text, XML or JSON.
    /// </summary>
    public enum TipoDeComunicacaoEnum
    {
        Nenhuma = 0,
        Txt = 1,
        Xml = 2,
        Json = 3
    }
}
