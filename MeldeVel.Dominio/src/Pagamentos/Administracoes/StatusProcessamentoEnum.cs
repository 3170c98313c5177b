/*
 * Processing states with Portuguese descriptions; zero, the enum default, is NaoProcessado, so
 * unset values read as not processed.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public enum StatusProcessamentoEnum
    {
        [Description("Não processado")]
        NaoProcessado = 0,

        [Description("Processado")]
        Processado = 1,

        [Description("Erro")]
        Erro = 2
    }
}
