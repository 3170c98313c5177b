/*
 * Classifies a credit-administration movement, with a Portuguese display label on each member.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum EnumTipoDeMovimentoGenerico
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("PEFIN")]
        PEFIN = 1,
        [Description("Conciliação")]
        Conciliacao = 2,
        [Description("Reciprocidade")]
        Reciprocidade = 3,
        [Description("Cancelamento")]
        Cancelamento = 4,
        /// <summary>
        /// The values jump from 4 to 99, so code that casts integers must not assume they are
        /// contiguous.
        /// </summary>
        [Description("Dados Cadastrais")]
        DadosCadastrais = 99
    }
}
