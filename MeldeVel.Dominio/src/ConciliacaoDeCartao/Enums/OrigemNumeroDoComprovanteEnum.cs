using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// Where the receipt number of a sale is read from in SAP.
    /// </summary>
    public enum OrigemNumeroDoComprovanteEnum
    {
        [Description("Documento")]
        Documento = 0,

        [Description("Campo de Usuário do Contas a Receber")]
        CampoDeUsuarioDoCr = 1
    }
}
