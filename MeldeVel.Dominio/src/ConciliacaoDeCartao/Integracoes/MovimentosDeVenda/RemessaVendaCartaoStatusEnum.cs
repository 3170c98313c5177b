using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda
{
    /// <summary>
    /// Where a remittance of card sales to an integration stands: built and waiting, or its file
    /// generated (the repository marks it Gerado when it stores the file).
    /// </summary>
    public enum RemessaVendaCartaoStatusEnum
    {
        [Description("Pendente")]
        Pendente = 0,
        [Description("Gerado")]
        Gerado = 1
    }
}
