/*
 * Handles three jobs for payment returns: checking whether an imported file was already
 * registered, cancelling validated returns, and querying returns, their occurrences and their
 * payment entries. Cancelling a list first rejects any return that is not Validado, then, inside
 * one transaction, resets each return's occurrences and sets the return back to Aberto. Queries
 * turn the filter object into a set of filter instances, pass them to the ObterPor overload and,
 * on request, fill the description fields. The filter instances are fields of the service whose
 * properties are overwritten on each query, so that state is shared by every call on the same
 * service instance.
 */
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Transactions;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        /// <summary>
        /// Builds an account object that carries only the contract's return layout code and bank
        /// code; every other property keeps its default.
        /// </summary>
        private ContaCorrente ObterInstanciaContaCorrente(ContratoBancarioDePagamento contratoPagamento)
        {
            return new ContaCorrente { LayoutDePagamento = contratoPagamento.CodigoDoLayoutDeRetorno, CodigoDoBanco = contratoPagamento.CodigoDoBanco };
        }
        /// <summary>
        /// Throws if a return for this file and contract is already stored; returns normally
        /// otherwise.
        /// </summary>
        private void ValidaSeExisteRetornoParaArquivo(FileInfo informacaoArquivo, ContratoBancarioDePagamento codigoDoContrato, string hashArquivo)
        {
            var nomeArquivo = informacaoArquivo.Name;
            // A null contract gives false here, so it takes the name-based check and queries with
            // contract code 0. When same-name imports are allowed, a duplicate needs the same
            // contract, name, creation time and content hash, so a file that reuses a name with
            // different content is accepted.
            if (codigoDoContrato?.PermitirImportarArquivosComMesmoNome ?? false)
            {
                if (_todosOsRetornoDePagamento.ExisteRetornoComMesmoHashECodigoDeContrato(codigoDoContrato.Codigo, nomeArquivo, informacaoArquivo.CreationTime, hashArquivo))
                    throw new Exception($"Arquivo {nomeArquivo} ja foi cadastrado para o contrato {codigoDoContrato.DescricaoComContaEBanco}");


            }
            else
            {
                // Without that permission, contract, file name and creation time alone mark a
                // duplicate, whatever the content.
                if (_todosOsRetornoDePagamento.ExisteRetornoComNomeDeArquivoECodigoDeContrato(codigoDoContrato?.Codigo ?? 0,
                                      nomeArquivo,
                                      informacaoArquivo.CreationTime))
                    throw new Exception($"Arquivo {nomeArquivo} ja foi cadastrado para o contrato {codigoDoContrato?.DescricaoComContaEBanco}");


            }



        }
        /// <summary>
        /// All returns are checked before any is changed. For example, with return 5 Validado and
        /// return 7 Aberto, the call throws "Retorno(s) [7] ..." and neither return is touched.
        /// </summary>
        public void Cancelar(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento)
        {


            var retornosComStatusDiferenteDeValidado = retornosDeOrdemDePagamento.Where(x => x.StatusEnum != StatusDoRetornoDeOrdemDePagamento.Validado)
                                                                                 .Select(x => x.Codigo)
                                                                                 .ToList();

            if (retornosComStatusDiferenteDeValidado.Count > 0)
            {
                var codigos = string.Join(",", retornosComStatusDiferenteDeValidado.Select(x => x));
                throw new Exception($"Retorno(s) [{codigos}] com status diferente de Validado, não permitidos para Cancelar validação!");
            }

            // Complete is reached only when every return was cancelled without an exception; a
            // failure on any return leaves the loop before it.
            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                foreach (var retorno in retornosDeOrdemDePagamento)
                {
                    Cancelar(retorno);
                }
                transacao.Complete();
            }


        }
        /// <summary>
        /// Clears the matched data on every occurrence of the return, saves those occurrences as
        /// one list, then reopens the return and saves it. Any exception is rethrown as a new one
        /// that carries the return code and the inner message.
        /// </summary>
        private void Cancelar(RetornoDeOrdemDePagamento retorno)
        {
            try
            {
                var ocorrencias = _todasAsOcorreceniasDeRetornoDePagamento.ObterTodasCodigoRetorno(retorno.Codigo);

                ocorrencias.ForEach(o =>
                {


                    // Resets the fields that link the occurrence to a boleto, contracts and a
                    // partner, and clears its identified and paid flags, so the occurrence is left
                    // without that matched data.
                    o.Boleto = 0;
                    o.TecId = 0;
                    o.NumeroDoBoleto = 0;
                    o.ContratoDestino = 0;
                    o.ContratoOrigem = 0;
                    o.ParceiroCodigo = null;
                    o.ParceiroNome = null;
                    o.Identificado = false;
                    o.Observacao = null;
                    o.Pago = false;
                });

                _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrencias);

                retorno.StatusEnum = StatusDoRetornoDeOrdemDePagamento.Aberto;
                // The creation date is overwritten with the moment of cancellation, together with
                // the user who ran the process.
                retorno.DataDeCriacao = DateTime.Now;
                retorno.UsuarioProcesso = ObterUsuarioDoProcesso();
                retorno.ErroDeProcessamento = false;

                _todosOsRetornoDePagamento.Atualizar(retorno);
            }
            catch (Exception ex)
            {
                throw new Exception($"Não foi possivel cancelar retorno {retorno.Codigo}" + "Detalhe: " + ex.Message);
            }
        }
        /// <summary>
        /// Filters, queries, then fills only the return descriptions when PreencherCombo is set.
        /// </summary>
        public List<RetornoDeOrdemDePagamento> ObterPor(FiltroRetornoDePagamento filtrosRetornoDePagamento)
        {
            IFiltraRetornoDeOrdemDePagamento[] filtros = ObterFiltros(filtrosRetornoDePagamento);

            var retornosDeOrdemDePagamento = ObterPor(filtros);

            PreencherCombos(filtrosRetornoDePagamento.PreencherCombo, retornosDeOrdemDePagamento);

            return retornosDeOrdemDePagamento;
        }
        /// <summary>
        /// Only criteria that are set become filters: a contract id above 0, a date other than
        /// MinValue, or at least one status. With nothing set the array is empty.
        /// </summary>
        private IFiltraRetornoDeOrdemDePagamento[] ObterFiltros(FiltroRetornoDePagamento filtrosRetornoDePagamento)
        {

            var filtros = new List<IFiltraRetornoDeOrdemDePagamento>();

            if (filtrosRetornoDePagamento.ContratoId > 0)
            {
                // The shared contract filter always receives a one-item list holding only this
                // contract id.
                _filtraRetornoDeOrdemDePagamentoPorContrato.ContratosCodigo = new List<int> { filtrosRetornoDePagamento.ContratoId };
                filtros.Add(_filtraRetornoDeOrdemDePagamentoPorContrato);
            }



            // A date left at MinValue is not written, so that bound keeps whatever value the
            // shared date filter already holds.
            if (filtrosRetornoDePagamento.dataDaOrdemIni != DateTime.MinValue)
                _filtraRetornoDeOrdemDePagamentoPorData.DataDeInicio =
                 filtrosRetornoDePagamento.dataDaOrdemIni;

            if (filtrosRetornoDePagamento.dataDaOrdemFim != DateTime.MinValue)
                _filtraRetornoDeOrdemDePagamentoPorData.DataDeTermino =
                 filtrosRetornoDePagamento.dataDaOrdemFim;

            // The date filter is added when either bound is given. For example, a start date set
            // with the end date at MinValue still adds it.
            if (filtrosRetornoDePagamento.dataDaOrdemIni != DateTime.MinValue
             || filtrosRetornoDePagamento.dataDaOrdemFim != DateTime.MinValue)

                filtros.Add(_filtraRetornoDeOrdemDePagamentoPorData);

            if (filtrosRetornoDePagamento.StatusIds.Any())
            {
                _filtraRetornoDeOrdemDePagamentoPorStatus.ListaDeStatus = filtrosRetornoDePagamento.StatusIds;
                filtros.Add(_filtraRetornoDeOrdemDePagamentoPorStatus);
            }


            return filtros.ToArray();
        }

        /// <summary>
        /// Loads every occurrence of the given return, with descriptions filled when preencherCombo
        /// is true.
        /// </summary>
        public List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterOcorrenciaDoRetornoDePagamento(int codigoDoRetorno, bool preencherCombo = false)
        {
            var ocorrencias = _todasAsOcorreceniasDeRetornoDePagamento.ObterTodasCodigoRetorno(codigoDoRetorno);

            PreencherCombosOcorrencias(preencherCombo, ocorrencias);

            return ocorrencias;
        }

        /// <summary>
        /// Loads the payment entries that match both the payment number and the return code. Null
        /// is passed for the returns, so only branch descriptions get filled.
        /// </summary>
        public List<LancamentoPagamento> ObterLancamentoPagamento(int numeroDoBoleto, int codigoDoRetorno, bool preencherCombo = false)
        {
            var lancamentosPagamento = _todosOsLancamentoPagamento.ObterTodosNumeroPagamentoECodigoRetorno(numeroDoBoleto, codigoDoRetorno);

            PreencherCombos(preencherCombo, null, lancamentosPagamento);

            return lancamentosPagamento;
        }

        /// <summary>
        /// Does nothing when the flag is false. Otherwise it loads all contracts and all branches
        /// once per call, even when only one of the lists is given.
        /// </summary>
        private void PreencherCombos(bool preencherCombo, List<RetornoDeOrdemDePagamento> retornos = null, List<LancamentoPagamento> lancamentosPagamento = null)
        {
            if (!preencherCombo)
            {
                return;
            }

            var contratos = _servicoDoContrato.ObterTodos();
            var filiais = _servicoDeFilial.ObterTodas();

            if (retornos is not null && retornos.Any())
            {
                retornos.ForEach(retorno =>
                {
                    // A contract code with no match yields " - ", because the null-conditional
                    // parts render as empty text. Contract 12 described as "Folha" yields "12 -
                    // Folha".
                    var contrato = contratos.FirstOrDefault(x => x.Codigo == retorno.CodigoDoContrato);

                    retorno.ContratoDescricao = $"{contrato?.Codigo} - {contrato?.Descricao}";
                    retorno.StatusDescricao = retorno.StatusEnum.GetDescription();
                });
            }

            if (lancamentosPagamento is not null && lancamentosPagamento.Any())
            {
                lancamentosPagamento.ForEach(lancamento =>
                {
                    var filial = filiais.FirstOrDefault(x => x.Codigo == lancamento.CodigoDaFilial);

                    lancamento.FilialDescricao = $"{filial?.Codigo} - {filial?.NomeDaEmpresa}";
                });
            }
        }

        /// <summary>
        /// Loads five lookup sets once per call and fills seven descriptions on each occurrence,
        /// each in the form "key - text".
        /// </summary>
        private void PreencherCombosOcorrencias(bool preencherCombo, List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrencias)
        {
            if (!preencherCombo)
            {
                return;
            }

            var situacoes = _todasAsSituacoesDoBoleto.ObterTodos();
            var contratos = _servicoDoContrato.ObterTodos();
            var formasDePagamentoRetorno = FormaDePagamentoRetorno.GetFormaDePagamentoRetorno().ToList();
            var filiais = _servicoDeFilial.ObterTodas();
            var meiosDePagamento = _todosOsTiposDeMeioDePgto.ObterTodos();

            if (ocorrencias is not null && ocorrencias.Any())
            {
                ocorrencias.ForEach(ocorrencia =>
                {
                    // The boleto situation set serves both lookups: once matched on the
                    // occurrence's status, once on its situation.
                    var status = situacoes.FirstOrDefault(x => x.Key == ocorrencia.Status);
                    var situacao = situacoes.FirstOrDefault(x => x.Key == ocorrencia.Situacao);
                    var contratoOrigem = contratos.FirstOrDefault(x => x.Codigo == ocorrencia.ContratoOrigem);
                    var contratoDestino = contratos.FirstOrDefault(x => x.Codigo == ocorrencia.ContratoDestino);
                    var formaDePagamento = formasDePagamentoRetorno.FirstOrDefault(x => x.Key == ocorrencia.FormaDePagamento);
                    var filial = filiais.FirstOrDefault(x => x.Codigo == ocorrencia.CodigoDaFilial);
                    // Compares the key's text form with the occurrence's payment type string, so
                    // the two must match exactly as text.
                    var tipoPagamentoDescricao = meiosDePagamento.FirstOrDefault(x => x.Key.ToString() == ocorrencia.TipoDePagamento);

                    ocorrencia.StatusDescricao = $"{status.Key} - {status.Value}";
                    ocorrencia.SituacaoDescricao = $"{situacao.Key} - {situacao.Value}";
                    ocorrencia.ContratoOrigemDescricao = $"{contratoOrigem?.Codigo} - {contratoOrigem?.Descricao}";
                    ocorrencia.ContratoDestinoDescricao = $"{contratoDestino?.Codigo} - {contratoDestino?.Descricao}";
                    ocorrencia.FormaDePagamentoDescricao = $"{formaDePagamento.Key} - {formaDePagamento.Value}";
                    ocorrencia.FilialDescricao = $"{filial?.Codigo} - {filial?.NomeDaEmpresa}";
                    ocorrencia.TipoDePagamentoDescricao = $"{tipoPagamentoDescricao.Key} - {tipoPagamentoDescricao.Value}";
                });
            }
        }

        /// <summary>
        /// When the boleto number is 0, it is filled from the payment found by the boleto code. If
        /// no payment is found, it stays 0. For example, number 0 with boleto 345 takes the BoeNum
        /// of the payment found for 345.
        /// </summary>
        private void PreencherNumeroDoBoletoSeVazio(OcorrenciaDoRetornoDeOrdemDePagamento o)
        {
            if (o.NumeroDoBoleto == Convert.ToInt32(0))
            {
                o.NumeroDoBoleto = _servicoDePagamento.ObterPor(o.Boleto)?.BoeNum ?? 0;
            }
        }
    }
}
