/*
 * Moves payment orders through remittance. A batch entry point groups orders by bank contract and
 * runs each order in its own transaction scope; that run generates a remittance file, stores its
 * bytes and marks the order Processado. Processing and cancellation both reload the order's
 * payments and validate first. They then push every linked boleto and transfer into a new
 * situation (Remessa on processing, VinculadoOp on cancellation) through a bulk situation update
 * plus one occurrence record per item. Transfers share the TecId field and are told apart by the
 * TEC or TPC prefix of NrTransferencia, and two helpers return removed payments to Agendado or
 * Gerado.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using FluentValidation;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        /// <summary>
        /// Releases the inter-account transfers of the given payments from an order. It picks
        /// payments with a positive TecId whose NrTransferencia starts with "TEC", loads each
        /// transfer and appends an occurrence naming the order code. It sets the situation to
        /// Agendado when the order is an exclusion remittance and to Gerado otherwise.
        /// </summary>
        private void AtualizaPagamentosTransferenciasEntreContas(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos, OrdemDePagamento ordemDePagamento)
        {
            var listaParaAlterar = new List<TransferenciaEntreConta>();
            foreach (var pagamentoDaOrdemDePagamento in previsoesDePagamentos.Where(x => x.TecId > 0 && x.NrTransferencia.StartsWith("TEC")))
            {
                var transferenciaEntreConta = _servicoDeTransferenciaEntreConta.ObterPor(pagamentoDaOrdemDePagamento.TecId);
                transferenciaEntreConta.Ocorrencias.Add(new OcorrenciasDoPagamento()
                {
                    ChaveTransferencia = transferenciaEntreConta.Id,
                    Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                    Ocorrencia = string.Format("Removido na Ordem de Pagamento [{0}]", pagamentoDaOrdemDePagamento.CodigoDaOrdemDePagamento),
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now
                });
                // The same condition is evaluated again for the bulk call below, so both must keep
                // choosing the same situation.
                transferenciaEntreConta.Situacao = EhRemessaExclusao(ordemDePagamento)
                    ? Convert.ToInt32(BoletoSituacao.Agendado)
                    : Convert.ToInt32(BoletoSituacao.Gerado);
                listaParaAlterar.Add(transferenciaEntreConta);
            }

            // Returning early on an empty list means neither the occurrence insert nor the bulk
            // update is called when no payment matched.
            if (!listaParaAlterar.Any()) return;
            _servicoDePagamento.IncluirOcorreciaNoPagamento(listaParaAlterar);
            // The bulk update is called with the same state that was set on the entities in the
            // loop above.
            _servicoDeTransferenciaEntreConta.AtualizarSituacao(listaParaAlterar.Select(x => x.Id).ToList(), EhRemessaExclusao(ordemDePagamento) ? BoletoSituacao.Agendado : BoletoSituacao.Gerado);//atualizar em massa
        }

        /// <summary>
        /// Boleto counterpart of the transfer helper above. Payments with a positive ChaveBoleto
        /// get their boleto loaded, a "removed in order [code]" occurrence added, and the situation
        /// set to Agendado for exclusion remittances or Gerado otherwise. Occurrences are inserted
        /// first, then the situations are written through ObterBoletosComplemento.
        /// </summary>
        private void AtualizaPagamentosBoletos(List<PagamentoDaOrdemDePagamento> previsoesDePagamentos, OrdemDePagamento ordemDePagamento)
        {
            var listaParaAlterar = new List<Boleto>();

            foreach (var pagamentoDaOrdemDePagamento in previsoesDePagamentos.Where(x => x.ChaveBoleto > 0))
            {
                // ChaveBoleto is cast to long for the lookup; the filter above guarantees it is
                // positive here.
                var boleto = _servicoDePagamento.ObterPor((long)pagamentoDaOrdemDePagamento.ChaveBoleto);
                boleto.ListaDeOcorrenciasDoPagamento.Add(new OcorrenciasDoPagamento()
                {
                    ChaveBoleto = boleto.BoeKey,
                    Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                    Ocorrencia = string.Format("Removido na Ordem de Pagamento [{0}]", pagamentoDaOrdemDePagamento.CodigoDaOrdemDePagamento),
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now
                });
                boleto.SituacaoDoBoleto = EhRemessaExclusao(ordemDePagamento)
                    ? Convert.ToInt32(BoletoSituacao.Agendado)
                    : Convert.ToInt32(BoletoSituacao.Gerado);
                listaParaAlterar.Add(boleto);
            }

            if (!listaParaAlterar.Any()) return;
            _servicoDePagamento.IncluirOcorreciaNoPagamento(listaParaAlterar);
            _todosOsPagamento.AtualizarSituacao(ObterBoletosComplemento(listaParaAlterar));
        }

        /// <summary>
        /// Batch entry point. It returns the generated file paths in processing order and throws
        /// one exception carrying every per-order error once all orders have been tried. Orders
        /// that succeed before or after a failing one keep their completed scopes.
        /// </summary>
        public List<string> Processar(List<OrdemDePagamento> ordensDePagamento, string pastaAnterior = null)
        {
            var nomesDeArquivoGerado = new List<string>();
            // With no stored parameters, a new Parametro with its default values is used, so the
            // directory rule below still has an object to read.
            var param = _todosOsParametros.Obter() ?? new Parametro();

            // Grouping lets the contract be loaded once per contract code instead of once per
            // order.
            var contratos = ordensDePagamento.GroupBy(x => x.CodigoDoContratoBancario).ToList();
            var erros = new List<string>();
            foreach (var contratoGrupo in contratos)
            {
                var contrato = _todosOsContratos.ObterPor(contratoGrupo.Key);

                // The caller's folder wins only when the parameters allow changing the remittance
                // directory and the folder is non-empty. For example, with the flag on and
                // pastaAnterior "C:\rem", every order goes to "C:\rem"; with the flag off, each
                // contract uses its own DiretorioPadraoDeRemessa.
                var pastaDefinida = param.PermitirAlterarDiretorioRemessa && !string.IsNullOrEmpty(pastaAnterior) ? pastaAnterior : contrato.DiretorioPadraoDeRemessa;
                // Orders of the current contract are handled in ascending Codigo, so files and
                // sequence increments follow order code.
                foreach (var ordemDePagamento in ordensDePagamento.Where(x => x.CodigoDoContratoBancario == contratoGrupo.Key).OrderBy(x => x.Codigo))
                {
                    // One scope per order: a failure in one order leaves the scope disposed
                    // without Complete, while the others still complete.
                    using (var scope = _controleDeTransacao.Crie())
                    {
                        try
                        {
                            //Atualiza o boleto
                            var nomeDoArquivoGerado = Processar(ordemDePagamento, pastaDefinida);
                            // A null name completes this order's scope and returns null for the
                            // whole batch, skipping the remaining orders and the collected errors.
                            if (nomeDoArquivoGerado == null)
                            {
                                scope.Complete();
                                return null;
                            }
                            nomesDeArquivoGerado.Add(nomeDoArquivoGerado);
                            scope.Complete();
                        }
                        catch (Exception e)
                        {
                            // The FluentValidation prefix is removed wherever it appears,
                            // including inside the wrapped message built by the single-order
                            // Processar.
                            var msg = e.Message.Replace("Validation failed: ", "");
                            erros.Add(msg);
                        }
                    }
                }
            }
            // Each error is followed by a newline, e.g. errors "A" and "B" become "A\nB\n".
            if (erros.Any()) throw new Exception(string.Join("", erros.Select(x => x + "\n" )));

            return nomesDeArquivoGerado;
        }

        /// <summary>
        /// Processes one order: reload payments, validate, generate and archive the file, then move
        /// every linked boleto, TEC and TPC to Remessa. It advances the contract's remittance
        /// sequence and finally persists the order. Any failure is rethrown as a plain Exception
        /// that names the order code.
        /// </summary>
        private string Processar(OrdemDePagamento ordemDePagamento, string diretorioDeGeracao)
        {
            try
            {
                // The order is replaced by the reloaded instance, so validation and file
                // generation see its payments.
                ordemDePagamento = ObterPagamentosDaOrdemDePagamento(ordemDePagamento);
                VerifiqueSePodeProcessar(ordemDePagamento);

                var contrato = _todosOsContratos.ObterPor(ordemDePagamento.CodigoDoContratoBancario);
                // The sequence is read before SequencialDaProximaRemessa is incremented further
                // down, so the file is generated with the current value.
                var sequencia = ObterSequenciaDiariaDoArquivoDeRemessa(contrato);
                var caminhoDoArquivo = _arquivoDeRemessa.GerarArquivoDeRemessa(diretorioDeGeracao, ordemDePagamento, contrato, sequencia);
                // The bytes are archived before the removal below, because GraveArquivoDaRemessa
                // reads the file from disk.
                GraveArquivoDaRemessa(ordemDePagamento.Codigo, caminhoDoArquivo);
                var nomeDoArquivo = new FileInfo(caminhoDoArquivo).Name;
                ordemDePagamento.Status = StatusDaOrdemDePagamentoEnum.Processado;
                ordemDePagamento.NomeDoArquivo = nomeDoArquivo;

                // For contracts with this flag the physical file is deleted after archiving; the
                // returned path then names a file that no longer exists.
                if (contrato.VanApiNaoSalvarArquivoRemessaDiretorio)
                {
                    _servicoDeInfraArquivo.Remover(caminhoDoArquivo);
                }

                // Payments are read again from the repository by order code rather than taken from
                // the reloaded order.
                var pagamentosDaOrdemDePagamento = _todasOsPagamentosDaOrdemDePagamento.ObterPor(ordemDePagamento.Codigo);

                var boletosParaAlterar = new List<Boleto>();
                // Each boleto is sent as a stub holding only its key, the Remessa situation, an
                // empty NossoNumeroBanco and two occurrences. One occurrence records the situation
                // change (origin GeracaoPagamento) and the other the remittance generation (origin
                // GeracaoRemessa, text by order type).
                foreach (var pagamentoDaOrdemDePagamento in pagamentosDaOrdemDePagamento.Where(x => x.ChaveBoleto > 0))
                {
                    var listaDeOcorenciasDoBoleto = new List<OcorrenciasDoPagamento>();
                    var ocorrenciasDoBoleto = new OcorrenciasDoPagamento()
                    {
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento),
                        Ocorrencia = string.Format("Situação da transferência alterada para [{0}] realizada pelo usuário", BoletoSituacao.Remessa),
                        UsuarioProcesso = _usuarioConectado.UserName,
                        DataProcesso = DateTime.Now,
                        ChaveBoleto = pagamentoDaOrdemDePagamento.ChaveBoleto
                    };
                    listaDeOcorenciasDoBoleto.Add(ocorrenciasDoBoleto);
                    var ocorrenciasDaOrdem = new OcorrenciasDoPagamento()
                    {
                        ChaveBoleto = pagamentoDaOrdemDePagamento.ChaveBoleto,
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                        Ocorrencia = ObterMensagemOcorrencia(ordemDePagamento),
                        UsuarioProcesso = _usuarioConectado.UserName,
                        DataProcesso = DateTime.Now
                    };
                    listaDeOcorenciasDoBoleto.Add(ocorrenciasDaOrdem);
                    boletosParaAlterar.Add(new Boleto()
                    {
                        BoeKey = pagamentoDaOrdemDePagamento.ChaveBoleto,
                        SituacaoDoBoleto = Convert.ToInt16(BoletoSituacao.Remessa),
                        NossoNumeroBanco = "",
                        ListaDeOcorrenciasDoPagamento = listaDeOcorenciasDoBoleto
                    });
                }
                // Here situations are written before occurrences are inserted, the reverse of the
                // release helpers above.
                _todosOsPagamento.AtualizarSituacao(ObterBoletosComplemento(boletosParaAlterar));
                _servicoDePagamento.IncluirOcorreciaNoPagamento(boletosParaAlterar);

                var tecParaAlterar = new List<TransferenciaEntreConta>();
                // TEC and TPC payments both carry their transfer id in TecId; only the prefix
                // sends them to different services.
                foreach (var pagamentoDaOrdemDePagamento in pagamentosDaOrdemDePagamento.Where(x => x.TecId > 0 && x.NrTransferencia.StartsWith("TEC")))
                {
                    var ocorrenciasDoTec = new OcorrenciasDoPagamento()
                    {
                        ChaveTransferencia = pagamentoDaOrdemDePagamento.TecId,
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                        Ocorrencia = "Geração de Remessa para Pagamento",
                        UsuarioProcesso = _usuarioConectado.UserName,
                        DataProcesso = DateTime.Now
                    };
                    var transParaAtualizar = new TransferenciaEntreConta
                    {
                        Id = pagamentoDaOrdemDePagamento.TecId,
                        Situacao = Convert.ToInt16(BoletoSituacao.Remessa),
                        Ocorrencias = new List<OcorrenciasDoPagamento>() { ocorrenciasDoTec }
                    };
                    tecParaAlterar.Add(transParaAtualizar);
                }

                var tpcParaAlterar = new List<TransferenciaParaCliente>();
                foreach (var pagamentoDaOrdemDePagamento in pagamentosDaOrdemDePagamento.Where(x => x.TecId > 0 && x.NrTransferencia.StartsWith("TPC")))
                {
                    var ocorrenciasDoTec = new OcorrenciasDoPagamento()
                    {
                        ChaveTransferencia = pagamentoDaOrdemDePagamento.TecId,
                        Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                        Ocorrencia = "Geração de Remessa para Pagamento",
                        UsuarioProcesso = _usuarioConectado.UserName,
                        DataProcesso = DateTime.Now
                    };
                    var transParaAtualizar = new TransferenciaParaCliente
                    {
                        Id = pagamentoDaOrdemDePagamento.TecId,
                        Situacao = Convert.ToInt16(BoletoSituacao.Remessa),
                        Ocorrencias = new List<OcorrenciasDoPagamento>() { ocorrenciasDoTec }
                    };
                    tpcParaAlterar.Add(transParaAtualizar);
                }

                // Bulk update by id list, followed by occurrence inserts; the same pair is then
                // repeated for client transfers.
                _servicoDeTransferenciaEntreConta.AtualizarSituacao(tecParaAlterar.Select(x => x.Id).ToList(), BoletoSituacao.Remessa);//atualizar em massa
                _servicoDePagamento.IncluirOcorreciaNoPagamento(tecParaAlterar);
                _servicoDeTransferenciaParaCliente.AtualizarSituacao(tpcParaAlterar.Select(c => c.Id).ToList(), BoletoSituacao.Remessa);//atualizar em massa
                _servicoDePagamento.IncluirOcorreciaNoPagamento(tpcParaAlterar);
                // The incremented sequence is persisted on the contract, so the next remittance
                // for that contract uses the next number.
                contrato.SequencialDaProximaRemessa++;
                _servicoDoContrato.AtualizarSequenciaRemessa(contrato);
                ordemDePagamento.DataArquivo = DateTime.Now;

                // The order is saved last, after all payment changes, with Status Processado, the
                // file name and DataArquivo.
                _todasAsOrdensDePagamento.Atualizar(ordemDePagamento);

                return caminhoDoArquivo;
            }
            catch (Exception e)
            {
                // The message keeps the inner text and adds the order code, e.g. "Erro [X] ao
                // processar a remessa de pagamento Nº [15]"; the batch caller then strips the
                // validation prefix from it.
                throw new Exception(string.Format("Erro [{0}] ao processar a remessa de pagamento Nº [{1}]", e.Message, ordemDePagamento.Codigo));
            }
        }

        /// <summary>
        /// Only ExclusaoDePagamento gets its own text; inclusion and any other type fall to the
        /// same generation message.
        /// </summary>
        private string ObterMensagemOcorrencia(OrdemDePagamento ordemDePagamento)
        {
            switch (ordemDePagamento.TipoDePagamentoEnum)
            {
                case TipoDaOrdemDePagamentoEnum.InclusaoDePagamento:
                    return "Geração de Remessa para Pagamento";
                case TipoDaOrdemDePagamentoEnum.ExclusaoDePagamento:
                    return "Geração da Remessa para Exclusão Pagamento";
                default:
                    return "Geração de Remessa para Pagamento";
            }
        }

        /// <summary>
        /// Archives the generated remittance: it reads the whole file into memory and stores it
        /// with its bare file name, the order code and the current time. The file must still exist
        /// at the given path.
        /// </summary>
        private void GraveArquivoDaRemessa(int codigoDaOrdem, string caminhoDoArquivo)
        {
            var arquivo = new ArquivoDaOrdemDePagamento
            {
                CodigoDaOrdemDePagamento = codigoDaOrdem,
                NomeDoArquivo = new FileInfo(caminhoDoArquivo).Name,
                DataDeCriacao = DateTime.Now
            };
            var arquivoBytes = File.ReadAllBytes(caminhoDoArquivo);
            _todosOsArquivosDeOrdensDePagamento.Incluir(arquivo, arquivoBytes);
        }

        /// <summary>
        /// Reverses processing for one order. After validation every boleto, TEC and TPC goes back
        /// to VinculadoOp with a "Cancelamento" occurrence, the order returns to Aberto with no
        /// file date, and its archived files are deleted. The contract's remittance sequence is
        /// left as it is.
        /// </summary>
        private void Cancelar(OrdemDePagamento ordemDePagamento)
        {
            ordemDePagamento = ObterPagamentosDaOrdemDePagamento(ordemDePagamento);
            VerifiqueSePodeCancelar(ordemDePagamento);

            // The payments come from the reloaded order, unlike processing, which reads them again
            // from the repository.
            var pagamentoDaOrdemDePagamento = ordemDePagamento.Pagamentos;

            //Cancelando remessa do boleto
            var boletosParaAlterar = new List<Boleto>();
            foreach (var pagamentoDaOrdemDePagamentoDeBoleto in pagamentoDaOrdemDePagamento.Where(x => x.ChaveBoleto > 0))
            {
                var ocorrenciasDoBoleto = new OcorrenciasDoPagamento()
                {
                    ChaveBoleto = pagamentoDaOrdemDePagamentoDeBoleto.ChaveBoleto,
                    Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                    Ocorrencia = "Cancelamento de Remessa para Pagamento",
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now
                };
                // As in processing, a stub boleto with only key, situation, empty NossoNumeroBanco
                // and one occurrence is enough for the bulk update and the occurrence insert.
                boletosParaAlterar.Add(new Boleto()
                {
                    BoeKey = pagamentoDaOrdemDePagamentoDeBoleto.ChaveBoleto,
                    SituacaoDoBoleto = Convert.ToInt16(BoletoSituacao.VinculadoOp),
                    NossoNumeroBanco = "",
                    ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>() { ocorrenciasDoBoleto }
                });
            }
            _todosOsPagamento.AtualizarSituacao(ObterBoletosComplemento(boletosParaAlterar));
            _servicoDePagamento.IncluirOcorreciaNoPagamento(boletosParaAlterar);

            //Cancelando remessa do TEC
            var tecParaAlterar = new List<TransferenciaEntreConta>();
            // As in processing, payments with a transfer id are split by the "TEC" or "TPC"
            // prefix into inter-account and client transfers.
            foreach (var pagamentoDaOrdemDePagamentoTec in pagamentoDaOrdemDePagamento.Where(x => x.TecId > 0 && x.NrTransferencia.StartsWith("TEC")))
            {
                var ocorrenciasDoTec = new OcorrenciasDoPagamento()
                {
                    ChaveTransferencia = pagamentoDaOrdemDePagamentoTec.TecId,
                    Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                    Ocorrencia = "Cancelamento de Remessa para Pagamento",
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now
                };
                var transParaAtualizar = new TransferenciaEntreConta
                {
                    Id = pagamentoDaOrdemDePagamentoTec.TecId,
                    Situacao = Convert.ToInt16(BoletoSituacao.VinculadoOp),
                    Ocorrencias = new List<OcorrenciasDoPagamento>() { ocorrenciasDoTec }
                };
                tecParaAlterar.Add(transParaAtualizar);
            }

            // Bulk situation update first, then occurrence inserts, matching the order used in
            // processing.
            _servicoDeTransferenciaEntreConta.AtualizarSituacao(tecParaAlterar.Select(x => x.Id).ToList(), BoletoSituacao.VinculadoOp);//atualizar em massa
            _servicoDePagamento.IncluirOcorreciaNoPagamento(tecParaAlterar);

            var tpcParaAlterar = new List<TransferenciaParaCliente>();
            foreach (var pagamentoDaOrdemDePagamentoTpc in pagamentoDaOrdemDePagamento.Where(x => x.TecId > 0 && x.NrTransferencia.StartsWith("TPC")))
            {
                var ocorrenciasDoTpc = new OcorrenciasDoPagamento()
                {
                    ChaveTransferencia = pagamentoDaOrdemDePagamentoTpc.TecId,
                    Origem = Convert.ToInt32(EnumOrigemOcorrenciaDoPagamento.GeracaoRemessa),
                    Ocorrencia = "Cancelamento de Remessa para Pagamento",
                    UsuarioProcesso = _usuarioConectado.UserName,
                    DataProcesso = DateTime.Now
                };
                tpcParaAlterar.Add(new TransferenciaParaCliente
                {
                    Id = pagamentoDaOrdemDePagamentoTpc.TecId,
                    Situacao = Convert.ToInt16(BoletoSituacao.VinculadoOp),
                    Ocorrencias = new List<OcorrenciasDoPagamento>() { ocorrenciasDoTpc }
                });
            }

            _servicoDeTransferenciaParaCliente.AtualizarSituacao(tpcParaAlterar.Select(c => c.Id).ToList(), BoletoSituacao.VinculadoOp);//atualizar em massa
            _servicoDePagamento.IncluirOcorreciaNoPagamento(tpcParaAlterar);

            // Status and date are reset before the order is saved, so a later Processar can treat
            // it as open again.
            ordemDePagamento.Status = StatusDaOrdemDePagamentoEnum.Aberto;
            ordemDePagamento.DataArquivo = null;
            RemoverArquivosDaOrdemDePagamento(ordemDePagamento.Codigo);
            _todasAsOrdensDePagamento.Atualizar(ordemDePagamento);
        }

        /// <summary>
        /// Deletes every archived file record of the order one by one by its own Codigo; with no
        /// archived files nothing is removed.
        /// </summary>
        private void RemoverArquivosDaOrdemDePagamento(int ordemDePagamento)
        {
            var arquivos = _todosOsArquivosDeOrdensDePagamento.ObterPor(ordemDePagamento);
            foreach (var arquivo in arquivos)
            {
                _todosOsArquivosDeOrdensDePagamento.Remover(arquivo.Codigo);
            }
        }

        /// <summary>
        /// Checks run in sequence and the first failure stops the cancellation. They are the
        /// "CANCELAR" rule set, then the Agendado transfer check, then the boleto lookup handed to
        /// DisparaExcessaoDoProcesso with a header message.
        /// </summary>
        private void VerifiqueSePodeCancelar(OrdemDePagamento ordemDePagamento)
        {
            var validacao = _validator.Validate(ordemDePagamento, ruleSet: "CANCELAR");
            if (!validacao.IsValid)
                throw new ValidationException(validacao.Errors);
            
            VerifiqueSePodeCancelarTransferenciaEntreContas(ordemDePagamento);
            // The id list takes ChaveBoleto from every payment, including transfer payments whose
            // boleto key may be zero.
            var ListaDeIds = ordemDePagamento.Pagamentos.Select(x => (long)x.ChaveBoleto).ToList();
            var filtro = new FiltroBoletoPagamento { ListaDeIds = ListaDeIds };
            var boletosPagamentos = _servicoDePagamento.ObterPor(filtro);


            string msg = "Cancelamento não permitido para essa Ordem de Pagamento\nDetalhes:";
            DisparaExcessaoDoProcesso(boletosPagamentos, msg);
        }

        private void VerifiqueSePodeCancelarTransferenciaEntreContas(OrdemDePagamento ordemDePagamento)
        {
            // Inter-account transfers are chosen here by TipoMeioPagamentoEnum, not by the TEC
            // prefix used elsewhere.
            var listaDeIdDasTransferenciasEmRemessa = ordemDePagamento.Pagamentos
                .Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaEntreContas)
                .Select(p => p.TecId).ToList();
            if (!listaDeIdDasTransferenciasEmRemessa.Any())
                return;

            // The query is already limited to Agendado, and the count below checks SituacaoEnum
            // again before deciding.
            var filtroTec = new FiltroTransferenciaEntreConta
            {
                ListaDeStatus = new List<int>() { (int)BoletoSituacao.Agendado },
                ListaDeIds = listaDeIdDasTransferenciasEmRemessa
            };
            var listaDeTransferenciaEntreContas = _servicoDeTransferenciaEntreConta.ObterPor(filtroTec);

            var quantidadeAgendadas = listaDeTransferenciaEntreContas.Count(b => b.SituacaoEnum == BoletoSituacao.Agendado);
            // The message starts with a newline and uses the enum's description text, so it reads
            // as a detail line after any preceding text.
            var strRetorno = "\nCancelamento não permitido para transferências com situação " + BoletoSituacao.Agendado.GetDescription() + "!";

            // A single Agendado transfer among the order's transfers is enough to block
            // cancellation, e.g. one of three.
            if (quantidadeAgendadas > 0)
                throw new Exception(strRetorno);
        }

        /// <summary>
        /// Validation for processing: the validator's "procesar" rule set first, which throws
        /// ValidationException on failure. After that come the payment, inter-account transfer and
        /// client transfer forecast checks, in that order.
        /// </summary>
        private void VerifiqueSePodeProcessar(OrdemDePagamento ordemDePagamento)
        {
            var validacao = _validator.Validate(ordemDePagamento, ruleSet: "procesar");
            if (!validacao.IsValid)
                throw new ValidationException(validacao.Errors);

            ValidarPrevisaoPagamento(ordemDePagamento);
            ValidarPrevisaoTransferenciaEntreContas(ordemDePagamento);
            ValidarPrevisaoTransferenciaParaCliente(ordemDePagamento);
        }
    }
}
