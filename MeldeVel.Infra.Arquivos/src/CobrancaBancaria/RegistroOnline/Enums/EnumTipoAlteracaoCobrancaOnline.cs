/*
 * Kinds of change to an online-registered charge, with display text; values run 0 to 3, and 0,
 * NaoInformado, is the default.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums
{
    public enum EnumTipoAlteracaoCobrancaOnline
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Alteração de Vencimento")]
        AlteracaoVencimento = 1,

        [Description("Pedido de Baixa / Cancelamento")]
        PedidoDeBaixa = 2,

        [Description("Consulta")]
        Consulta = 3
    }
}
