/*
 * Registration type of a party: 0 not given, 1 CPF, 2 CNPJ, each labelled through Description.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    public enum ExtratoTipoDeInscricaoEnum
    {
        [Description("Não informado")]
        NaoInformado = 0,
        [Description("CPF")]
        Cpf = 1,
        [Description("CNPJ")]
        Cnpj = 2
    }
}
