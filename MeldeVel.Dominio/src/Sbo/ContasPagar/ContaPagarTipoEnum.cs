/*
 * Lists three kinds of accounts payable, numbered from 0, with Description attributes supplying
 * Portuguese display text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Sbo.ContasPagar
{
    public enum ContaPagarTipoEnum
    {
        [Description("Contas a Pagar de Cliente")]
        ContaPagarCliente = 0,
        [Description("Contas a Pagar por Conta")]
        ContaPagarConta = 1,
        [Description("Contas a Pagar de Fornecedor")]
        ContaPagarFornecedor = 2,
    }
}
