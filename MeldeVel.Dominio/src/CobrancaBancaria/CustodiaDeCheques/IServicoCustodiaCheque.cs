/*
 * Service contract for custodied cheques. It covers lookups by code, by remittance or by filter,
 * saving, status changes with optional history, cancellation with a reason, reversal of custodied
 * cheques, and writing and reading occurrences. It also builds DocumentoCobranca lists from a
 * contract, a collection account and cheques. Two members take an EmpresaLocal that defaults to
 * null, so callers may omit it.
 */
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques
{
    /// <summary>
    /// AtualizarStatusCheques by default writes history with a fixed manual-update message and
    /// flags the change as manual. A caller that wants neither must pass gerarHistorico or
    /// ehAtualizacaoManual explicitly. EstornarChequeCustodiado defaults processo to "Manual" and
    /// takes an optional launch date.
    /// </summary>
    public interface IServicoCustodiaCheque
    {
        // Obter 
        List<CustodiaDeCheque> ObterPor(List<int> codigos);
        /// <summary>
        /// Single-code lookup that returns one cheque; the overload above takes many codes and
        /// returns a list.
        /// </summary>
        CustodiaDeCheque ObterPor(int codigo);
        /// <summary>
        /// Pairs a remittance id with one status. The repository offers the same pair of arguments
        /// as ObterTodosPor.
        /// </summary>
        List<CustodiaDeCheque> ObterPor(int remessaId, CustodiaDeChequeStatusEnum statusEnum);
        /// <summary>
        /// Takes the FiltroCustodiaDeCheque class. The repository's ObterPor instead takes any
        /// number of IFiltraCustodiaDeCheque instances.
        /// </summary>
        List<CustodiaDeCheque> ObterPor(FiltroCustodiaDeCheque filtroCustodiaDeCheque);

        // Salvar
        void Salvar(List<CustodiaDeCheque> custodiaDeCheques);

        // Consultar Cheque 
        List<CustodiaDeCheque> ObterEmAbertosPor(EmpresaLocal empresaLocal = null);

        // Lançar ocorrencia
        void GerarOcorrencia(List<CustodiaDeCheque> custodiaDeCheques, string mensagem);

        // Atualizar Status
        void AtualizarStatusCheques(List<CustodiaDeCheque> custodiaDeCheques, CustodiaDeChequeStatusEnum statusEnum, bool gerarHistorico = true, string mensagemHistorico = "Atualização manual do Status do Cheque", bool ehAtualizacaoManual = true);

        // Cancelar cheque
        void CancelarCheque(List<CustodiaDeCheque> custodiaDeCheques, string motivo);

        // Estornar Cheque
        List<CustodiaDeCheque> EstornarChequeCustodiado(List<CustodiaDeCheque> custodiaDeCheques, string processo = "Manual", DateTime? dataLancamento = null);

        // Obtem ocorrencia 
        List<CustodiaDeChequeOcorrencia> ObterOcorrenciaPor(int custodiaDeChequeId);

        /// <summary>
        /// The contract and account are required. empresaLocal defaults to null and ehRemessa to
        /// false.
        /// </summary>
        List<DocumentoCobranca> ObterDocumentosDeCobranca(ContratoBancario contrato, IContaCorrenteCobranca contaCorrente, List<CustodiaDeCheque> custodiaDeCheques, EmpresaLocal empresaLocal = null, bool ehRemessa = false);

        /// <summary>
        /// Returns Banco entries, not contracts or cheques.
        /// </summary>
        List<Banco> ObterBancosLayoutCheque();

        // Atualizar Custodia do Cheque
        void AtualizarCamposRetornoCustodiaCheque(CustodiaDeCheque custodiaDeCheques);
    }
}
