/*
 * Whether a transaction was identified and by which account, with display labels; 3 names the case
 * of the company's or the partner's account.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public enum ExtratoTransacaoIdentificadaEnum
    {
        [Description("Não")]
        Nao = 0,
        [Description("Conta da Empresa")]
        ContaDaEmpresa = 1,
        [Description("Conta do Parceiro")]
        ContaDoParceiro = 2,
        [Description("Conta da Empresa / Parceiro")]
        ContaDaEmpresaOuContaDoParceiro = 3
    }
}
