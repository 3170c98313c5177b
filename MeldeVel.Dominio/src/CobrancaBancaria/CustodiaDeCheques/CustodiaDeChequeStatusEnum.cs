/*
 * Statuses of a custodied cheque, from NaoInformado (0, the default of an unset field) through
 * EmAberto, EmRemessa, Custodiado and compensation, to outcomes such as Devolvido, Rejeitado and
 * Cancelado. Each member has an explicit number, so reordering the members leaves their values
 * unchanged.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques
{
    public enum CustodiaDeChequeStatusEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Em Aberto")]
        EmAberto = 1,

        [Description("Em Remessa")]
        EmRemessa = 2,

        [Description("Compensado")]
        Compensado = 3,

        /// <summary>
        /// The display text here is "Recebido pelo Banco" while the member is Recebido, so text
        /// matched against descriptions must use the full wording.
        /// </summary>
        [Description("Recebido pelo Banco")]
        Recebido = 4,

        [Description("Custodiado")]
        Custodiado = 5,

        [Description("Devolvido")]
        Devolvido = 6,

        [Description("Rejeitado")]
        Rejeitado = 7,
        
        [Description("Cancelado")]
        Cancelado = 8,
        
        [Description("Confirmado")]
        Confirmado = 9,
        
        [Description("Compensado Direto")]
        CompensadoDireto = 10
    }
}
