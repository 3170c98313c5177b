/*
 * Gathers what a payment receipt needs: company name, receipt file path, the receipt data, the
 * partner, and slots for a slip, a transfer to a customer and a transfer between accounts. Nothing
 * here requires any of them to be set.
 */
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;

namespace MeldeVel.Dominio.Pagamentos.Comprovante
{
    public class PagamentoComprovante
    {
        public string NomeEmpresa { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto Boleto { get; set; }
        public string CaminhoComprovante { get; set; }
        public ComprovantePagamento ComprovantePagamento { get; set; }
        public Parceiro Parceiro { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.TransferenciaParaCliente TransferenciaParaCliente { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.TransferenciaEntreConta TransferenciaEntreContas { get; set; }
    }
}
