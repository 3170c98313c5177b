/*
 * Slip kinds. The Description texts are display names, and 0 is the undefined default value.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public enum TiposDeMeioDePagamentoBoleto
    {
        [Description("Não Definido")]
        NaoDefinido = 0,
        [Description("Boleto Bancário")]
        BoletoBancario = 1,
        [Description("Boleto de Arrecadação")]
        BoletoDeArrecadacao = 2
    }
}
