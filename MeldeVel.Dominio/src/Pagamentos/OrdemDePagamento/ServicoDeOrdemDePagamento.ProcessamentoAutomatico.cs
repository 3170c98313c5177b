/*
 * Runs unattended payment processing for bank contracts. For each contract it selects generated
 * boletos and transfers, optionally limited to a due-date window, and turns them into payment
 * orders. It then either sends those orders online through the API or writes remittance files to
 * the contract's folder. Each contract runs in its own try block, so one failure is logged and the
 * loop moves on to the next contract. The same partial class also fills display descriptions on
 * orders and payments, and lists branches whose payer (sacado) address data is incomplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        /// <summary>
        /// Fills the human-readable description fields of orders and payments, and does nothing
        /// when preencherCombo is false; either list may be null and is then skipped.
        /// </summary>
        private void PreencherCombo(bool preencherCombo, List<OrdemDePagamento> ordensDePagamento = null,
            List<PagamentoDaOrdemDePagamento> pagamentosDaOrdemDePagamentos = null)
        {
            if (!preencherCombo)
                return;
            // Contracts and boleto segments are loaded once per call and searched in memory for
            // each item, rather than queried per order or payment.
            var contratos = _todosOsContratos.ObterTodos();
            var segmentosBoletos = _todosTipoSegmentoDeBoleto.ObterTodos();
            // Maps the third-party inscription type code to its label; only codes 0, 1 and 2 are
            // known.
            var ListaDeTipoDeInscricao = new Dictionary<int, string>
            {
                {0, "CPF"},
                {1, "CNPJ"},
                {2, "Outros"}
            };
            ordensDePagamento?.ForEach(ordemDePagamento =>
            {
                var contrato = contratos.FirstOrDefault(x => x.Codigo == ordemDePagamento.CodigoDoContratoBancario);
                // When no contract matches, contrato is null and the description becomes just " -
                // ".
                ordemDePagamento.ContratoDescricao = $"{contrato?.Codigo} - {contrato?.Descricao}";
                ordemDePagamento.StatusDescricao = ordemDePagamento.Status.GetDescription();
                ordemDePagamento.TipoDePagamentoDescricao = ordemDePagamento.TipoDePagamentoEnum.GetDescription();
            });
            pagamentosDaOrdemDePagamentos?.ForEach(pagamento =>
            {
                var contrato = contratos.FirstOrDefault(x => x.Codigo == pagamento.NumeroDoContrato);
                var segmentoBoleto = segmentosBoletos.FirstOrDefault(x => x.Key == pagamento.SegmentoDoBoleto);
                // FirstOrDefault on the dictionary returns a default pair (key 0, null value) when
                // the code is absent. For example, TipoInscricaoTerceiro = 5 gives the text "0 -
                // ".
                var tipoInscricao = ListaDeTipoDeInscricao.FirstOrDefault(x => x.Key == pagamento.TipoInscricaoTerceiro);
                pagamento.ContratoDescricao = $"{contrato?.Codigo} - {contrato?.Descricao}";
                pagamento.TipoMeioPagamentoDescricao = pagamento.TipoMeioPagamentoEnum.GetDescription();
                pagamento.TipoTransferenciaDescricao = pagamento.TipoDeTransferenciaEnum.GetDescription();
                pagamento.SegmentoDoBoletoDescricao = $"{segmentoBoleto.Key} - {segmentoBoleto.Value}";
                pagamento.FormaDePagamentoBancoDescricao = pagamento.FormaDePagamentoBancoEnum.GetDescription();
                pagamento.TipoChavePixDescricao = pagamento.TipoChavePix.GetDescription();
                pagamento.TipoInscricaoTerceiroDescricao = $"{tipoInscricao.Key} - {tipoInscricao.Value}";
            });
        }

        /// <summary>
        /// Processes the contracts in list order. logServico may be null, since every log call goes
        /// through ?.Invoke; the second argument carries an exception or null.
        /// </summary>
        public void ProcessamentoAutomatico(List<ContratoBancarioDePagamento> contratoBancarioDePagamentos, Action<string, object> logServico)
        {
            foreach (var contrato in contratoBancarioDePagamentos)
            {
                try
                {
                    // Selects generated boletos and transfers of this contract that are still
                    // pending, within the contract's due-date window if one is set.
                    var pagamentosSelecaoParaProcessar = ObterPagamentoParaProcessamentoAutomatico(logServico, contrato);

                    // A contract with nothing pending is logged and skipped before any order is
                    // created.
                    if (!pagamentosSelecaoParaProcessar.Any())
                    {
                        logServico?.Invoke($"Nenhuma previsão encontrada para processamento para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                        continue;
                    }

                    logServico?.Invoke($"Iniciando a inclusão da ordem de pagamento para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                    // Only selections whose BoletoOrigem.BoeNum is greater than zero become
                    // boletos; a null BoletoOrigem counts as 0 and is left out. The validation
                    // also reports partners whose fiscal data is incomplete.
                    var boletos = ValidaEnderecosDeParceirosParaGeracaoDeOrdemDePagamento(_servicoDePagamento.ConvertPagamentoSelecaoEmBoleto(
                            pagamentosSelecaoParaProcessar.Where(p => (p.BoletoOrigem?.BoeNum ?? 0) > 0).ToList()),
                        out var parceirosComProblemaFiscal, out var geraNFe);
                    // Partners with fiscal data problems are logged, and processing of the
                    // contract continues.
                    if (parceirosComProblemaFiscal.Any())
                        logServico?.Invoke("Parceiros [" +
                                   string.Join(",", parceirosComProblemaFiscal.Select(p => p.Codigo + " - " + (p?.NomeFantasia ?? p.RazaoSocial))) +
                                   "] com problema de dados ficais na inclusão da ordem de pagamento", null);
                    // The transfer conversions receive the whole selection, not a filtered subset.
                    var transferenciasEntreContas =
                        _servicoDePagamento.ConvertPagamentoSelecaoEmTransferenciaEntreContas(pagamentosSelecaoParaProcessar);
                    var transferenciasParaCliente =
                        _servicoDePagamento.ConvertPagamentoSelecaoEmTransferenciaParaClientes(pagamentosSelecaoParaProcessar);
                    // Online-API contracts create orders of the online inclusion type; all others
                    // create ordinary inclusion orders that are later written to a remittance
                    // file.
                    var tipoDeOrdemDePagamentoEnum = contrato.PagamentoOnlineApi
                        ? TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline
                        : TipoDaOrdemDePagamentoEnum.InclusaoDePagamento;
                    var idsNovasOrdens = string.Empty;
                    // idsNovasOrdens is filled by reference with the ids of the orders created, as
                    // comma-separated text; the returned message is only logged.
                    var messageRetorno = GeraOrdemDePagamentosOuIncluiPagamentosNaOrdemSelecionada(false,
                        boletos, transferenciasEntreContas,
                        transferenciasParaCliente, null,
                        ref idsNovasOrdens, tipoDeOrdemDePagamentoEnum);

                    // An empty id list means no order was created, so there is nothing to send or
                    // write for this contract.
                    if (string.IsNullOrEmpty(idsNovasOrdens))
                    {
                        logServico?.Invoke($"Nenhuma ordem foi gerada para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                        continue;
                    }

                    logServico?.Invoke($"Finalizando a inclusão da ordens de pagamento para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                    logServico?.Invoke($"{messageRetorno} para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                    // Empty entries are dropped before conversion, so "12,15," yields orders 12
                    // and 15.
                    var ordensDePagamentos = _todasAsOrdensDePagamento.ObterPor(idsNovasOrdens.Split(',')
                        .Where(o => !string.IsNullOrEmpty(o)).Select(o => o.To<int>()).ToList());

                    // Online contracts send their orders through the API and then continue to the
                    // next contract, so no remittance file is generated for them.
                    if (contrato.PagamentoOnlineApi)
                    {
                        logServico?.Invoke($"Iniciando o envio das previsões por API para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                        var retorno = ProcessarOnline(ordensDePagamentos);
                        if (retorno.Any())
                        {
                            // Each failed item is identified by its boleto key when that key is
                            // positive, otherwise by TecId, followed by partner code, name and
                            // error text.
                            var message = string.Join(",",
                                retorno.Select(p =>
                                    $"Previsão {(p.ChaveDoBoleto > 0 ? (decimal)p.ChaveDoBoleto : p.TecId)} {p.ParceiroCodigo} - {p.ParceiroNome} - [{p.MensagemErro}]"));
                            // All failures are joined into one message and passed to the logger
                            // both as text and wrapped in an exception.
                            logServico?.Invoke("Erro: " + message, new Exception(message));
                        }
                        logServico?.Invoke($"Finalizando o envio das previsões por API para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                        continue;
                    }


                    logServico?.Invoke($"Iniciando a geração do arquivo de remessa para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);

                    // Without a configured remittance folder the loop skips the file step, but the
                    // orders created above remain.
                    if (string.IsNullOrEmpty(contrato.DiretorioPadraoDeRemessa))
                    {
                        logServico?.Invoke($"Diretórios para salva a remessa não configurado para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                        continue;
                    }
                    // Writes the remittance files for the new orders into the folder and returns
                    // the generated file names, which are then logged.
                    var arquivosGerados = Processar(ordensDePagamentos, contrato.DiretorioPadraoDeRemessa);
                    if (arquivosGerados.Any())
                    {
                        var message = string.Join(",", arquivosGerados.Select(arquivo => $"[{arquivo}]"));
                        logServico?.Invoke("Arquivos gerados " + message, null);
                    }

                    logServico?.Invoke($"Finalizando a geração do arquivo de remessa para o contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above is logged with the contract and its
                    // message, and the loop moves on to the next contract.
                    logServico?.Invoke($"Erro: [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}] Mensagem: [{ex.Message}]", ex);
                }
            }
        }

        /// <summary>
        /// Builds three filters for boletos and both transfer kinds, all restricted to this
        /// contract with status and situation Gerado, and returns the combined selection.
        /// </summary>
        private List<PagamentoSelecao> ObterPagamentoParaProcessamentoAutomatico(Action<string, object> logServico, ContratoBancarioDePagamento contrato)
        {
            var filtroBoleto = new FiltroBoletoPagamento
            {
                ContratoCodigo = contrato.Codigo,
                StatusIds = new List<int> {(int) BoletoStatus.Gerado},
                SituacaoIds = new List<int> {(int) BoletoSituacao.Gerado}
            };

            var filtroTransferenciaEntreConta = new FiltroTransferenciaEntreConta
            {
                ContratosCodigo = new List<int> {contrato.Codigo},
                ListaDeStatus = new List<int> {(int) BoletoStatus.Gerado},
                ListaDeSituacao = new List<int> {(int) BoletoSituacao.Gerado}
            };

            var filtroTransferenciaParaCliente = new FiltroTransferenciaParaCliente
            {
                ContratosCodigo = new List<int> {contrato.Codigo},
                ListaDeStatus = new List<int> {(int) BoletoStatus.Gerado},
                ListaDeSituacao = new List<int> {(int) BoletoSituacao.Gerado}
            };

            // A positive day count limits due dates to today through today plus N. For example, N
            // = 5 covers today and the next five days; zero or a negative value applies no
            // due-date bounds.
            if (contrato.DiasVencimentoPrevisoesPagamento > 0)
            {
                var today = DateTime.Today;
                // The chained assignment gives all three filters the same start and end dates.
                filtroBoleto.VencimentoInicio =
                    filtroTransferenciaEntreConta.DataVencimentoDe =
                        filtroTransferenciaParaCliente.DataVencimentoDe = today;
                filtroBoleto.VencimentoTermino =
                    filtroTransferenciaEntreConta.DataVencimentoAte =
                        filtroTransferenciaParaCliente.DataVencimentoAte = today.AddDays(contrato.DiasVencimentoPrevisoesPagamento);
            }

            logServico?.Invoke($"Buscando pagamentos para processamento pelo contrato [{contrato.Codigo} - {contrato.DescricaoComContaEBanco}]", null);
            var pagamentos = _servicoDePagamento.ObterPagamentosParaOrdemDePagamento(filtroBoleto, filtroTransferenciaEntreConta, filtroTransferenciaParaCliente);
            return pagamentos;
        }

        /// <summary>
        /// Returns one Filial built from the payer data of every order whose payer fails
        /// validation. A branch can therefore appear several times, once per failing order.
        /// </summary>
        public List<Filial> ValidarDadosDoSacado(List<OrdemDePagamento> ordensDePagamento)
        {
            // Missing parameters are replaced by a default Parametro, so ObterSacado always
            // receives an instance.
            var parametros = _todosOsParametros.Obter() ?? new Parametro();
            var agruparContratos = ordensDePagamento.GroupBy(x => x.CodigoDoContratoBancario).ToList();
            var filiaisNaoGeraram = new List<Filial>();
            Filial filial = null;

            foreach (var contratoGrupo in agruparContratos)
            {
                // Orders are re-filtered by the group key and ordered by Codigo, so the result is
                // grouped by contract and sorted by order code within each group.
                var ordemsDePagamento = ordensDePagamento.Where(x => x.CodigoDoContratoBancario == contratoGrupo.Key).OrderBy(x => x.Codigo).ToList();

                foreach (var ordemDePagamento in ordemsDePagamento)
                {
                    // The contract is loaded again for every order, even when orders share the
                    // same contract.
                    var contrato = _servicoDoContrato.ObterPor(ordemDePagamento.CodigoDoContratoBancario, true);

                    var sacado = ObterSacado(contrato, parametros);
                    var preenchimentoDoSacadoEstaValido = ValidarPreenchimentoDoSacado(sacado);

                    if (!preenchimentoDoSacadoEstaValido)
                    {
                        // A new Filial is built for each failure. Its code comes from the
                        // contract, and the rest of its fields come from the payer data that
                        // failed.
                        filial = new Filial();
                        filial.Codigo = contrato.CodigoDaFilial;
                        filial.NomeDaEmpresa = sacado.Nome;
                        filial.Endereco = sacado.Endereco;
                        filial.Numero = sacado.NumeroDoEndereco;
                        filial.Bairro = sacado.BairroDoFavorecido;
                        filial.Cnpj = sacado.CnpjCpf;
                        filial.Cep = sacado.Cep;
                        filial.Pais = sacado.Pais;
                        filial.Uf = sacado.Uf;

                        filiaisNaoGeraram.Add(filial);
                    }
                }
            }
            
            return filiaisNaoGeraram;
        }

        /// <summary>
        /// Gets the branch's bank entity for the contract's branch and CEI code; the branch-name
        /// option is false when parametro is null.
        /// </summary>
        private EntidadeBancaria ObterSacado(ContratoBancarioDePagamento contrato, Parametro parametro)
        {
            var utilizarNomeDaFilial = parametro != null && parametro.UtilizarNomeDaFilial;
            var sacado = _servicoDeFilial.ObterEntidadeFilial(contrato.CodigoDaFilial, contrato.CodigoCei, utilizarNomeDaFilial);
            return sacado;
        }

        /// <summary>
        /// Uses reflection to go through the payer's public properties, but checks only Cep,
        /// Endereco, Cidade, Uf, Pais, EnderecoDeEmail and BairroDoFavorecido. Fields such as Nome
        /// or CnpjCpf are never checked.
        /// </summary>
        private bool ValidarPreenchimentoDoSacado(EntidadeBancaria sacado)
        {
            var sacadoEstaPreenchido = true;
            var sacadoProperties = sacado.GetType().GetProperties();

            foreach (var sacadoProperty in sacadoProperties)
            {
                var valor = sacadoProperty.GetValue(sacado);

                if (sacadoProperty.Name == nameof(sacado.Cep) || sacadoProperty.Name == nameof(sacado.Endereco) ||
                    sacadoProperty.Name == nameof(sacado.Cidade) || sacadoProperty.Name == nameof(sacado.Uf) ||
                    sacadoProperty.Name == nameof(sacado.Pais) || sacadoProperty.Name == nameof(sacado.EnderecoDeEmail) ||
                    sacadoProperty.Name == nameof(sacado.BairroDoFavorecido))
                {
                    // A value fails when it is null or its text is empty or only whitespace. The
                    // first failing field stops the loop and makes the result false.
                    if (valor == null || string.IsNullOrEmpty(valor.ToString().Trim()) ||
                        string.IsNullOrWhiteSpace(valor.ToString().Trim()))
                    {
                        sacadoEstaPreenchido = false;
                        break;
                    }
                }
            }

            return sacadoEstaPreenchido;
        }
    }
}
