/*
 * Normalizes each statement transaction's bank, agency, account, document and history fields,
 * finds the branch bank account it belongs to, and checks the file's tax ids against registered
 * branches. It also runs automatic import from watched directories and from API sources, removes
 * open statement processings, and processes a list of stored processings. ImportacaoAutomatica,
 * ImportacaoAutomaticaPorApi and Processar first store the error-log callback in the shared
 * _logDeErroServico field, so it is in place for the calls that follow. Remover and Processar both
 * reload the processings by id and check stored status before doing any work.
 */
namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using MeldeVel.Dominio.Comum;
    using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
    using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
    using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
    using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
    using MeldeVel.Dominio.ContextoDaAplicacao;
    using MeldeVel.Dominio.DetalhesDaEmpresas;
    using MeldeVel.Dominio.Filiais;
    using MeldeVel.Dominio.Integridade;
    using MeldeVel.Infra.Arquivos.Arquivos;
    using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
    using MeldeVel.Infra.Tipos.Extensoes;

    /// <summary>Responsável em processar o extrato bancário.</summary>
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>Obtém a conta de uma filial pelo código.</summary>
        ///
        /// <param name="extratoConfiguracao">The extrato configuracao.</param>
        /// <param name="transacao">          The transacao.</param>
        ///
        /// <returns>.</returns>
        private ExtratoConfiguracaoContas ObterContaBancariaDaFilial(ExtratoConfiguracao extratoConfiguracao, ExtratoTransacao transacao)
        {
            // A null configuration gives false here, so the lookup falls into the account-only
            // branch.
            var usarAgenciaParaIdentificacaoDaContaBancaria = extratoConfiguracao != null
                                                              && extratoConfiguracao.UsarAgenciaParaIdentificacaoDaContaBancaria;

            // The agency keeps only the part before the first '-', loses its formatting and loses
            // leading zeros, so "0123-4" and "123" compare as equal; a null agency stays null.
            var agenciaLinha = transacao.Agencia?.Split('-')[0].RemoverFormatacao().TrimStart('0');
            var contaLinha   = transacao.Conta?.RemoverFormatacao().TrimStart('0');

            // The account-only branch tries three matches in order and keeps the first hit. They
            // compare the configured account with formatting removed and leading zeros trimmed;
            // then only its part before '-' with leading zeros trimmed, so a configured
            // "0012345-6" matches a transaction account that normalizes to "12345"; then
            // formatting removed with zeros trimmed at both ends. The agency branch also needs the
            // normalized agencies to be equal, unless the transaction has no agency, and tries
            // only the first two account forms.
            var contaBancaria = !usarAgenciaParaIdentificacaoDaContaBancaria
                ? extratoConfiguracao.Contas.FirstOrDefault(c => c.BancoCodigo == transacao.Banco && c.Conta?.RemoverFormatacao().TrimStart('0') == contaLinha) ?? extratoConfiguracao.Contas.FirstOrDefault(c => c.BancoCodigo == transacao.Banco && c.Conta?.Split('-')[0].TrimStart('0') == contaLinha) ?? extratoConfiguracao.Contas.FirstOrDefault(c => c.BancoCodigo == transacao.Banco && c.Conta?.RemoverFormatacao().Trim('0') == contaLinha)
                : extratoConfiguracao.Contas.FirstOrDefault(c => c.BancoCodigo == transacao.Banco && ((c.Agencia?.Split('-')[0].TrimStart('0') == agenciaLinha) || string.IsNullOrEmpty(transacao.Agencia)) && c.Conta?.RemoverFormatacao().TrimStart('0') == contaLinha) ?? extratoConfiguracao.Contas.FirstOrDefault(c => c.BancoCodigo == transacao.Banco && ((c.Agencia?.Split('-')[0].TrimStart('0') == agenciaLinha) || string.IsNullOrEmpty(transacao.Agencia)) && c.Conta?.Split('-')[0].TrimStart('0') == contaLinha);

            // Null when no configured account matched under any rule.
            return contaBancaria;
        }

        /// <summary>
        /// Formata a agencia e conta de origem
        /// </summary>
        /// <param name="transacao">The transacao.</param>
        private void FormataAgenciaEContaOrigem(ExtratoTransacao transacao)
        {
            // Only digits are kept and leading zeros are dropped; an empty or null source becomes
            // an empty string.
            var agenciaOrigemLinha = !string.IsNullOrEmpty(transacao.AgenciaOrigem) ? transacao.AgenciaOrigem.SomenteNumeros()?.TrimStart('0') : string.Empty;
            var contaOrigemLinha = !string.IsNullOrEmpty(transacao.ContaOrigem) ? transacao.ContaOrigem.SomenteNumeros()?.TrimStart('0') : string.Empty;

            var isIntracao = transacao.TipoOcorrencia.Equals(Ocorrencia206Cdb);
            var isBancoItau = transacao.BancoOrigem.Equals("341");

            // For an Ocorrencia206Cdb occurrence whose BancoOrigem is "341" and that has an origin
            // agency, an empty origin account becomes the string form of decimal zero, so the
            // agency is never paired with a blank account.
            if (isIntracao && isBancoItau && !string.IsNullOrEmpty(agenciaOrigemLinha))
                contaOrigemLinha = string.IsNullOrEmpty(contaOrigemLinha) ? decimal.Zero.To<string>() : contaOrigemLinha;

            transacao.AgenciaOrigem = agenciaOrigemLinha;
            transacao.ContaOrigem = contaOrigemLinha;
        }

        /// <summary>
        /// Obter tipo de operacao de acordo com a configuracao
        /// </summary>
        /// <param name="transacao">The transacao.</param>
        /// <param name="categoria">The categoria.</param>
        /// <returns>.</returns>
        private ExtratoTipoOperacaoEnum ObterTipoDeLancamento(ExtratoTransacao transacao, ExtratoConfiguracaoCategoria categoria)
        {
            // When TipoOperacaoVemDoArquivo is set, the raw TipoLancamento from the file is cast
            // straight to the enum; otherwise the operation type comes from the matched category.
            return transacao.TipoOperacaoVemDoArquivo ? (ExtratoTipoOperacaoEnum)transacao.TipoLancamento : categoria.TipoOperacaoEnum;
        }

        /// <summary>
        /// Formata o historico do extrato
        /// </summary>
        /// <param name="extratoConfiguracao">The extrato configuracao.</param>
        /// <param name="transacao">          The transacao.</param>
        /// <returns>.</returns>
        private static string FormatarHistorico(ExtratoConfiguracao extratoConfiguracao, ExtratoTransacao transacao)
        {
            // The three flags are applied in this order: document appended, complement appended,
            // launch number prepended. With Historico "TED", Documento "123", ComplementoDocumento
            // "X" and NumeroLancamento "9" and all flags set, the result is "9 TED 123 X".
            var historico = transacao.Historico?.Trim();

            if (extratoConfiguracao.ConcatenarHistoricoComNrDocumentoNoRetorno)
            {
                // Starts again from Historico, not from the value built above, and a null
                // Documento leaves a trailing space that the next steps trim.
                historico = transacao.Historico?.Trim() + " " + transacao.Documento?.Trim();
            }

            if (extratoConfiguracao.ConcatenarDescricaoHistoricoComplamentoExtrato)
            {
                historico = historico?.Trim() + " " + transacao.ComplementoDocumento?.Trim();
            }

            if (extratoConfiguracao.ConcatenarCodigoLancamentoHistorico)
            {
                historico = transacao.NumeroLancamento?.Trim() + " " + historico?.Trim();
            }

            // Cut to 240 characters before the final trim, so the returned text can be shorter
            // than 240 if the cut lands after spaces.
            historico = historico?.Length > 240 ? historico.Substring(0, 240) : historico;

            return historico?.Trim();
        }

        /// <summary>Converte um número documento.</summary>
        ///
        /// <param name="transacao">The transacao.</param>
        private void ConverteNumeroDocumento(ExtratoTransacao transacao)
        {
            // Only leading zeros are dropped: "000456" becomes "456", "000" becomes an empty
            // string and null stays null.
            var documento = transacao.Documento?.TrimStart('0');
            transacao.Documento = documento;
        }

        /// <summary>Converte o convenio.</summary>
        ///
        /// <param name="transacao">The transacao.</param>
        private void ConverteConvenio(ExtratoTransacao transacao)
        {
            // Same rule as the document number: leading zeros only, null stays null.
            var convenio = transacao.Convenio?.TrimStart('0');
            transacao.Convenio = convenio;
        }

        /// <summary>Conveter agencia e conta.</summary>
        ///
        /// <param name="transacao">The transacao.</param>
        private static void ConverterAgenciaEConta(ExtratoTransacao transacao)
        {
            // Unlike the origin fields, no non-digit characters are removed here; an empty agency
            // becomes an empty string while a null account stays null.
            var agenciaLinha = !string.IsNullOrEmpty(transacao.Agencia) ? transacao.Agencia.TrimStart('0') : string.Empty;
            var contaLinha = transacao.Conta?.TrimStart('0');

            transacao.Agencia = agenciaLinha;
            transacao.Conta = contaLinha;
        }

        /// <summary>Formata banco de origem.</summary>
        ///
        /// <param name="codigoBancoDoArquivo">  The codigo banco do arquivo.</param>
        /// <param name="transacao">The transacao.</param>
        private void FormataBancoOrigem(string codigoBancoDoArquivo, ExtratoTransacao transacao)
        {
            // Valida se o banco de origem esta preenchido se sim retorna
            if (!string.IsNullOrEmpty(transacao.BancoOrigem?.SomenteNumeros()?.TrimStart('0')))
                return;

            // Se a agencia de origem e a de conta origem estiverem preenchida  setta o
            // banco atual do arquivo para compatibilizar
            if (!string.IsNullOrEmpty(transacao.AgenciaOrigem?.SomenteNumeros()?.TrimStart('0')) && !string.IsNullOrEmpty(transacao.ContaOrigem?.SomenteNumeros()?.TrimStart('0')))
                transacao.BancoOrigem = codigoBancoDoArquivo;
            else // Caso contrario limpa o banco de origem
                transacao.BancoOrigem = string.Empty;
        }

        /// <summary>Valida cnpjs do arquivo com as filiais do sap.</summary>
        ///
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="extratoTransacoes">     The extrato transacoes.</param>
        /// <param name="fileName">              Name of the file.</param>
        /// <param name="extratoConfiguracao">The extrato configuracao.</param>
        private void ValidaCnpjsDoArquivoComAsFiliaisDoSap(List<ExtratoTransacao> extratoTransacoes, string fileName, ExtratoConfiguracao extratoConfiguracao)
        {
            // When NaoImportarLoteDeExtratoDeFilialNaoCadastrada is set, no check runs and no
            // exception is thrown.
            if (extratoConfiguracao.NaoImportarLoteDeExtratoDeFilialNaoCadastrada)
            {
                return;
            }

            // Transactions without an Inscricao are skipped. Each id loses its symbols and is
            // left-padded with zeros to 14 characters; GroupBy then keeps each distinct id once.
            var listaCnpjDoArquivo = extratoTransacoes
                .Where(c => !(string.IsNullOrEmpty(c.Pais) || c.Pais == "BR") ? !string.IsNullOrEmpty(c.Inscricao?.Trim()) : !string.IsNullOrWhiteSpace(c.Inscricao))
                .Select(x => x.Inscricao.RemovaSimbolos().PadLeft(14, '0'))
                .GroupBy(x => x).Select(x => x.Key);

            // A single-company setup yields just the company converted into a branch.
            var todasFiliais = this.ObterListaDeFiliais();

            // CPFs get the same 14-character zero padding as the file ids, so an 11-digit CPF such
            // as "12345678901" is compared as "00012345678901"; branch CNPJs only lose their
            // symbols and empty values are dropped.
            var cnpjECpfsDasFiliais = todasFiliais.SelectMany(f => new[] { f.Cnpj?.RemovaSimbolos(), f.Cpf?.RemovaSimbolos().PadLeft(14, '0') }).Where(doc => !string.IsNullOrEmpty(doc)).Distinct().ToArray();
            var cnpjNaoCadastradosNasFiliais = listaCnpjDoArquivo.Where(x => cnpjECpfsDasFiliais?.Contains(x) != true).ToList();

            if (!cnpjNaoCadastradosNasFiliais.Any())
            {
                return;
            }

            var listaCnpjNaoCadastrado = string.Join(",", cnpjNaoCadastradosNasFiliais.Select(x => x));
            // One exception lists every unmatched id, comma-separated, with only the file name and
            // not its directory.
            throw new Exception("Não existem filiais cadastradas para os CNPJs[" + listaCnpjNaoCadastrado + "], presentes no arquivo [" + Path.GetFileName(fileName) + "]");
        }

        /// <summary>
        /// Obtem a lista de filiais
        /// </summary>
        /// <returns>.</returns>
        private List<Filial> ObterListaDeFiliais()
        {
            // The branch list is used only when the company has multiple branches enabled and the
            // repository returned a list; otherwise it is replaced below.
            var listaDeFiliais = _todasAsFiliais.ObterSomenteComCnpjECpf();
            var empresa = _detalhesDaEmpresa.Obter();
            if (listaDeFiliais != null && empresa.MultiplasFiliaisAtivada)
            {
                return listaDeFiliais;
            }

            listaDeFiliais = new List<Filial>();
            var empresaEmFilial = empresa.ConvertEmpresaEmFilial();
            listaDeFiliais.Add(empresaEmFilial);

            return listaDeFiliais;
        }

        /// <summary>Obtém o novo extrato processamento.</summary>
        ///
        /// <param name="bancoCodigo">      The banco codigo.</param>
        /// <param name="dataExtrato">      The data extrato.</param>
        /// <param name="fileName">         Name of the file.</param>
        /// <param name="dataCriacaoArquivo">The data criacao arquivo.</param>
        /// <param name="saldoInicial">     The saldo inicial.</param>
        /// <param name="hashArquivo">      The hash arquivo.</param>
        ///
        /// <returns>.</returns>
        private ExtratoProcessamento ObterNovoExtratoProcessamento(string bancoCodigo, DateTime dataExtrato, string fileName, DateTime dataCriacaoArquivo, decimal saldoInicial, int idExtrato, string hashArquivo = null)
        {
            // A new processing always starts in the Aberto status, stamped with the server clock
            // and the user or service that runs it.
            var extratoProcessamento = new ExtratoProcessamento
            {
                BancoCodigo = bancoCodigo,
                DataDeCriacao = _dataDoServidor.DataAgora(),
                DataExtrato = dataExtrato,
                Descricao = fileName.MaxLength(100), // 100 é o tamanho máximo da coluna no banco.
                StatusEnum = ExtratoProcessamentoStatusEnum.Aberto,
                UsuarioProcesso = this.ObterUsuarioDoProcesso(),
                DataArquivo = dataCriacaoArquivo,
                HashArquivo = hashArquivo,
                SaldoInicial = saldoInicial,
                ConfiguracaoExtratoId = idExtrato
            };
            return extratoProcessamento;
        }

        /// <summary>
        /// Obtem o usuario do processo.
        /// </summary>
        /// <returns>.</returns>
        private string ObterUsuarioDoProcesso()
        {
            // A service run is recorded as "SERVICO - " followed by the machine name; an
            // interactive run uses the connected user's name.
            return this.ChamdoPeloServico ? $"SERVICO - {_informacoesAmbiente.NomeMaquina}" : _usuarioConectado.UserName;
        }

        /// <summary>Valida se existe retorno para arquivo.</summary>
        ///
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="fileName">         Name of the file.</param>
        /// <param name="dataCriacaoArquivo">The data criacao arquivo.</param>
        /// <param name="extratoConfiguracao">The extrato configuracao.</param>
        /// <param name="hashDoArquivo">    The hash do arquivo.</param>
        private void ValidaSeExisteRetornoParaArquivo(string fileName, DateTime dataCriacaoArquivo, ExtratoConfiguracao extratoConfiguracao, string hashDoArquivo = null)
        {
            // With PermitirImportarArquivosComMesmoNome and a hash, the hash joins the duplicate
            // check, so a file with the same name but different content can be imported again.
            // Otherwise bank, name and creation date alone decide.
            if (extratoConfiguracao?.PermitirImportarArquivosComMesmoNome == true && !string.IsNullOrEmpty(hashDoArquivo))
            {
                if (_todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(extratoConfiguracao.BancoCodigo, fileName, dataCriacaoArquivo, hashDoArquivo))
                    throw new Exception("Arquivo " + fileName + " ja foi cadastrado para o Banco [" + extratoConfiguracao?.BancoCodigo + " - " + extratoConfiguracao?.BancoNome + "]");
            }
            else if (_todosOsExtratoProcessamento.ExisteProcessamentoDeExtratoParaOArquivoEBanco(extratoConfiguracao?.BancoCodigo, fileName, dataCriacaoArquivo))
                throw new Exception("Arquivo " + fileName + " ja foi cadastrado para o Banco [" + extratoConfiguracao?.BancoCodigo + " - " + extratoConfiguracao?.BancoNome + "]");
        }

        /// <summary>Importa automatica.</summary>
        ///
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="extratoConfiguracao">The extrato configuracao.</param>
        /// <param name="logDeErroServico">   The log de erro servico.</param>
        /// <param name="barraProgresso">     The barra progresso.</param>
        public void ImportacaoAutomatica(ExtratoConfiguracao extratoConfiguracao, Action<string, object> logDeErroServico = null, Action<int, int, string> barraProgresso = null)
        {
            // Stored in the shared field so the import calls made below can report through the
            // same callback.
            _logDeErroServico = logDeErroServico;

            // The Id is widened to a nullable decimal so a null configuration compares as not
            // zero; an Id of zero counts as no specific configuration.
            var extratoConfiguracaoZerado = (decimal?)extratoConfiguracao?.Id == decimal.Zero;

            var extratosConfiguracao = extratoConfiguracao == null || extratoConfiguracaoZerado ? new List<ExtratoConfiguracao>() : new List<ExtratoConfiguracao> { extratoConfiguracao };

            if (!extratosConfiguracao.Any())
            {
                // With no usable configuration given, every configuration flagged
                // ProcessarPeloServico is used instead.
                extratosConfiguracao = _servicoDeExtratoConfiguracao
                    .ObterTodos(false, false, false)
                    .Where(x => x.ProcessarPeloServico).ToList();
            }

            if (!extratosConfiguracao.Any())
            {
                throw new Exception("Nenhum Banco selecionado para importação de extrato bancário");
            }

            // API-based configurations are excluded here; ImportacaoAutomaticaPorApi handles them.
            foreach (var extratoConfiguracao2 in extratosConfiguracao.Where(x => !x.ExtratoOnlineApi))
            {
                var arquivos = _servicoDeInfraArquivo.BuscarArquivos(extratoConfiguracao2.DiretorioRetorno, extratoConfiguracao2.FiltroParaArquivo, 0);

                foreach (var arquivo in arquivos)
                {
                    try
                    {
                        // The file is moved to the imported folder only after Importar returns
                        // without an exception.
                        this.Importar(extratoConfiguracao2, arquivo, null, barraProgresso);
                        _servicoDeInfraArquivo.MoverParaImportados(arquivo);
                    }
                    catch (Exception ex)
                    {
                        // The inner exception's message is preferred when there is one. The failed
                        // file is moved to the error folder and the loop goes on with the next
                        // file.
                        var msgError = ex.InnerException?.Message ?? ex.Message;
                        _logDeErroServico?.Invoke("Erro: [" + msgError + "]", ex);
                        _servicoDeInfraArquivo.MoverParaErros(arquivo);
                    }
                }
            }
        }

        /// <summary>Importacao automática por API</summary>
        /// <param name="extratoConfiguracao">The extrato configuracao.</param>
        /// <param name="logDeErroServico">   The log de erro servico.</param>
        public void ImportacaoAutomaticaPorApi(ExtratoConfiguracao extratoConfiguracao, Action<string, object> logDeErroServico = null)
        {
            _logDeErroServico = logDeErroServico;
            // MontaLista fills the factory's OrigemDeImportacaoDeExtratoApi collection, which the
            // loop below reads.
            _fabricaDeOrigemDeImportacaoDeExtratoApi.MontaLista(extratoConfiguracao);
            var listaDeExtratosApi = new List<OrigemDeImportacaoDeExtratoApi>();

            foreach (var origemDeImportacaoDeExtratoApi in _fabricaDeOrigemDeImportacaoDeExtratoApi.OrigemDeImportacaoDeExtratoApi)
            {
                // The same list is reused for every source, so it is cleared first; a source not
                // flagged ProcessarPeloServico leaves it empty.
                listaDeExtratosApi.Clear();

                if (origemDeImportacaoDeExtratoApi.Value.ExtratoConfiguracao.ProcessarPeloServico)
                {
                    // Both start and end are set to yesterday, so each service run asks for
                    // exactly one day of operations.
                    origemDeImportacaoDeExtratoApi.Value.DataDeOperacaoInicial = DateTime.Today.AddDays(-1);
                    origemDeImportacaoDeExtratoApi.Value.DataDeOperacaoFinal = DateTime.Today.AddDays(-1);
                    listaDeExtratosApi.Add(origemDeImportacaoDeExtratoApi.Value);
                }

                try
                {
                    // This runs once per source and passes only the current source when it is
                    // processed by the service. Errors are logged without stopping the loop.
                    this.ImportarExtrato(null, null, listaDeExtratosApi, ExtensoesDeSimulacaoDeApi.SemRetornosSimulados(), null, true);
                }
                catch (Exception ex)
                {
                    var msgError = ex.InnerException?.Message ?? ex.Message;
                    logDeErroServico?.Invoke("Erro: [" + msgError + "]", ex);
                }
            }
        }

        /// <summary>Remover Listagem de extratos bancários que estão com situação como
        /// Aberto</summary>
        ///
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="extratoProcessamentos">The extrato processamentos.</param>
        /// <param name="barraProgresso">     The barra progresso.</param>
        public void Remover(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso)
        {
            // Processings are reloaded by id, so the stored status is checked rather than the
            // status on the objects passed in.
            var filtros = new FiltraExtratoProcessamento { ListaIds = extratoProcessamentos.Select(x => x.Id).ToList() };

            var listaDeExtratos = ObterPor(filtros);

            // Any single processing that is not Aberto rejects the whole batch before anything is
            // removed.
            var extratosSemStatusAberto = listaDeExtratos.Where(x => x.StatusEnum != ExtratoProcessamentoStatusEnum.Aberto).ToList().Select(x => x.Id).ToList();

            if (extratosSemStatusAberto.Count > decimal.Zero)
            {
                var idsSemStatusAberto = string.Join(",", extratosSemStatusAberto.Select(x => x));

                throw new Exception("Arquivos(s) Nº(s) [" + idsSemStatusAberto + "] com status diferente de Aberto, não permitidos para exclusão!");
            }

            // These steps run before the transaction control below is created. A processing with a
            // line carrying a positive CodigoDoExtratoNoSap is cancelled first; each processing
            // then has its history removed.
            listaDeExtratos.ForEach(extratoProcessamento =>
            {
                extratoProcessamento.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);

                var possuiExtratoSap = extratoProcessamento.Linhas.Where(x => x.CodigoDoExtratoNoSap > decimal.Zero).ToList();

                if (possuiExtratoSap.Count > decimal.Zero)
                {
                    Cancelar(extratoProcessamento, barraProgresso);
                }

                _todosOsProcessamentoExtratoHistorico.Remover(extratoProcessamento.Id);
            });

            IControleDeTransacao controleDeTransacao = _controleDeTransacao.Crie();

            try
            {
                // Lines are removed only for processings whose reloaded status is Aberto, while
                // every reloaded processing is passed to the removal after it.
                var ids = listaDeExtratos.Where(x => x.StatusEnum == ExtratoProcessamentoStatusEnum.Aberto).Select(x => x.Id).ToList();

                var menasgemDeProgresso = "Removendo [{0}] os arquivos de extrato selecionados";
                barraProgresso?.Invoke(1, 1, menasgemDeProgresso.FormatarMensagemProgresso(ids.Count, 0));
                this.GerarLogSerivoSeNecessario(menasgemDeProgresso.FormatarMensagemProgresso(ids.Count, 0));

                _todosOsExtratoProcessamentoLinha.RemoverTodos(ids.ToArray());
                _todosOsExtratoProcessamento.Remover(listaDeExtratos.ToArray());

                // Complete is reached only when both removals succeed; the finally block disposes
                // the control in either case.
                controleDeTransacao.Complete();
            }
            finally
            {
                controleDeTransacao?.Dispose();
            }
        }

        /// <summary>Processar arquivos de extrato.</summary>
        ///
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="extratoProcessamentos">The extrato processamentos.</param>
        /// <param name="barraProgresso">     The barra progresso.</param>
        /// <param name="logDeErroServico">   The log de erro servico.</param>
        public void Processar(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null, Action<string, object> logDeErroServico = null)
        {
            // Stored in the shared field so the per-processing calls below can report errors
            // through the same callback.
            _logDeErroServico = logDeErroServico;

            var filtros = new FiltraExtratoProcessamento { ListaIds = extratoProcessamentos.Select(x => x.Id).ToList() };

            var listaDeExtratos = ObterPor(filtros);

            var statusNaoProcessar = new List<ExtratoProcessamentoStatusEnum> { ExtratoProcessamentoStatusEnum.Conciliado, ExtratoProcessamentoStatusEnum.Processado };

            // Only Conciliado and Processado block processing; a processing in any other status
            // passes this check.
            var extratosSemStatusAberto = listaDeExtratos.Where(x => statusNaoProcessar.Contains(x.StatusEnum)).ToList().Select(x => x.Id).ToList();

            if (extratosSemStatusAberto.Count > decimal.Zero)
            {
                var idsSemStatusAberto = string.Join(",", extratosSemStatusAberto.Select(x => x));

                // One exception lists every blocked id and stops the batch before any processing
                // starts.
                throw new Exception("Arquivos(s) Nº(s) [" + idsSemStatusAberto + "] com status diferente de Aberto, não permitidos para Processamento!");
            }

            foreach (var extrato in listaDeExtratos)
            {
                // Processings are handed one at a time, in the order ObterPor returned them, to
                // the single-processing overload.
                Processar(extrato, barraProgresso);
            }
        }
    }
}
