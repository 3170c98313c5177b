/*
 * States of a cheque remittance: NaoInformado (0, the default of an unset field), EmAberto,
 * Processada and Cancelada. Each has a fixed number and a display Description.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    public enum CustodiaDeChequeRemessaStatusEnum
    { 
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Em Aberto")]
        EmAberto = 1,

        [Description("Processada")]
        Processada = 2,
        
        [Description("Cancelada")]
        Cancelada = 3
    }
}
