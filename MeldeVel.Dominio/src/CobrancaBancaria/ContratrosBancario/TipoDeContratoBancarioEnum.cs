/*
 * Kind of bank contract, Cobranca or Pagamento, with NaoDefinido as 0, the value an unset field of
 * this type holds.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public enum TipoDeContratoBancarioEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,
        [Description("Cobrança")]
        Cobranca = 1,
        [Description("Pagamento")]
        Pagamento = 2
    }
}
