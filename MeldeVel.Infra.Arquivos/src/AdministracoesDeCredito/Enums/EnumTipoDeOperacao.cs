/*
 * Lists the operation kinds, each with a fixed number from 0 to 3 and a Portuguese display text in
 * its Description attribute.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    /// <summary>
    /// 0 means not informed.
    /// </summary>
    public enum EnumTipoDeOperacao
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Inclusão")]
        Inclusao = 1,
        [Description("Exclusão")]
        Exclusao = 2,
        [Description("Valor")]
        Valor = 3
    }
}
