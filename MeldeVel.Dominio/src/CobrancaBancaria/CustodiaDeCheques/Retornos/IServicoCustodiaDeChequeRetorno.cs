/*
 * Service contract for cheque-custody returns. It adds a return from a named file under a
 * contract, validates and processes it, cancels a validation, removes it, and reads its
 * occurrences and accounting entries. It also imports returns for a contract and company.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    public interface IServicoCustodiaDeChequeRetorno
    {
        List<CustodiaDeChequeRetornoOcorrencia> ObterOcorrencias(int retornoId);

        //Obter 
        List<CustodiaDeChequeRetorno> ObterPor(FiltroCustodiaDeChequeRetorno filtro);
        void AdicionarRetorno(ContratoBancario contratoBancario, string nomeDoArquivo, Action<int, int, string> barraDeProgresso = null);
        void Remover(CustodiaDeChequeRetorno retorno);
        void CancelarValidacao(CustodiaDeChequeRetorno retorno);

        /// <summary>
        /// Validation and processing are separate calls. Each takes an optional progress callback
        /// of two integers and a message.
        /// </summary>
        void ValidarRetorno(CustodiaDeChequeRetorno retorno, Action<int, int, string> barraDeProgresso = null);
        void ProcessarRetorno(CustodiaDeChequeRetorno retorno, Action<int, int, string> barraDeProgresso = null);

        CustodiaDeChequeRetorno ObterPor(int retornoId);
        void Atualizar(CustodiaDeChequeRetorno retornoCobranca);
        void AtualizarOcorrencias(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias);

        /// <summary>
        /// Besides the progress callback, takes an optional error-log callback that receives a
        /// message string.
        /// </summary>
        void ImportacaoRetorno(ContratoBancario contratoBancario, EmpresaLocal empresaLocal, Action<string> logDeErroServico = null, Action<int, int, string> barraDeProgresso = null);

        List<CustodiaDeChequeRetornoLancamento> ObterLancamentoContabil(int retornoId);
    }
}
