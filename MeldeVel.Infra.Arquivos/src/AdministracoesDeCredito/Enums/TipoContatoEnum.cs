/*
 * Kinds of contact (landline, mobile or e-mail); an unset field reads as NaoDefinido.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum TipoContatoEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,
        [Description("Fixo")]
        Fixo = 1,
        [Description("Celular")]
        Celular = 2,
        [Description("E-Mail")]
        Email = 3
    }
}
