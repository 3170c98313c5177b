/*
 * Declares inclusion of a ContaAPagarBoletoSap under a bank payment contract, returning an int,
 * and cancellation by id; the EmpresaLocal argument is optional and defaults to null.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
public interface ITodasAsContasAPagar
{
    int Incluir(ContaAPagarBoletoSap contaAPagarBoletoSap, ContratoBancarioDePagamento contrato);

    void Cancelar(int contaPagarId, EmpresaLocal? empresaLocal = null);
}
