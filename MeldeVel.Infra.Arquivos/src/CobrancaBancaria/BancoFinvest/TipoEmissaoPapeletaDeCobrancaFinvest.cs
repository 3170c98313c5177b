/*
 * Slip issuance modes whose Description texts give display labels: 1, the bank issues and
 * processes; 2, the client issues.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest
{
    public enum TipoEmissaoPapeletaDeCobrancaFinvest
    {
        [Description("Banco emite e processa o registro")]
        BancoEmiteEProcessa = 1,

        [Description("Cliente emite e o Banco somente processa o registro")]
        ClienteEmiteBancoProcessa = 2
    }
}
