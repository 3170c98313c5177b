namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    /// <summary>
    /// Igual compares for equality; every other operation matches the value anywhere in the text
    /// (the repositories' condition expression).
    /// </summary>
    public enum CondicaoOperacaoEnum
    {
        Igual,
        Contem,
        DiferenteDe
    }
}
