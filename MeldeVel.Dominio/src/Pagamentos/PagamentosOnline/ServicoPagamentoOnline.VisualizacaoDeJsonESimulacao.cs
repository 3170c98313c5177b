/*
 * Builds a preview of the JSON that online API payment would send for a selection of payments, and
 * supports simulated API runs. VisualizarJson checks that the selection comes from one API-enabled
 * contract and is entirely for sending or entirely for cancellation. It then turns the selections
 * into documents, loads the contract's settings into the shared _pagamentoOnline, numbers the
 * documents, splits them into batches and joins each batch's JSON. The simulation helpers set up
 * simulation on that same instance, absorb EnvioSimuladoException and copy the simulated request
 * back onto each payment. They also record an occurrence on the originating boleto or transfer in
 * one transaction.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.PagamentosOnline
{
   public partial class ServicoPagamentoOnline : IServicoPagamentoOnline
   {
      /// <summary>
      /// Delegates to ConsultarPagamentoComRetornoSimulado, passing the value from
      /// SemRetornosSimulados as the simulated returns and forwarding the progress callback
      /// unchanged.
      /// </summary>
      public List<PagamentoExcessao> ConsultarPagamento(List<PagamentoSelecao> pagamentos, Action<int, int, string> barraProgresso = null)
      {
         return this.ConsultarPagamentoComRetornoSimulado(pagamentos, ExtensoesDeSimulacaoDeApi.SemRetornosSimulados(), barraProgresso);
      }

      public string VisualizarJson(List<PagamentoSelecao> pagamentos)
      {
         // Validation comes first: the contract check and then the process check both throw before
         // any documents are built or _pagamentoOnline is changed.
         ContratoBancarioDePagamento contrato = this.ObterContratoParaVisualizacaoDeJson(pagamentos);
         string processo = ObterProcessoParaVisualizacaoDeJson(pagamentos);
         List<DocumentoPagamento> documentos = ObterDocumentosParaVisualizacaoDeJson(pagamentos, contrato, processo);

         // The shared instance is configured from the contract before sequencing and rendering, so
         // every batch below is produced with this contract's settings.
         this.ConfigurarPagamentoOnline(contrato, _servicoApiDePagamentoOnline.ObterPor(contrato.VersaoApi));
         PreencherSequencialParaVisualizacaoDeJson(documentos, contrato, processo);

         // Each batch is rendered with the operation of its first document. For sending, batches
         // are grouped by operation, so the first document stands for the whole batch; for
         // cancellation, each batch holds one document.
         return string.Join(SeparadorDeJsonDaVisualizacao, ObterLotesParaVisualizacaoDeJson(documentos, processo)
            .Select(lote => _pagamentoOnline.VisualizarJson(lote, ObterOperacao(lote.First(), processo))));
      }

      private ContratoBancarioDePagamento ObterContratoParaVisualizacaoDeJson(List<PagamentoSelecao> pagamentos)
      {
         // Selections from contracts 5, 5 and 7 give [5, 7], a count of 2, and the method throws.
         // An empty selection gives a count of 0 and throws too, so later steps never see an empty
         // list.
         List<int> contratos = pagamentos.Select(pagamento => pagamento.ContratoOrigem).Distinct().ToList();

         if (contratos.Count != 1)
            throw new Exception("Selecione pagamentos de um único contrato para visualizar o JSON.");

         // A contract number that isn't registered makes the lookup return null, which throws with
         // that number.
         ContratoBancarioDePagamento contrato = _servicoDoContrato.ObterPor(contratos[0], true) ?? throw new Exception($"Contrato de Nº [{contratos[0]}] não cadastrado");

         if (!contrato.PagamentoOnlineApi)
            throw new Exception($"Contrato [{contrato.Codigo} - {contrato.Descricao}] não configurado para pagamento online via API");

         return contrato;
      }

      private static string ObterProcessoParaVisualizacaoDeJson(List<PagamentoSelecao> pagamentos)
      {
         // Any payment whose situation is in neither allowed set is rejected first, and the
         // message names its situation description.
         PagamentoSelecao pagamentoNaoPermitido = pagamentos.FirstOrDefault(pagamento =>
            !SituacoesDeEnvioDaVisualizacao.Contains(pagamento.SituacaoEnum) && !SituacoesDeCancelamentoDaVisualizacao.Contains(pagamento.SituacaoEnum));

         if (pagamentoNaoPermitido != null)
            throw new Exception($"Documento com situação [{pagamentoNaoPermitido.SituacaoEnum.GetDescription()}] não permitida para visualizar o JSON de pagamento online por API");

         // A selection where every situation is allowed but mixes send and cancel situations falls
         // through both checks to the final exception.
         if (pagamentos.All(pagamento => SituacoesDeEnvioDaVisualizacao.Contains(pagamento.SituacaoEnum)))
            return ProcessoEnvio;

         if (pagamentos.All(pagamento => SituacoesDeCancelamentoDaVisualizacao.Contains(pagamento.SituacaoEnum)))
            return ProcessoCancelamento;

         throw new Exception("Selecione só pagamentos para envio (Gerado ou Rejeitado) ou só pagamentos para cancelamento (Agendado ou Aguardando Aprovação) para visualizar o JSON.");
      }

      private List<DocumentoPagamento> ObterDocumentosParaVisualizacaoDeJson(List<PagamentoSelecao> pagamentos, ContratoBancarioDePagamento contrato, string processo)
      {
         // For sending, the selections are reloaded through ObterPagamentoSelecaoDoBanco; for
         // cancellation, the given selections are used as they are.
         List<PagamentoSelecao> pagamentosDoContrato = processo == ProcessoEnvio ? this.ObterPagamentoSelecaoDoBanco(pagamentos) : pagamentos;
         // Only non-empty card codes are kept, each once, for the partner lookup with the
         // contract's address type.
         List<string> cardCodes = pagamentosDoContrato.Where(p => !string.IsNullOrEmpty(p.CardCode)).Select(p => p.CardCode).Distinct().ToList();
         List<Parceiro> parceiros = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(contrato.TipoDeEnderecoEnum, cardCodes);

         var (documentos, erros) = this.ConverPagamentoSelecaoEmDocumentoPagamento(pagamentosDoContrato, parceiros, contrato, processo);
         // Only the first conversion error is reported, and any error stops the whole preview.
         PagamentoExcessao erro = erros.FirstOrDefault();

         if (erro != null)
            throw new Exception(erro.MensagemErro);

         return documentos;
      }

      private void PreencherSequencialParaVisualizacaoDeJson(List<DocumentoPagamento> documentos, ContratoBancarioDePagamento contrato, string processo)
      {
         // Cancellation starts from the contract's own counter. Sending starts from the stored
         // sequence for the contract's first authentication key, or 0 when none exists. With a
         // start of 41 and three documents, the numbers become 42, 43 and 44. No new value is
         // written back to either counter here.
         int sequencialAtual = processo == ProcessoCancelamento
            ? contrato.SequencialPagamentoOnline
            : _todasAsSequencialApiPagamentoOnline.ObterPor(contrato.ChaveAutenticacao1Api)?.Sequencial ?? 0;

         documentos.Select((documento, posicao) => new { documento, posicao })
                   .ToList().ForEach(item => item.documento.SequencialPagamentoOnline = sequencialAtual + item.posicao + 1);
      }

      private IEnumerable<List<DocumentoPagamento>> ObterLotesParaVisualizacaoDeJson(List<DocumentoPagamento> documentos, string processo)
      {
         // For sending, documents with two distinct operations yield two batches; for
         // cancellation, each document is sent separately.
         return processo == ProcessoCancelamento
            ? documentos.Select(documento => new List<DocumentoPagamento> { documento })
            : documentos.GroupBy(documento => ObterOperacao(documento, processo)).Select(grupo => grupo.ToList());
      }

      private void ConfigurarPagamentoOnline(ContratoBancarioDePagamento contrato, IPagamentoOnlineApi apiRegistro)
      {
         // Token, refresh token, keys, URLs, environment and layout come from the contract; only
         // the bank code comes from the API registry entry.
         _pagamentoOnline.Token = contrato.TokenApi;
         _pagamentoOnline.RefreshToken = contrato.RefreshTokenApi;
         _pagamentoOnline.BancoCodigo = apiRegistro.BancoCodigo;
         _pagamentoOnline.ChaveAutenticacao1 = contrato.ChaveAutenticacao1Api;
         _pagamentoOnline.ChaveAutenticacao2 = contrato.ChaveAutenticacao2Api;
         _pagamentoOnline.ChaveAutenticacao3 = contrato.ChaveAutenticacao3Api;
         _pagamentoOnline.CodigoApi = contrato.VersaoApi;
         // The stored validity is converted with To<DateTime>, and the environment below is cast
         // to EnumTipoAmbienteProcessoApi.
         _pagamentoOnline.ValidadeToken = contrato.ValidadeTokenApi.To<DateTime>();
         _pagamentoOnline.WsUriRegistro = contrato.UrlProcessoApi;
         _pagamentoOnline.WsUriToken = contrato.UrlTokenApi;
         _pagamentoOnline.TipoDeAmbiente = (EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi;
         _pagamentoOnline.LayoutCodigo = contrato.CodigoDoLayoutDaRemessa;

         // Called after all fields are set, so it sees the fully configured instance.
         this.PreencherParametroApiCasoNecessario(contrato);
      }

      /// <summary>
      /// Simulation is considered active whenever _pagamentoOnline.Simulacao has been set.
      /// </summary>
      private bool EmSimulacaoDeApi => _pagamentoOnline.Simulacao != null;

      private bool ConfigurarSimulacaoDeEnvioSeNecessario(ContratoBancarioDePagamento contrato)
      {
         return _pagamentoOnline.ConfigurarSimulacaoDeEnvioDeApi((EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi, _informacoesAmbiente);
      }

      private bool ConfigurarSimulacaoDoProcessoSeNecessario(ContratoBancarioDePagamento contrato, List<string> retornosSimulados, string processo)
      {
         // Consultation uses API simulation with the simulated returns and the simulation folder
         // from the contract's return directory; every other process uses send simulation.
         return processo == ProcessoConsulta
            ? this.ConfigurarSimulacaoDeApiSeNecessario(contrato, retornosSimulados)
            : this.ConfigurarSimulacaoDeEnvioSeNecessario(contrato);
      }

      private void ProcessarEnvioNoWebService(List<DocumentoPagamento> documentos, EnumTipoProcessoWebService operacao)
      {
         try
         {
            // The typed documents are cast to IDocument for the web service call.
            _pagamentoOnline.ProcessarNoWebService(documentos.Cast<IDocumento>().ToList(), operacao);
         }
         catch (EnvioSimuladoException)
         {
            // Only EnvioSimuladoException is absorbed: each document receives a fixed return
            // message, and any other exception propagates.
            documentos.ForEach(documento => documento.JsonRetornoApi = "Simulação de API: envio interrompido antes da comunicação com o banco. JSON gerado registrado.");
         }
      }

      private bool ConfigurarSimulacaoDeApiSeNecessario(ContratoBancarioDePagamento contrato, List<string> retornosSimulados)
      {
         return _pagamentoOnline.ConfigurarSimulacaoDeApi((EnumTipoAmbienteProcessoApi)contrato.TipoAmbienteApi, _informacoesAmbiente, retornosSimulados, PastaDeSimulacaoDeApi.Obter(contrato.DiretorioPadraoDoDeRetorno));
      }

      private PagamentoSelecao PrepararPagamentoDoEnvioSimulado(DocumentoPagamento documento)
      {
         // The cast assumes DocumentoOrigem holds a PagamentoSelecao, and the JSON fields are
         // written onto that original object.
         PagamentoSelecao pagamento = (PagamentoSelecao)documento.DocumentoOrigem;

         // When the simulation yields no request, the document's own sent JSON is kept.
         pagamento.JsonEnviadoNaApi = _pagamentoOnline.Simulacao.RetirarUltimaRequisicaoEnviada() ?? documento.JsonEnviadoNaApi;
         pagamento.JsonRetornoApi = documento.JsonRetornoApi;

         return pagamento;
      }

      private List<PagamentoSelecao> PrepararPagamentosDoLoteSimulado(List<DocumentoPagamento> documentos)
      {
         // The request is taken once for the whole batch, and that one JSON is assigned to every
         // payment in it.
         string jsonDoLote = _pagamentoOnline.Simulacao.RetirarUltimaRequisicaoEnviada();

         return documentos.Select(documento =>
         {
            PagamentoSelecao pagamento = (PagamentoSelecao)documento.DocumentoOrigem;

            pagamento.JsonEnviadoNaApi = jsonDoLote ?? documento.JsonEnviadoNaApi;
            pagamento.JsonRetornoApi = documento.JsonRetornoApi;

            return pagamento;
         }).ToList();
      }

      private static string ObterOcorrenciaDaSimulacao(string processo)
      {
         // Consultation gets a fixed message; other processes get a message that names the
         // process.
         return processo == ProcessoConsulta
            ? "Simulação de API: consulta processada com JSON de retorno simulado, sem comunicação com o banco. Alterações desta consulta vieram do retorno simulado."
            : $"Simulação de API: {processo} de pagamento online por API não enviado ao banco. JSON gerado registrado e situação não alterada.";
      }

      private void GerarOcorrenciaDoEnvioSimulado(List<PagamentoSelecao> pagamentosDoEnvioSimulado, string processo)
      {
         // An empty list returns before any transaction is opened.
         if (!pagamentosDoEnvioSimulado.Any())
            return;

         string ocorrencia = ObterOcorrenciaDaSimulacao(processo);

         // Each payment lands in at most one list. A boleto key above zero wins, then a transfer
         // between accounts, then a transfer to a client; a payment with none of these gets no
         // occurrence.
         List<Boleto> boletos = pagamentosDoEnvioSimulado.Where(p => p.BoletoOrigem?.BoeKey > 0)
            .Select(p => PreencherOcorrencia(p.BoletoOrigem, ocorrencia, p.JsonEnviadoNaApi, p.JsonRetornoApi)).ToList();

         List<TransferenciaEntreConta> transferencias = pagamentosDoEnvioSimulado.Where(p => !(p.BoletoOrigem?.BoeKey > 0) && p.TransferenciaOrigem?.Id > 0)
            .Select(p => PreencherOcorrenciaTransferencia(p.TransferenciaOrigem, ocorrencia, p.JsonEnviadoNaApi, p.JsonRetornoApi)).ToList();

         List<TransferenciaParaCliente> transferenciasParaCliente = pagamentosDoEnvioSimulado.Where(p => !(p.BoletoOrigem?.BoeKey > 0) && !(p.TransferenciaOrigem?.Id > 0) && p.TransferenciaClienteOrigem?.Id > 0)
            .Select(p => PreencherOcorrenciaTransferenciaCliente(p.TransferenciaClienteOrigem, ocorrencia, p.JsonEnviadoNaApi, p.JsonRetornoApi)).ToList();

         // All three inclusions run inside one transaction control, and Complete is reached only
         // when none of them throws.
         using (IControleDeTransacao controle = _controleDeTransacao.Crie())
         {
            if (boletos.Any()) _servicoDePagamento.IncluirOcorreciaNoPagamento(boletos);
            if (transferencias.Any()) _servicoDePagamento.IncluirOcorreciaNoPagamento(transferencias);
            if (transferenciasParaCliente.Any()) _servicoDePagamento.IncluirOcorreciaNoPagamento(transferenciasParaCliente);
            controle.Complete();
         }
      }
   }
}
