/*
 * Lists the received-charge title types: Boleto 1, BoleCode 2 and PixComVencimento 3, with no
 * member at 0.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public enum TipoDeTituloDoEncargoEnum
    {
        [Description("Boleto")]
        Boleto = 1,
        [Description("BoleCode")]
        BoleCode = 2,
        [Description("PIX com Vencimento")]
        PixComVencimento = 3
    }
}
