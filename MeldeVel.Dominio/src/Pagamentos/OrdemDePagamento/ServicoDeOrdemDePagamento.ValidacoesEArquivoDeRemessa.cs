/*
 * Runs pre-processing checks on a payment order, writes its stored remittance files to disk, works
 * out the daily remittance sequence number, and removes boletos of partners with bad address or
 * fiscal data. The three ValidarPrevisao methods read the order's Pagamentos collection, which
 * ObterPagamentosDaOrdemDePagamento fills from the repository. Each one filters the payments by
 * payment kind, queries the matching service for status ids 2 and 3, and throws one Exception
 * listing per-state counts. The public SalveUltimoArquivoGeradoEm runs inside a transaction, picks
 * a target folder per contract, and writes each order's newest stored file through the private
 * overload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public partial class ServicoDeOrdemDePagamento : IServicoDeOrdemDePagamento
    {
        #region METODOS AUXILIARES GRAVACAO/VALIDACAO

        /// <summary>
        /// Boleto payments are checked through their ChaveBoleto keys, cast to long. The query
        /// result goes to DisparaExcessaoDoProcesso, which throws if any boleto is paid, cancelled,
        /// scheduled or awaiting release.
        /// </summary>
        private void ValidarPrevisaoPagamento(OrdemDePagamento ordemDePagamento)
        {
            var pagamentos = ordemDePagamento.Pagamentos
                                             .Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.Boleto)
                                             .Select(x => (long)x.ChaveBoleto)
                                             .ToList();

            // An order with no boleto payments skips the query and passes.
            if (!pagamentos.Any()) return;

            var filtroBoletoPagamento = new FiltroBoletoPagamento
            {
                StatusIds = new List<Int32> { 2, 3 },
                ListaDeIds = pagamentos
            };

            var boletosDaOrdemEncontradosNoFiltro = _servicoDePagamento.ObterPor(filtroBoletoPagamento);

            var mensagemPadraoDoProcesso = "Processamento não permitido para essa Ordem de Pagamento\n" +
                                      "Detalhes:";
            DisparaExcessaoDoProcesso(boletosDaOrdemEncontradosNoFiltro, mensagemPadraoDoProcesso);
        }

        /// <summary>
        /// Same check for between-account transfers, using the payments' ChaveBoleto values as
        /// transfer ids. Only the Pago and Cancelado statuses fail here; no situation checks are
        /// made, unlike for boletos.
        /// </summary>
        private void ValidarPrevisaoTransferenciaEntreContas(OrdemDePagamento ordemDePagamento)
        {
            var pagamentos = ordemDePagamento.Pagamentos
                                             .Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaEntreContas)
                                             .Select(p=>p.ChaveBoleto)
                                             .ToList();
            if (!pagamentos.Any()) return;

            var filtroTransferenciaEntreContas = new FiltroTransferenciaEntreConta
            {
                ListaDeStatus = new List<Int32> { 2, 3 },
                ListaDeIds = pagamentos
            };

            var transferenciasEntreContaDaOrdem = _servicoDeTransferenciaEntreConta.ObterPor(filtroTransferenciaEntreContas);

            var mensagemPadraoDoProcesso = "Processamento não permitido para essa Ordem de Pagamento\n" +
                                           "Detalhes:";

            // Returned records in any other status are counted nowhere and do not block
            // processing.
            var boletosJaBaixados = transferenciasEntreContaDaOrdem.Count(b => b.StatusEnum == BoletoStatus.Pago);
            var boletosCancelados = transferenciasEntreContaDaOrdem.Count(b => b.StatusEnum == BoletoStatus.Cancelado);

            if (boletosJaBaixados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosJaBaixados}] transferências entre contas já baixadas";
            if (boletosCancelados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosCancelados}] transferências entre contas cancelados";
            // Both counts can appear in one message. For example, 2 paid and 1 cancelled gives the
            // header, then one line with [2] and one with [1], and then the throw.
            if (boletosJaBaixados > 0 || boletosCancelados > 0) throw new Exception(mensagemPadraoDoProcesso);
        }

        /// <summary>
        /// Mirror of the between-account check for client transfers. The filter, counted statuses
        /// and throw condition are identical; only the message wording differs.
        /// </summary>
        private void ValidarPrevisaoTransferenciaParaCliente(OrdemDePagamento ordemDePagamento)
        {
            var pagamentos = ordemDePagamento.Pagamentos
                                             .Where(x => x.TipoMeioPagamentoEnum == TiposDeMeioPagamento.TransferenciaParaCliente)
                                             .Select(p=> p.ChaveBoleto)
                                             .ToList();
            if (!pagamentos.Any()) return;

            var filtroTransferenciaParaCliente = new FiltroTransferenciaParaCliente
            {
                ListaDeStatus = new List<Int32> { 2, 3 },
                ListaDeIds = pagamentos
            };

            var transferenciasParaClienteDaOrdem = _servicoDeTransferenciaParaCliente.ObterPor(filtroTransferenciaParaCliente);

            var mensagemPadraoDoProcesso = "Processamento não permitido para essa Ordem de Pagamento\n" +
                                           "Detalhes:";

            var boletosJaBaixados = transferenciasParaClienteDaOrdem.Count(b => b.StatusEnum == BoletoStatus.Pago);
            var boletosCancelados = transferenciasParaClienteDaOrdem.Count(b => b.StatusEnum == BoletoStatus.Cancelado);

            if (boletosJaBaixados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosJaBaixados}] transferências para cliente já baixadas";
            if (boletosCancelados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosCancelados}] transferências para cliente já cancelados";
            if (boletosJaBaixados > 0 || boletosCancelados > 0) throw new Exception(mensagemPadraoDoProcesso);
        }

        /// <summary>
        /// Status counts use BoeStatusEnum and situation counts use BoletoSituacaoEnum, so one
        /// boleto can add to both a status line and a situation line. If all four counts are zero,
        /// nothing is thrown and the message is discarded.
        /// </summary>
        private void DisparaExcessaoDoProcesso(List<Boleto> boletosDaOrdemEncontradosNoFiltro, string mensagemPadraoDoProcesso)
        {
            var boletosJaBaixados = boletosDaOrdemEncontradosNoFiltro.Count(b => b.BoeStatusEnum == BoletoStatus.Pago);
            var boletosCancelados = boletosDaOrdemEncontradosNoFiltro.Count(b => b.BoeStatusEnum == BoletoStatus.Cancelado);
            var boletosAgendados = boletosDaOrdemEncontradosNoFiltro.Count(b => b.BoletoSituacaoEnum == BoletoSituacao.Agendado);
            var boletosAguardandoLiberacao = boletosDaOrdemEncontradosNoFiltro.Count(b => b.BoletoSituacaoEnum == BoletoSituacao.AguardandoLiberacao);
            if (boletosJaBaixados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosJaBaixados}] boletos já baixados no SAP";
            if (boletosCancelados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosCancelados}] boletos já cancelados no SAP";
            if (boletosAgendados > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosAgendados}] boletos agendados no SAP";
            if (boletosAguardandoLiberacao > 0) mensagemPadraoDoProcesso += $"\nExistem [{boletosAguardandoLiberacao}] boletos aguardando liberação no banco";
            if (boletosJaBaixados > 0 || boletosCancelados > 0 || boletosAgendados > 0 || boletosAguardandoLiberacao > 0) throw new Exception(mensagemPadraoDoProcesso);
        }

        /// <summary>
        /// Replaces the order's Pagamentos with the repository result for its Codigo. It mutates
        /// the passed instance and returns that same instance.
        /// </summary>
        private OrdemDePagamento ObterPagamentosDaOrdemDePagamento(OrdemDePagamento ordemDePagamento)
        {
            ordemDePagamento.Pagamentos = _todasOsPagamentosDaOrdemDePagamento.ObterPor(ordemDePagamento.Codigo);
            return ordemDePagamento;
        }

        #endregion

        #region PROCESSO DE GERACAO DAS ORDENS DE PAGAMENTO PARA ARQUIVO

        /// <summary>
        /// Writes the newest stored file of every order and returns the written paths, grouped by
        /// contract and sorted by Codigo within each group. Complete is reached only if every write
        /// succeeds; any exception, such as an order with no stored file, leaves the loop before
        /// it.
        /// </summary>
        public List<String> SalveUltimoArquivoGeradoEm(List<OrdemDePagamento> ordensDePagamento, String pastaSelecionada = null)         
        {
            var caminhoDoArquivosDasOrdensDePagamento = new List<string>();

            using (IControleDeTransacao transacao = _controleDeTransacao.Crie())
            {
                // A default Parametro stands in when none is stored, so the property read below
                // never runs on null.
                var parametro = _todosOsParametros.Obter() ?? new Parametro();

                var ordensPorContratoGroup = ordensDePagamento
                                            .GroupBy(x => x.CodigoDoContratoBancario)
                                            .ToList();

                foreach (var contratoGrupo in ordensPorContratoGroup)
                {
                    var contrato = _todosOsContratos.ObterPor(contratoGrupo.Key);

                    // The caller's folder is used only when the parameter allows it and the folder
                    // is not blank after trimming; the untrimmed value is what gets passed on.
                    // Otherwise the contract's default remittance directory is used.
                    var diretorioDeArquivoDeRemessaESelecionado = parametro.PermitirAlterarDiretorioRemessa && !string.IsNullOrEmpty(pastaSelecionada?.Trim())
                                                                    ? pastaSelecionada 
                                                                    : contrato.DiretorioPadraoDeRemessa;

                    contratoGrupo.Where(x =>  x.CodigoDoContratoBancario == contratoGrupo.Key)
                                 .OrderBy(x => x.Codigo).ToList()
                                 .ForEach(ordemDePagamento =>
                                 {
                                     var caminhoDoArquivoDaOrdemDePagamento = SalveUltimoArquivoGeradoEm(ordemDePagamento, diretorioDeArquivoDeRemessaESelecionado);
                                     caminhoDoArquivosDasOrdensDePagamento.Add(caminhoDoArquivoDaOrdemDePagamento);
                                 });
                }
                transacao.Complete();
            }
            return caminhoDoArquivosDasOrdensDePagamento;
        }

        
        /// <summary>
        /// Loads the order's stored files and takes the one with the latest DataDeCriacao. It
        /// builds the target path from the order's payment type and the stored file name, then
        /// writes the file's bytes there. File.WriteAllBytes replaces any file already at the
        /// returned path.
        /// </summary>
        private String SalveUltimoArquivoGeradoEm(OrdemDePagamento ordemDePagamento, String diretrioDeGeracao)
        {
            // OrderBy is stable, so if two files share the newest DataDeCriacao, the one listed
            // later by the repository wins.
            var ultimoArquivoDaOrdemDePagamento = _todosOsArquivosDeOrdensDePagamento.ObterPor(ordemDePagamento.Codigo)
                                                                                      .OrderBy(c => c.DataDeCriacao)
                                                                                      .LastOrDefault();

            // An order with no saved file aborts the whole batch in the public caller.
            if (ultimoArquivoDaOrdemDePagamento == null) throw new Exception("Não há nenhum arquivo salvo no banco de dados");

            var nomeDeArquivoDeRemessa = new NomeDeArquivoDeRemessa();
            nomeDeArquivoDeRemessa.TipoDaRemessa = ordemDePagamento.TipoDePagamentoEnum;

            var stream = _todosOsArquivosDeOrdensDePagamento.ObterDadosBinarios(ultimoArquivoDaOrdemDePagamento.Codigo);
            var pathFormated = nomeDeArquivoDeRemessa
                                                        .ObtenhaCaminhoDeArquivoQueNaoExiste(diretrioDeGeracao, ultimoArquivoDaOrdemDePagamento.NomeDoArquivo);
            File.WriteAllBytes(pathFormated, stream);
            return pathFormated;
        }

        /// <summary>
        /// Returns a 1-based sequence number for today's remittance file. If no contract with the
        /// same bank and agreement number has the per-agreement sequence flag, only this contract's
        /// processed orders are counted. Otherwise stored files are counted across all orders of
        /// the flagged contracts.
        /// </summary>
        public Int32 ObterSequenciaDiariaDoArquivoDeRemessa(ContratoBancarioDePagamento contrato)
        {
            var sequenciaInicial = 1;
            var contratosMesmoConvenio = _todosOsContratos.ObterTodos()
                                                          .Where(c => c.CodigoDoBanco == contrato.CodigoDoBanco
                                                          && c.NumeroDoConvenio == contrato.NumeroDoConvenio
                                                          && c.SequenciaDiariaDoArquivoPorConvenio)
                                                          .ToList();
            // Example: this contract has 3 processed orders whose DataArquivo is today, giving 3 +
            // 1 = 4. Orders with no DataArquivo never match.
            if (!contratosMesmoConvenio.Any())
            {
                var ordensProcessadasNoDia = _todasAsOrdensDePagamento
                                              .ObterTodasPorStatus(contrato.Codigo, StatusDaOrdemDePagamentoEnum.Processado)
                                              .Count(x => x.DataArquivo?.Date == DateTime.Now.Date) + sequenciaInicial;
                return ordensProcessadasNoDia;
            }

            // ToDictionary throws if two matching contracts share a Codigo. The dictionary only
            // serves the ContainsKey lookup below.
            var dictionaryContrato = contratosMesmoConvenio.ToDictionary(c => c.Codigo, c => c);

            // "Today" is compared as short date strings from the current culture, which matches
            // calendar days the same way as the Date comparison above.
            var ordensProcessadas = _todasAsOrdensDePagamento
                                        .ObterTodasPorStatus(StatusDaOrdemDePagamentoEnum.Processado)
                                        .Where(x => x.DataArquivo?.ToShortDateString() == DateTime.Now.ToShortDateString()
                                        && dictionaryContrato.ContainsKey(x.CodigoDoContratoBancario))
                                        .ToList();

            // No processed order today under the shared agreement means the first sequence, 1.
            if (!ordensProcessadas.Any()) return sequenciaInicial;

            // This branch counts stored files, not orders. Example: two orders today with 1 and 2
            // stored files give 3 + 1 = 4.
            var sequencia = 0;
            foreach (var ordemDePagamento in ordensProcessadas)
            {
                sequencia += _todosOsArquivosDeOrdensDePagamento.ObterPor(ordemDePagamento.Codigo).Count();
            }
            sequencia += sequenciaInicial;

            return sequencia;
        }

        /// <summary>
        /// Returns the selected boletos minus those belonging to partners with address or fiscal
        /// problems. The out list holds those partners, and the out message names the address types
        /// to fix. When nothing is wrong, the input list itself is returned with an empty message.
        /// </summary>
        public List<Boleto> ValidaEnderecosDeParceirosParaGeracaoDeOrdemDePagamento(List<Boleto> boletosSelecionados, out List<Parceiro> listaDeParceirosComProblemasDeEderecoEDadosFiscais, out String mensagem)
        {
            if (!boletosSelecionados.Any())
            {
                mensagem = string.Empty;
                listaDeParceirosComProblemasDeEderecoEDadosFiscais = new List<Parceiro>();
                return boletosSelecionados;
            }

            // Partners are matched to boletos below by comparing the partner's Codigo with the
            // boleto's CardCode.
            listaDeParceirosComProblemasDeEderecoEDadosFiscais = ObtenhaListaDeParceirosComEnderecosInvalidos(boletosSelecionados);

            if (listaDeParceirosComProblemasDeEderecoEDadosFiscais.Count <= 0)
            {
                mensagem = string.Empty;
                return boletosSelecionados;
            }

            var todosOsContratos = _todosOsContratos.ObterTodos().ToList();
            var parceirosCodigos = listaDeParceirosComProblemasDeEderecoEDadosFiscais.Select(x => x.Codigo).ToList();
            var boletosDosParceiros = boletosSelecionados.Where(b => parceirosCodigos.Contains(b.CardCode)).ToList();

            var chavesContratos = boletosDosParceiros.GroupBy(x => x.CodigoDoContrato)
                                                     .Select(x => x.Key)
                                                     .ToList();

            var valores = new List<String>();
            var listDoTipoDeEnderecoDeContrato = _todosOsTipoDeEndereco.ObterTodosChavesDeValores();
            // For each contract of a problem boleto, the contract's address type value is recorded
            // and stamped on that contract's problem partners. Contracts not found in the
            // repository are skipped. A partner with boletos under several contracts keeps the
            // value of the last contract processed.
            foreach (var contratoCodigo in chavesContratos)
            {
                var parceirosDoContrato = boletosDosParceiros.Where(x => x.CodigoDoContrato == contratoCodigo)
                                                             .Select(x => x.CardCode);
                var contrato = todosOsContratos.FirstOrDefault(c => c.Codigo == contratoCodigo);

                if (contrato is null) continue;

                var tipoDeEncereco = listDoTipoDeEnderecoDeContrato.FirstOrDefault(x => x.Key == contrato.CodigoDoTipoDeEndereco);
                // Two contracts with the same address type add the same value twice, so it repeats
                // in the message.
                valores.Add(tipoDeEncereco.Value);

                listaDeParceirosComProblemasDeEderecoEDadosFiscais
                    .Where(x => parceirosDoContrato.Contains(x.Codigo)).ToList()
                    .ForEach(x => { x.CodigoDoEnderecoPadraoDePagamento = tipoDeEncereco.Value; });
            }

            // Values are joined with commas and no spaces; for example, types A and B become
            // "A,B".
            var tipoEndercoMensagem = string.Empty;
            valores.ForEach(tipoEndereco =>
            {
                tipoEndercoMensagem = !string.IsNullOrEmpty(tipoEndercoMensagem) ? tipoEndercoMensagem + "," + tipoEndereco : tipoEndereco;
            });
            mensagem = $"Existem parceiro(s) com dados de endereços/dados fiscais invalidos ou incompletos!" +
                        $"\nAjuste os cadastros de endereços do tipo [{tipoEndercoMensagem}]" +
                        " e dados fiscais[CNPJ/CPF] da lista de parceiros a seguir e execute o processo novamente!";
            // Exclusion is by BoeKey: any selected boleto whose BoeKey matches a problem partner's
            // boleto is dropped.
            return boletosSelecionados.Where(c => !boletosDosParceiros.Select(x => x.BoeKey).Contains(c.BoeKey)).ToList();
        }

        #endregion
    }
}
