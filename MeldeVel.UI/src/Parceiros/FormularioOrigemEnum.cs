/*
 * Origin codes for forms. Description attributes carry the display text, and zero (NaoInformado)
 * is the default value.
 */
using System.ComponentModel;

namespace MeldeVel.UI.Parceiros
{
    public enum FormularioOrigemEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Serasa Score")]
        SerasaScore = 1,
        [Description("Remessa de Dados Fiscais")]
        RemessaDadosFiscais = 2
    }
}
