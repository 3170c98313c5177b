/*
 * States of a cheque-custody return: NaoInformado (0, the default of an unset field), EmAberto,
 * Validado and Processado. Each has a fixed number and a display Description.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    public enum CustodiaDeChequeRetornoStatusEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Em Aberto")]
        EmAberto = 1,
        
        [Description("Validado")]
        Validado = 2,
        
        [Description("Processado")]
        Processado = 3
    }
}
