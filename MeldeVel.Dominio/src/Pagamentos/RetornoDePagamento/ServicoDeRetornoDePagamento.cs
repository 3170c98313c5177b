/*
 * Lists, deletes and validates payment return records, whose occurrence lines come back from the
 * bank for earlier payment orders. Deletion and validation accept only returns in the Aberto
 * status and reject the whole batch if any item is in another status. Validation fetches
 * contracts, occurrence lines and bank configurations once for the whole list, then processes each
 * return in code order inside one transaction. For each return, three updaters run in sequence on
 * the same occurrence list, and the return and its lines are then saved. ChamadoPeloServico
 * decides which user name is stamped on each validated return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    public partial class ServicoDeRetornoDePagamento : IServicoDeRetornoDePagamento
    {
        private readonly ITodosOsRetornoDePagamento _todosOsRetornoDePagamento;
        private readonly ITodasAsOcorrenciasDeRetornoDePagamento _todasAsOcorreceniasDeRetornoDePagamento;
        private readonly ITodasAsOcorrenciasDeRetorno _todasAsOcorrenciasDeRetorno;
        private readonly ITodasAsTransacoesDeStatusDeBaixa _todasAsTransacoesDeStatusDeBaixa;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly ITodasTransferenciaEntreConta _todasTransferenciaEntreConta;
        private readonly IFiltraTransferenciaEntreContaPorIds _filtraTransferenciaEntreContaPorIds;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private ContaCorrente _contaCorrente;
        private readonly ITodosOsPagamento _todosOsPagamento;
        private readonly IServicoComprovanteDePagamento _servicoComprovanteDePagamento;
        private readonly ServicoDeConfiguracaoDosBancos _servicoDeConfiguracaoDosBancos;
        private const int NumeroQuinze = 15;
        private const int TamamhoLogProcessamento = 2000;
        /// <summary>
        /// When true, validated returns record "SERVICO - " plus the machine name instead of the
        /// connected user's name; set it before calling Validar.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentosContabil;
        private readonly ITodosOsLancamentoPagamento _todosOsLancamentoPagamento;
        private readonly IFiltraRetornoDeOrdemDePagamentoPorContrato _filtraRetornoDeOrdemDePagamentoPorContrato;
        private readonly IFiltraRetornoDeOrdemDePagamentoPorData _filtraRetornoDeOrdemDePagamentoPorData;
        private readonly IFiltraRetornoDeOrdemDePagamentoPorStatus _filtraRetornoDeOrdemDePagamentoPorStatus;

        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly ITodasAsSituacoesDoBoleto _todasAsSituacoesDoBoleto;
        private readonly ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioDePgto;
        private readonly ITodasAsContasAPagar _todasAsContasAPagar;
        private readonly IValidadorDeLicenca _validadorDeLicenca;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IServicoDeAutorizacaoDePeriodoContabil _servicoDeAutorizacaoDePeriodoContabil;
        /// <summary>
        /// Captured once in the constructor, so one instance always stamps the same interactive
        /// user.
        /// </summary>
        private readonly string _userName;
        private readonly Parametro _parametrosPagamento;
        private readonly BeldeLorNovaYorkLayout _beldeLorNovaYorkLayout;

        /// <summary>
        /// Only stores the dependencies, except that it reads the user name and payment parameters
        /// immediately and builds the layout object itself rather than receiving it.
        /// </summary>
        public ServicoDeRetornoDePagamento(ITodosOsRetornoDePagamento todosOsRetornoDePagamento,
            ITodasAsOcorrenciasDeRetornoDePagamento asOcorrenciasDeRetorno,
            ITodasAsOcorrenciasDeRetorno todasAsOcorrenciasDeRetorno,
            ITodasAsTransacoesDeStatusDeBaixa todasAsTransacoesDeStatusDeBaixa,
            IUsuarioConectado usuario, IServicoDePagamento servicoDePagamento,
            IControleDeTransacao controleDeTransacao,
            ITodosOsContratos todosOsContratos,
            IServicoDoContrato servicoDoContrato,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            ITodasTransferenciaEntreConta todasTransferenciaEntreConta,
            IFiltraTransferenciaEntreContaPorIds filtraTransferenciaEntreContaPorIds,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            ITodosOsPagamento todosOsPagamento, IServicoComprovanteDePagamento servicoComprovanteDePagamento,
            ServicoDeConfiguracaoDosBancos servicoDeConfiguracaoDosBancos, IInformacoesAmbiente informacoesAmbiente,
            ITodosOsParametros todosOsParametros,
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
            ITodosOsLancamentoPagamento todosOsLancamentoPagamento,
            IFiltraRetornoDeOrdemDePagamentoPorContrato filtraRetornoDeOrdemDePagamentoPorContrato,
            IFiltraRetornoDeOrdemDePagamentoPorData filtraRetornoDeOrdemDePagamentoPorData,
            IFiltraRetornoDeOrdemDePagamentoPorStatus filtraRetornoDeOrdemDePagamentoPorStatus,
            IServicoDeFilial servicoDeFilial,
            ITodasAsSituacoesDoBoleto todasAsSituacoesDoBoleto,
            ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioDePgto,
            ITodasAsContasAPagar todasAsContasAPagar,
            IValidadorDeLicenca validadorDeLicenca,
            IEmpresaDoSapConectada empresaDoSapConectada,
            IServicoDeAutorizacaoDePeriodoContabil servicoDeAutorizacaoDePeriodoContabil)
        {
            _todosOsRetornoDePagamento = todosOsRetornoDePagamento;
            _todasAsOcorreceniasDeRetornoDePagamento = asOcorrenciasDeRetorno;
            _todasAsOcorrenciasDeRetorno = todasAsOcorrenciasDeRetorno;
            _todasAsTransacoesDeStatusDeBaixa = todasAsTransacoesDeStatusDeBaixa;
            _servicoDePagamento = servicoDePagamento;
            _controleDeTransacao = controleDeTransacao;
            _todosOsContratos = todosOsContratos;
            _servicoDoContrato = servicoDoContrato;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _todasTransferenciaEntreConta = todasTransferenciaEntreConta;
            _filtraTransferenciaEntreContaPorIds = filtraTransferenciaEntreContaPorIds;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _todosOsPagamento = todosOsPagamento;
            _servicoComprovanteDePagamento = servicoComprovanteDePagamento;
            _servicoDeConfiguracaoDosBancos = servicoDeConfiguracaoDosBancos;
            _userName = usuario.UserName;
            // Falls back to an empty Parametro when the repository returns null, so the field is
            // never null.
            _parametrosPagamento = todosOsParametros.Obter() ?? new Parametro();
            _informacoesAmbiente = informacoesAmbiente;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _todosOsLancamentosContabil = todosOsLancamentoContabilDoSap;
            _todosOsLancamentoPagamento = todosOsLancamentoPagamento;
            _filtraRetornoDeOrdemDePagamentoPorContrato = filtraRetornoDeOrdemDePagamentoPorContrato;
            _filtraRetornoDeOrdemDePagamentoPorData = filtraRetornoDeOrdemDePagamentoPorData;
            _filtraRetornoDeOrdemDePagamentoPorStatus = filtraRetornoDeOrdemDePagamentoPorStatus;
            _servicoDeFilial = servicoDeFilial;
            _todasAsSituacoesDoBoleto = todasAsSituacoesDoBoleto;
            _todosOsTiposDeMeioDePgto = todosOsTiposDeMeioDePgto;
            _todasAsContasAPagar = todasAsContasAPagar;
            _validadorDeLicenca = validadorDeLicenca;
            _empresaDoSapConectada = empresaDoSapConectada;
            _servicoDeAutorizacaoDePeriodoContabil = servicoDeAutorizacaoDePeriodoContabil;
            _beldeLorNovaYorkLayout = new BeldeLorNovaYorkLayout();
        }

        /// <summary>
        /// Passes the filters straight to the repository; no filtering or status check happens
        /// here.
        /// </summary>
        public List<RetornoDeOrdemDePagamento> ObterPor(params IFiltraRetornoDeOrdemDePagamento[] filtros)
        {
            return _todosOsRetornoDePagamento.ObterPor(filtros);
        }

        /// <summary>
        /// All or nothing: one non-open return aborts the call before any deletion is attempted.
        /// </summary>
        public void Remover(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento)
        {
            // Collects the codes of non-open returns. For example, if returns 7 and 9 are
            // Validado, the exception message lists "[7,9]".
            List<int> identificadores = retornosDeOrdemDePagamento
                .Where(x => x.StatusEnum != StatusDoRetornoDeOrdemDePagamento.Aberto)
                .Select(x => x.Codigo).ToList();
            // The int count is compared with decimal zero, which is the same as checking that at
            // least one non-open return was found.
            if (identificadores.Count > decimal.Zero)
            {
                string identificadoresFormatados = String.Join(",", identificadores.Select(x => x));
                throw new Exception(
                    "Retorno(s) [" + identificadoresFormatados +
                    "] com status diferente de Aberto, não permitidos para exclusão!");
            }

            using (IControleDeTransacao controleDeTransacao = _controleDeTransacao.Crie())
            {
                // After the check above every item is Aberto, so this selects every code in the
                // input list.
                List<int> codigosRetornoDeOrdemDePagamento = retornosDeOrdemDePagamento
                    .Where(x => x.StatusEnum == StatusDoRetornoDeOrdemDePagamento.Aberto)
                    .Select(x => x.Codigo).ToList();
                // Occurrence lines point to their return through RetornoPagamento_Id, so they are
                // removed before the returns themselves; both removals share one transaction.
                _todasAsOcorreceniasDeRetornoDePagamento.RemoverTodos(codigosRetornoDeOrdemDePagamento.ToArray());
                _todosOsRetornoDePagamento.Remover(codigosRetornoDeOrdemDePagamento.ToArray());
                // Complete is reached only when both removals finish without throwing.
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Entry point for validation; it rejects the batch on any non-open return, loads shared
        /// data once, then validates each return in turn.
        /// </summary>
        public void Validar(List<RetornoDeOrdemDePagamento> retornosDeOrdemDePagamento,
            Action<string, object> logDeErro = null)
        {
            List<int> identificadores = retornosDeOrdemDePagamento
                .Where(x => x.StatusEnum != StatusDoRetornoDeOrdemDePagamento.Aberto)
                .Select(x => x.Codigo).ToList();
            if (identificadores.Count > decimal.Zero)
            {
                string identificadoresFormatados = String.Join(",", identificadores.Select(x => x));
                string mensagem = "Retorno(s) [" + identificadoresFormatados +
                                  "] com status diferente de Aberto, não permitidos para validação!";
                throw new Exception(mensagem);
            }

            // Distinct contract codes keep the lookup to one query; contracts the repository does
            // not return are later replaced by an empty instance.
            int[] idsContratos = retornosDeOrdemDePagamento.Select(x => x.CodigoDoContrato).Distinct().ToArray();
            List<ContratoBancarioDePagamento> contratos = _todosOsContratos.ObterPor(idsContratos);

            List<int> codigosDosRetornos = retornosDeOrdemDePagamento.Select(x => x.Codigo).Distinct().ToList();
            // Lines for every return in the batch are loaded together and split per return inside
            // the private Validar.
            List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDosRetornos =
                _todasAsOcorreceniasDeRetornoDePagamento.ObterTodasCodigosRetornos(codigosDosRetornos);


            // Bank codes come only from contracts that were found, so a return with an unknown
            // contract gets no bank configuration either.
            List<string> codigoDosBancos = contratos.Select(x => x.CodigoDoBanco).Distinct().ToList();
            List<ConfiguracaoDeBanco> configuracoesDeBancos = _servicoDeConfiguracaoDosBancos.ObterPor(
                codigoDosBancos);

            using (IControleDeTransacao controleDeTransacao = _controleDeTransacao.Crie())
            {
                // Returns are handled in ascending code order. The first one that throws ends the
                // loop, so Complete below is not reached for the batch.
                foreach (RetornoDeOrdemDePagamento retornoDeOrdemDePagamento in retornosDeOrdemDePagamento
                    .OrderBy(r => r.Codigo))
                {
                    Validar(retornoDeOrdemDePagamento, contratos, ocorrenciasDosRetornos,
                        configuracoesDeBancos);
                }

                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// An unknown contract or bank configuration falls back to an empty instance instead of
        /// throwing; the bank's has no occurrences, so an identified occurrence stops on the
        /// message that asks for the bank's occurrence to be configured.
        /// </summary>
        private void Validar(RetornoDeOrdemDePagamento retorno, List<ContratoBancarioDePagamento> contratos,
            List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDosRetornos,
            List<ConfiguracaoDeBanco> configuracoesDeBancos)
        {
            // Any failure inside is re-thrown with the return's code added to the message.
            try
            {
                ContratoBancarioDePagamento contrato = contratos.FirstOrDefault(c => c.Codigo == retorno.CodigoDoContrato) ??
                                                       new ContratoBancarioDePagamento();
                List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno = ocorrenciasDosRetornos.Where(c =>
                    c.RetornoPagamento_Id == retorno.Codigo).ToList();
                ConfiguracaoDeBanco configuracaoBanco = configuracoesDeBancos.FirstOrDefault(c =>
                    c.CodigoDoBanco == contrato.CodigoDoBanco) ?? new ConfiguracaoDeBanco { Ocorrencias = new List<OcorrenciaDeRetorno>() };
                // Keeps only the bank's occurrence definitions for the contract's return layout; a
                // definition for another layout never matches.
                List<OcorrenciaDeRetorno> ocorrenciasDeRetorno = configuracaoBanco.Ocorrencias.Where(x => x.Layout == contrato.CodigoDoLayoutDeRetorno).ToList();

                // The three updaters change the shared ocorrenciasDoRetorno items in place, and
                // those changes are what AtualizarLista saves below.
                AtualizaOcorrenciaDeRetornoDeBoleto(ocorrenciasDoRetorno, ocorrenciasDeRetorno, contrato, configuracaoBanco);
                AtualizaOcorrenciaDeRetornoDeTransferenciaEntreContas(ocorrenciasDoRetorno, ocorrenciasDeRetorno, configuracaoBanco);
                AtualizaOcorrenciaDeRetornoDeTransferenciaParaCliente(ocorrenciasDoRetorno, ocorrenciasDeRetorno, configuracaoBanco);

                // Reaching this point means no updater threw. Clearing the error flag and
                // resetting the attempt counter marks a clean validation.
                retorno.StatusEnum = StatusDoRetornoDeOrdemDePagamento.Validado;
                retorno.UsuarioProcesso = ObterUsuarioDoProcesso();
                retorno.ErroDeProcessamento = false;
                retorno.NrTentativaProcessamento = 0;


                // The return is saved before its occurrence lines, both within the caller's
                // transaction.
                _todosOsRetornoDePagamento.Atualizar(retorno);
                _todasAsOcorreceniasDeRetornoDePagamento.AtualizarLista(ocorrenciasDoRetorno);
            }
            catch (Exception exception)
            {
                // Only the message of the original exception is kept; it is not attached as an
                // inner exception, so its stack trace is lost.
                string mensagem =
                    $"Não foi possivel validar retorno {retorno.Codigo}\n" +
                    $"Detalhe: {exception.Message}";
                throw new Exception(mensagem);
            }
        }

        /// <summary>
        /// Matches lines whose document starts with "TPC" to client transfers, fills partner,
        /// transfer and branch data, and decides whether the configured new situation may be
        /// applied.
        /// </summary>
        private void AtualizaOcorrenciaDeRetornoDeTransferenciaParaCliente(
            List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasDoRetorno,
            List<OcorrenciaDeRetorno> configuracoesDaOcorrencia,
            ConfiguracaoDeBanco configuracaoDeBanco)
        {
            // Grouping by document means one line per document is processed even when the bank
            // reports the same document several times.
            var ocorrenciasPorDocumento = ocorrenciasDoRetorno.Where(x =>
                !String.IsNullOrEmpty(x.Documento) && x.Documento.StartsWith("TPC")).GroupBy(c => c.Documento);
            foreach (var ocorrencias in ocorrenciasPorDocumento)
            {
                List<OcorrenciaDoRetornoDeOrdemDePagamento> ocorrenciasPorChave = ocorrencias.ToList();
                // The bank's MultiplasOcorrencias setting picks the first or last line of the
                // group; any value other than UsarAPrimeiraOcorrencia takes the last.
                var ocorrenciaDoRetorno = configuracaoDeBanco.MultiplasOcorrencias ==
                                          TiposDeMultiplasOcorrencias.UsarAPrimeiraOcorrencia
                    ? ocorrenciasPorChave.FirstOrDefault()
                    : ocorrenciasPorChave.LastOrDefault();
                if (ocorrenciaDoRetorno == null) return;

                // The incoming code is trimmed before lookup, so padding from the bank file does
                // not prevent a match.
                OcorrenciaDeRetorno ocorrenciaDeRetorno =
                    ObterOcorrenciaDeRetorno(configuracoesDaOcorrencia, ocorrenciaDoRetorno.Ocorrencia.Trim(),
                        configuracaoDeBanco.MultiplasOcorrencias);

                if (String.IsNullOrWhiteSpace(ocorrenciaDoRetorno.Documento))
                {
                    ocorrenciaDoRetorno.Documento = 0m.ToString("0");
                }

                int id = 0;
                // Replace removes every "TPC" in the text, not only the prefix. For example,
                // "TPC000123" becomes "000123", which is parsed as id 123, and the key shown in
                // messages becomes "123".
                string documentoDeChave = ocorrenciaDoRetorno.Documento.Replace("TPC", "");

                // If the remaining text is not accepted as numeric, id stays 0 and the transfer
                // lookup below is made with 0.
                if (documentoDeChave.EhSomenteNumeros())
                {
                    id = documentoDeChave.To<int>();
                    documentoDeChave = id.ToString();
                }

                TransferenciaParaCliente transferenciaParaCliente =
                    _servicoDeTransferenciaParaCliente.ObterTransferenciaParaClientePor(id);

                // An unknown transfer does not throw. The line is marked as neither identified nor
                // validated, and the loop moves on to the next document.
                if (transferenciaParaCliente == null)
                {
                    ocorrenciaDoRetorno.Observacao = "Transferência para Cliente de Chave [ " + documentoDeChave +
                                                     " ] não identificado!";
                    ocorrenciaDoRetorno.Identificado = false;
                    ocorrenciaDoRetorno.Validado = false;
                    continue;
                }

                ocorrenciaDoRetorno.Observacao = string.Empty;
                ocorrenciaDoRetorno.Identificado = true;
                ocorrenciaDoRetorno.ParceiroCodigo = transferenciaParaCliente.CodigoCliente;
                ocorrenciaDoRetorno.ParceiroNome = transferenciaParaCliente.NomeCliente;
                // Configuration checks come after the transfer is found, so a missing occurrence
                // definition fails the whole return only for identified transfers.
                if (ocorrenciaDeRetorno == null)
                    throw new Exception(
                        $"Não foi encontrado ocorrência configurada para o código [{ocorrenciaDoRetorno.Ocorrencia}], entre em Configuração de Dados Bancários e inclua a ocorrência para o banco do contrato.");
                // A definition whose boleto situation is zero is treated as incomplete and stops
                // the validation of the return.
                if (ocorrenciaDeRetorno.SituacaoDoBoleto == decimal.Zero)
                {
                    throw new Exception(
                        $"Ocorrencia [{ocorrenciaDoRetorno.Ocorrencia.Trim()} - {ocorrenciaDeRetorno.Descricao}] sem configuraçao de situação ");
                }
                // The branch is taken from the contract the transfer originated from, not from the
                // contract of the return being validated.
                ContratoBancarioDePagamento contratoBancarioDePagamento =
                    _todosOsContratos.ObterPor(transferenciaParaCliente.ContratoOrigem);

                ocorrenciaDoRetorno.TecId = transferenciaParaCliente.Id;
                ocorrenciaDoRetorno.ContratoOrigem = transferenciaParaCliente.ContratoOrigem;
                ocorrenciaDoRetorno.NrTransferencia = transferenciaParaCliente.NrTransferencia;
                ocorrenciaDoRetorno.CodigoDaFilial = contratoBancarioDePagamento.CodigoDaFilial;
                ocorrenciaDoRetorno.Identificado = true;
                ocorrenciaDoRetorno.Validado = true;
                // The new situation is accepted only for a transfer in Gerado status whose
                // situation is Agendado or Remessa.
                if (transferenciaParaCliente.StatusEnum == BoletoStatus.Gerado &&
                    (transferenciaParaCliente.Situacao == (int)BoletoSituacao.Agendado || transferenciaParaCliente.Situacao == (int)BoletoSituacao.Remessa))
                {
                    ocorrenciaDoRetorno.Status =
                        transferenciaParaCliente.Situacao;
                    ocorrenciaDoRetorno.Situacao = Convert.ToInt32(ocorrenciaDeRetorno.Situacao);
                    ocorrenciaDoRetorno.DescricaoDaOcorrencia = ocorrenciaDeRetorno.Descricao;

                    // Pago becomes true only when the configured situation converts to 5;
                    // otherwise it is set to false.
                    ocorrenciaDoRetorno.Pago = ocorrenciaDoRetorno.Situacao == 5;
                }
                else
                {
                    // Status and situation are still written, but the observation records that the
                    // change was refused, and Pago is left unchanged.
                    ocorrenciaDoRetorno.Status =
                        transferenciaParaCliente.Situacao;
                    ocorrenciaDoRetorno.Situacao =
                        Convert.ToInt32(ocorrenciaDeRetorno.Situacao);
                    ocorrenciaDoRetorno.Observacao =
                        $"Nova situação não permitida para transferência com situação [{(BoletoStatus)ocorrenciaDoRetorno.Status}]!";
                }

                // When the bank sent the same document more than once, the whole group is passed
                // with the chosen line to AtualizarDadosOcorrenciaDuplicada.
                if (ocorrenciasPorChave.Count > 1)
                    AtualizarDadosOcorrenciaDuplicada(ocorrenciasPorChave, configuracoesDaOcorrencia,
                        ocorrenciaDoRetorno);
            }
        }

        /// <summary>
        /// Finds the bank definition by exact, case-sensitive code match. When codes repeat in the
        /// configuration, the same first-or-last rule used for duplicate lines picks the
        /// definition.
        /// </summary>
        private OcorrenciaDeRetorno ObterOcorrenciaDeRetorno(List<OcorrenciaDeRetorno> ocorrenciasDoRetorno,
            string codigoOcorrencia, TiposDeMultiplasOcorrencias multiplasOcorrencias)
        {
            switch (multiplasOcorrencias)
            {
                case TiposDeMultiplasOcorrencias.UsarAPrimeiraOcorrencia:
                    return ocorrenciasDoRetorno.FirstOrDefault(c => c.Codigo == codigoOcorrencia);
                case TiposDeMultiplasOcorrencias.UsarUltimaOcorrencia:
                    return ocorrenciasDoRetorno.LastOrDefault(c => c.Codigo == codigoOcorrencia);
            }

            // Any setting other than the two handled values yields null, which the caller above
            // turns into the exception that asks for the occurrence to be configured.
            return null;
        }

        /// <summary>
        /// Produces the name stored in UsuarioProcesso, for example "SERVICO - " followed by the
        /// machine name when run by the service.
        /// </summary>
        private string ObterUsuarioDoProcesso()
        {
            return ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _userName;
        }
    }
}
