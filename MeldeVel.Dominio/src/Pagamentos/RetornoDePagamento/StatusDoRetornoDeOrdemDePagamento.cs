using System;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    /// <summary>
    /// Enum que enumera os status de um retorno de ordem de pagamento.
    /// </summary>
    public enum StatusDoRetornoDeOrdemDePagamento
    {
        /// <summary>
        /// Zero is the default value of the enum, so a status never set reads as NaoInformado.
        /// </summary>
        NaoInformado = 0,
        Aberto = 1,
        Validado = 2,
        Processado = 3,
        PagoEConciliado = 4,
        NaoIdentificado = 5,
        Bloqueado = 6
    }
}
