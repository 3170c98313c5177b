/*
 * Creates payment orders for a bank payment contract and links boletos and transfers to them.
 * NovaOrdem derives the new order's starting status from the contract's approval type and its
 * remittance file name from the shared NomeDeArquivoDeRemessa helper, then inserts the order and
 * reads it back by the returned code. IncluirPagamento runs a contract lot check, validates and
 * locks every payment, stamps each with a fresh occurrence, and then, inside one transaction,
 * links them to the order and moves them to VinculadoOp. If any step after locking throws, the
 * locks are released and the exception is rethrown. ChamadoPeloServico decides whose name is
 * recorded and whether new orders start approved.
 */
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.BloqueioDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        private readonly ITodasAsOrdensDePagamento _todasAsOrdensDePagamento;

        private readonly ITodasOsPagamentosDaOrdemDePagamento _todasOsPagamentosDaOrdemDePagamento;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IValidator<OrdemDePagamento> _validator;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly ITodosOsArquivosDeOrdensDePagamento _todosOsArquivosDeOrdensDePagamento;
        /// <summary>
        /// Stateful helper shared by every call on this instance: ObterNomeDoArquivo overwrites all
        /// four of its inputs before asking it for a name, so no value carries over from the
        /// previous call.
        /// </summary>
        private readonly NomeDeArquivoDeRemessa _nomeDeArquivoDeRemessa;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IServicoDeGeracaoDeArquivoDeRemessa _arquivoDeRemessa;
        private readonly Dominio.TiposDeEndereco.ITodosOsTipoDeEndereco _todosOsTipoDeEndereco;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly IServicoPagamentoOnline _servicoPagamentoOnline;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly ITodasAsAssinaturasAprovacao _todasAsAssinaturasAprovacao;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly ITodosOsPagamento _todosOsPagamento;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IFiltraOrdemDePagamentoPorContrato _filtraOrdemDePagamentoPorContrato;
        private readonly IFiltraOrdemDePagamentoPorStatus _filtraOrdemDePagamentoPorStatus;
        private readonly IFiltraOrdemDePagamentoPorData _filtraOrdemDePagamentoPorData;
        /// <summary>
        /// Declared static but assigned in the constructor, so each new instance replaces the value
        /// that all instances see.
        /// </summary>
        private static ITodosTipoSegmentoDeBoleto _todosTipoSegmentoDeBoleto;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly IServicoDeBloqueioDePagamento _servicoDeBloqueioDePagamento;
        /// <summary>
        /// Built in the constructor itself rather than supplied by the caller like the other
        /// dependencies.
        /// </summary>
        private readonly BeldeLorNovaYorkLayout _beldeLorNovaYorkLayout;
        /// <summary>
        /// When true, NovaOrdem marks the order Aprovado and records "SERVICO - " plus the machine
        /// name, and IncluirPagamento records "Serviço" as the process user. When false, the
        /// connected user's name is used in both places. It defaults to false.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        public ServicoDeOrdemDePagamento(
            ITodasAsOrdensDePagamento todasAsOrdensDePagamento
            , IUsuarioConectado usuarioConectado
            , ITodasOsPagamentosDaOrdemDePagamento todasOsPagamentosDaOrdemDePagamento
            , IValidator<OrdemDePagamento> validator
            , IControleDeTransacao controleDeTransacao
            , ITodosOsContratos todosOsContratos
            , IServicoDePagamento servicoDePagamento
            , IServicoDeGeracaoDeArquivoDeRemessa arquivoDeRemessa
            , ITodosOsArquivosDeOrdensDePagamento todosOsArquivosDeOrdensDePagamento
            , NomeDeArquivoDeRemessa nomeDeArquivoDeRemessa
            , IServicoDeParceiro servicoDeParceiro
            , Dominio.TiposDeEndereco.ITodosOsTipoDeEndereco todosOsTipoDeEndereco
            , IServicoDoContrato servicoDoContrato
            , ITodosOsBancos todosOsBancos
            , ITodosOsParametros todosOsParametros
            , ITodasAsAssinaturasAprovacao todasAsAssinaturasAprovacao
            , IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente
            , ITodosOsPagamento todosOsPagamento
            , IServicoDeInfraArquivo servicoDeInfraArquivo
            , Dominio.Sbo.Usuarios.ITodosOsUsuariosSbo todosOsUsuariosSbo
            , IServicoPagamentoOnline servicoPagamentoOnline
            , IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta
            , IFiltraOrdemDePagamentoPorContrato filtraOrdemDePagamentoPorContrato
            , IFiltraOrdemDePagamentoPorStatus filtraOrdemDePagamentoPorStatus
            , IFiltraOrdemDePagamentoPorData filtraOrdemDePagamentoPorData
            , ITodosTipoSegmentoDeBoleto todosTipoSegmentoDeBoleto
            , IInformacoesAmbiente informacoesAmbiente
            , IServicoDeFilial servicoDeFilial
            , IServicoDeLogBloqueioProcessamento servicoDeLogBloqueioProcessamento
            , ITodasTransferenciaEntreConta todasTransferenciaEntreConta
            , ITodasAsTransferenciaParaCliente todasAsTransferenciaParaCliente
            , IServicoDeBloqueioDePagamento servicoDeBloqueioDePagamento
            )
        {
            _todasAsAssinaturasAprovacao = todasAsAssinaturasAprovacao;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            _todosOsPagamento = todosOsPagamento;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _servicoPagamentoOnline = servicoPagamentoOnline;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _todasAsOrdensDePagamento = todasAsOrdensDePagamento;
            _usuarioConectado = usuarioConectado;
            _todasOsPagamentosDaOrdemDePagamento = todasOsPagamentosDaOrdemDePagamento;
            _validator = validator;
            _controleDeTransacao = controleDeTransacao;
            _todosOsContratos = todosOsContratos;
            _servicoDePagamento = servicoDePagamento;
            _arquivoDeRemessa = arquivoDeRemessa;
            _todosOsArquivosDeOrdensDePagamento = todosOsArquivosDeOrdensDePagamento;
            _nomeDeArquivoDeRemessa = nomeDeArquivoDeRemessa;
            _servicoDeParceiro = servicoDeParceiro;
            _todosOsTipoDeEndereco = todosOsTipoDeEndereco;
            _servicoDoContrato = servicoDoContrato;
            _todosOsBancos = todosOsBancos;
            _todosOsParametros = todosOsParametros;
            _filtraOrdemDePagamentoPorContrato = filtraOrdemDePagamentoPorContrato;
            _filtraOrdemDePagamentoPorStatus = filtraOrdemDePagamentoPorStatus;
            _filtraOrdemDePagamentoPorData = filtraOrdemDePagamentoPorData;
            _todosTipoSegmentoDeBoleto = todosTipoSegmentoDeBoleto;
            _informacoesAmbiente = informacoesAmbiente;
            _servicoDeFilial = servicoDeFilial;
            _servicoDeBloqueioDePagamento = servicoDeBloqueioDePagamento;
            _beldeLorNovaYorkLayout = new BeldeLorNovaYorkLayout();
        }

        /// <summary>
        /// Loads orders matching all the given filters through the repository. Only when
        /// preencherPagamentos is true does it call ObterPagamentosDaOrdemDePagamento for each
        /// loaded order. An empty result skips that loop.
        /// </summary>
        public List<OrdemDePagamento> ObterPor(IFiltraOrdemDePagamento[] filtros, bool preencherPagamentos = false)
        {
            var ordemDePagamentos = _todasAsOrdensDePagamento.ObterPor(filtros);
            if (preencherPagamentos)
                ordemDePagamentos.ForEach(ordem =>
                {
                    ordem = ObterPagamentosDaOrdemDePagamento(ordem);
                });
            return ordemDePagamentos;
        }

        /// <summary>
        /// Pass-through to the repository, narrowed to one contract and one status.
        /// </summary>
        public List<OrdemDePagamento> TodasAsOrdens(int codigoDoContrato, StatusDaOrdemDePagamentoEnum statusDaOrdemDePagamentoEnum)
        {
            return _todasAsOrdensDePagamento.ObterTodasPorStatus(codigoDoContrato, statusDaOrdemDePagamentoEnum);
        }

        /// <summary>
        /// Pass-through to the repository returning every order of the contract, whatever its
        /// status.
        /// </summary>
        public List<OrdemDePagamento> TodasAsOrdens(int codigoDoContrato)
        {
            return _todasAsOrdensDePagamento.ObterTodasPorContrato(codigoDoContrato);
        }

        /// <summary>
        /// The order is inserted first and then reloaded by the code Incluir returns, so the caller
        /// receives the stored record rather than the local object built here. The status comes
        /// from the contract's approval type, and Aprovado mirrors ChamadoPeloServico.
        /// </summary>
        public OrdemDePagamento NovaOrdem(ContratoBancarioDePagamento contratoCorrente, TipoDaOrdemDePagamentoEnum tipoDaOrdemDePagamentoEnum)
        {
            var _ordemDePagamento = new OrdemDePagamento()
            {
                CodigoDoContratoBancario = contratoCorrente.Codigo,
                Status = ObterStatusOrdemDePagamento(contratoCorrente),
                Aprovado = ChamadoPeloServico,
                UsuarioDescricao = ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName,
                DataDeCriacao = DateTime.Now,
                NomeDoArquivo = ObterNomeDoArquivo(contratoCorrente, tipoDaOrdemDePagamentoEnum),
                TipoDePagamentoEnum = tipoDaOrdemDePagamentoEnum
            };

            var ordemId = _todasAsOrdensDePagamento.Incluir(_ordemDePagamento);

            return _todasAsOrdensDePagamento.ObterPeloCodigo(ordemId);
        }

        /// <summary>
        /// Contracts whose approval type is per order, or per forecast and order, start their
        /// orders as AguardandoAprovacao so they wait for approval. All other approval types go straight to
        /// Aberto.
        /// </summary>
        private StatusDaOrdemDePagamentoEnum ObterStatusOrdemDePagamento(ContratoBancarioDePagamento contratoCorrente)
        {
            var statusDaOrdemDePagamentoEnum =
                ValidarTipoDeAprovacaoParaOrdemDePagamento(contratoCorrente.TiposDeAprovacoesEnum)
                    ? StatusDaOrdemDePagamentoEnum.AguardandoAprovacao
                    : StatusDaOrdemDePagamentoEnum.Aberto;

            return statusDaOrdemDePagamentoEnum;

        }

        /// <summary>
        /// True only for Ordem and PrevisaoOrdem. Every other approval type makes
        /// ObterStatusOrdemDePagamento return Aberto.
        /// </summary>
        private bool ValidarTipoDeAprovacaoParaOrdemDePagamento(TiposDeAprovacoesEnum tipoProcessoAprovacao)
        {
            return (tipoProcessoAprovacao == TiposDeAprovacoesEnum.Ordem || tipoProcessoAprovacao == TiposDeAprovacoesEnum.PrevisaoOrdem);
        }

        /// <summary>
        /// The file sequence is always 1 because each order starts with its first file.
        /// </summary>
        private string ObterNomeDoArquivo(ContratoBancarioDePagamento contrato, TipoDaOrdemDePagamentoEnum tipoDaOrdem)
        {
            _nomeDeArquivoDeRemessa.SequenciaDaRemessa = contrato.SequencialDaProximaRemessa;
            _nomeDeArquivoDeRemessa.SequenciaDoArquivo = 1;
            _nomeDeArquivoDeRemessa.TeamplateDoArquivo = contrato.TemplateDoNomeDoArquivoDeRemessa;
            _nomeDeArquivoDeRemessa.TipoDaRemessa = tipoDaOrdem;
            var nomeDoArquivo = _nomeDeArquivoDeRemessa.ObternhaUmNomeValido();

            // The fallback is used when the template yields null or empty. For example, with
            // SequencialDaProximaRemessa 7 the name is "PG", then the current date as six ddMMyy
            // digits, then "7", then the literal "1", then ".txt".
            if (string.IsNullOrEmpty(nomeDoArquivo))
            {
                nomeDoArquivo = $"PG{DateTime.Now:ddMMyy}{contrato.SequencialDaProximaRemessa}{1}.txt";
            }

            return nomeDoArquivo;
        }

        /// <summary>
        /// Steps run in a fixed order: the lot check, then building the lock list, then validation,
        /// then locking. Validation happens before Bloquear, so a rejected batch is never locked.
        /// Bloquear sits outside the try, so if it throws, nothing is unlocked here. The only
        /// return is an empty list, and failures surface as rethrown exceptions.
        /// </summary>
        public List<Parceiro> IncluirPagamento(OrdemDePagamento ordemDePagamento, List<Boleto> previsaoDePagamentos, List<TransferenciaEntreConta> transferenciasEntreContas, List<TransferenciaParaCliente> transferenciaParaClientes)
        {
            ValidaSeContratoPermiteSomenteUmLotePorRemessa(ordemDePagamento, previsaoDePagamentos, transferenciasEntreContas, transferenciaParaClientes);
            // The lock list is captured before any situation is changed below, so SituacaoAnterior
            // holds the values the payments had on entry.
            var pagamentosParaBloqueio = ObterPagamentosParaBloqueio(previsaoDePagamentos, transferenciasEntreContas, transferenciaParaClientes);
            // Passes EmProcessamento and VinculadoOp as the situations this check receives. The
            // same lock list is later handed to Bloquear and, on failure, to Desbloquear.
            _servicoDeBloqueioDePagamento.ValidarSePodeProcessar(pagamentosParaBloqueio, new List<BoletoSituacao>() { BoletoSituacao.EmProcessamento, BoletoSituacao.VinculadoOp });
            _servicoDeBloqueioDePagamento.Bloquear(pagamentosParaBloqueio, ProcessamentoOrigemEnum.ProcessamentoOrdemDePagamento);
            
            try
            {
                // Replaces each boleto's occurrence list instead of appending to it, leaving
                // exactly one entry that names the order's code. With a null order the text reads
                // "[]", but the dereference at the Incluir call then throws, and the catch unlocks
                // everything. DateTime.Now is read separately for each item.
                previsaoDePagamentos.ForEach(c => c.ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>()
                {
                    new()
                    {
                        ChaveBoleto = c.BoeKey,
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                        Ocorrencia = $"Vinculado na Ordem de Pagamento [{ordemDePagamento?.Codigo}]",
                        UsuarioProcesso = (ChamadoPeloServico == true ? "Serviço" : _usuarioConectado.UserName),
                        DataProcesso = DateTime.Now
                    }
                });
                // Same single-occurrence replacement for transfers between accounts, keyed by the
                // transfer Id instead of a boleto key.
                transferenciasEntreContas.ForEach(c => c.Ocorrencias = new List<OcorrenciasDoPagamento>()
                {
                    new()
                    {
                        ChaveTransferencia = c.Id,
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                        Ocorrencia = $"Vinculado na Ordem de Pagamento [{ordemDePagamento?.Codigo}]",
                        UsuarioProcesso = (ChamadoPeloServico == true ? "Serviço" : _usuarioConectado.UserName),
                        DataProcesso = DateTime.Now
                    }
                });
                // Same single-occurrence replacement for transfers to clients, keyed by the
                // transfer Id.
                transferenciaParaClientes.ForEach(c => c.Ocorrencias = new List<OcorrenciasDoPagamento>()
                {
                    new()
                    {
                        ChaveTransferencia = c.Id,
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                        Ocorrencia = $"Vinculado na Ordem de Pagamento [{ordemDePagamento?.Codigo}]",
                        UsuarioProcesso = (ChamadoPeloServico == true ? "Serviço" : _usuarioConectado.UserName),
                        DataProcesso = DateTime.Now
                    }
                });
                // These enrichment calls run before the transaction is opened, so their work is
                // not among the writes guarded by Complete.
                _servicoDePagamento.AtualizaTransferenciasComDadosDasContasDeOrigemEDestino(transferenciasEntreContas);
                _servicoDePagamento.AtualizaDadosTransferenciasParaCliente(transferenciaParaClientes);

                // Complete is reached only when every write inside this block has succeeded. An
                // exception skips it and goes to the catch that unlocks the payments.
                using (IControleDeTransacao controle = _controleDeTransacao.Crie())
                {
                    // Links all three lists to the order in one call, even when some of them are
                    // empty. The ! operator suppresses only the compiler's null warning; a null
                    // order still throws here.
                    _todasOsPagamentosDaOrdemDePagamento.Incluir(ordemDePagamento!.Codigo, previsaoDePagamentos, transferenciasEntreContas, transferenciaParaClientes);
                    // Each payment kind is updated only when its list is non-empty, so an order
                    // with only transfers never touches boleto situations.
                    if (previsaoDePagamentos.Any())
                    {
                        // The in-memory situation is set before the boletos are mapped and passed
                        // to AtualizarSituacao, and before their occurrences are recorded.
                        previsaoDePagamentos.ForEach(c => c.SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.VinculadoOp));

                        _todosOsPagamento.AtualizarSituacao(ObterBoletosComplemento(previsaoDePagamentos));
                        _servicoDePagamento.IncluirOcorreciaNoPagamento(previsaoDePagamentos);
                    }

                    if (transferenciasEntreContas.Any())
                    {
                        // Transfers are updated by Id with an explicit VinculadoOp situation,
                        // unlike boletos, which carry their situation inside the mapped Pagamento
                        // objects.
                        var idsTransferencia = transferenciasEntreContas.Select(x => x.Id).ToList();
                        _servicoDeTransferenciaEntreConta.AtualizarSituacao(idsTransferencia, BoletoSituacao.VinculadoOp);
                        _servicoDePagamento.IncluirOcorreciaNoPagamento(transferenciasEntreContas);
                    }

                    if (transferenciaParaClientes.Any())
                    {
                        var idsTransferencia = transferenciaParaClientes.Select(c => c.Id).ToList();
                        _servicoDeTransferenciaParaCliente.AtualizarSituacao(idsTransferencia, BoletoSituacao.VinculadoOp);
                        _servicoDePagamento.IncluirOcorreciaNoPagamento(transferenciaParaClientes);
                    }
                    controle.Complete();
                }

                // Always empty on success. No partner list is collected anywhere in the shown
                // code.
                return new List<Parceiro>();
            }
            catch (Exception)
            {
                // Releases exactly the list that was locked, under the same
                // ProcessamentoOrdemDePagamento origin. The bare throw keeps the original
                // exception and its stack trace.
                _servicoDeBloqueioDePagamento.Desbloquear(pagamentosParaBloqueio, ProcessamentoOrigemEnum.ProcessamentoOrdemDePagamento);
                throw;
            }
        }

        /// <summary>
        /// Flattens the three payment kinds into one list: boletos first, then transfers between
        /// accounts, then transfers to clients. For example, 2 boletos and 1 transfer yield 3
        /// entries. TipoDePagamento tells apart Ids that could repeat across kinds, and
        /// SituacaoAnterior records each payment's situation at the moment of the call.
        /// </summary>
        private List<PagamentoParaBloqueio> ObterPagamentosParaBloqueio(List<Boleto> boletos, List<TransferenciaEntreConta> transferenciasEntreContas, List<TransferenciaParaCliente> transferenciasParaClientes)
        {
            var pagamentosParaBloqueio = new List<PagamentoParaBloqueio>();

            //mapea os boletos, transferencias entre contas e transferencias para cliente para uma lista de PagamentosParaBloqueio
            pagamentosParaBloqueio.AddRange(boletos.Select(boleto => new PagamentoParaBloqueio
            {
                Id = boleto.BoeKey,
                TipoDePagamento = TiposDeMeioPagamento.Boleto,
                SituacaoAnterior = boleto.BoletoSituacaoEnum,
            }));

            pagamentosParaBloqueio.AddRange(transferenciasEntreContas.Select(transferencia => new PagamentoParaBloqueio
            {
                Id = transferencia.Id,
                TipoDePagamento = TiposDeMeioPagamento.TransferenciaEntreContas,
                SituacaoAnterior = transferencia.SituacaoEnum,
            }));

            pagamentosParaBloqueio.AddRange(transferenciasParaClientes.Select(transferencia => new PagamentoParaBloqueio
            {
                Id = transferencia.Id,
                TipoDePagamento = TiposDeMeioPagamento.TransferenciaParaCliente,
                SituacaoAnterior = transferencia.SituacaoEnum,
            }));

            return pagamentosParaBloqueio;
        }

        /// <summary>
        /// Maps each boleto to a Pagamento with BoletoId set from BoeKey, copying the PIX, barcode,
        /// signature, status and invoice fields one-to-one. Output order matches input order, and
        /// an empty input gives an empty list.
        /// </summary>
        private List<Pagamento> ObterBoletosComplemento(List<Boleto> listaDeBoleto)
        {
            var boletosComplemento = new List<Pagamento>();
            listaDeBoleto.ForEach(b =>
            {
                var boleto = new Pagamento
                {
                    BoletoId = b.BoeKey,
                    ChavePix = b.ChavePix,
                    TipoContaFornecedor = b.TipoContaFornecedor,
                    TipoChavePix = b.TipoChavePix,
                    QrCodePix = b.QrCodePix,
                    CodigoDoContrato = b.CodigoDoContrato,
                    BoletoSituacao = b.BoletoSituacaoEnum,
                    QuantidadeAssinaturas = b.QuantidadeAssinaturas,
                    LinhaDigitavel = b.LinhaDigitavel,
                    CodigoBarras = b.CodigoBarras,
                    Observacao = b.Observacao,
                    NossoNumeroBanco = b.NossoNumeroBanco,
                    AutenticacaoPagamento = b.AutenticacaoPagamento,
                    Status = b.BoeStatusEnum,
                    NumeroDaNota = b.NumeroDaNota
                };
                boletosComplemento.Add(boleto);
            });

            return boletosComplemento;
        }
    }
}
