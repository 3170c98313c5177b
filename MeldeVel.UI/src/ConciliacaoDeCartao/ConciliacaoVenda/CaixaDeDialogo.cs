namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// The kinds of the text dialog box.
    /// </summary>
    public static class CaixaDeDialogo
    {
        public enum CaixaDeDialogoTipo
        {
            AvisoComCancelar
        }
    }
}
