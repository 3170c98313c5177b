namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    /// <summary>
    /// Igual compares for equality; Contem matches the value anywhere in the text; DiferenteDe
    /// keeps what is not equal.
    /// </summary>
    public enum CondicaoOperacaoEnum
    {
        Igual,
        Contem,
        DiferenteDe
    }
}
