/*
 * Turns a stored bank statement import into bank statement entries in the external repository, one
 * per pending line, and also cancels batches of already processed imports. Processar reloads the
 * import and rejects it by status, then locks it as EmProcessamento and checks licensing. It then
 * loads the banks and company accounts, resolves each line's ledger account, and inserts each
 * line's entry in its own transaction, writing the returned code back onto the line. The import is
 * marked Processado only when no eligible line is left without a code. Any other failure reopens
 * it as Aberto and rethrows the error wrapped in a new exception.
 */
using MeldeVel.Dominio.Bancos;

using MeldeVel.Dominio.Comum;

using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;

using MeldeVel.Dominio.ConciliacaoBancaria.Enums;

using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;

using MeldeVel.Dominio.ContextoDaAplicacao;

using MeldeVel.Dominio.DetalhesDaEmpresas;

using MeldeVel.Dominio.Excessoes;

using MeldeVel.Dominio.Integridade;

using MeldeVel.Dominio.Licenciamentos;

using MeldeVel.Dominio.Sbo.ExtratosBancarios;

using MeldeVel.Infra.Tipos.Extensoes;

using System;

using System.Collections.Generic;

using System.Linq;



namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento

{

    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato

    {

        private void Processar(ExtratoProcessamento extratoProcessamento, Action<int, int, string> barraProgresso)

        {

            // Starts as an empty instance so the catch handler below still has an object to pass
            // when loading fails.
            var extratoProgressamentoSalvo = new ExtratoProcessamento();

            try

            {

                // Reloads from storage so the status check below uses the persisted status, not
                // whatever the caller's instance holds.
                extratoProgressamentoSalvo = ObterPor(extratoProcessamento.Id);



                // Processado and Cancelado are refused, and EmProcessamento is refused with the
                // user and start time. Aberto and any other status fall through to processing.
                switch (extratoProgressamentoSalvo.StatusEnum)

                {

                    case ExtratoProcessamentoStatusEnum.Processado:

                    case ExtratoProcessamentoStatusEnum.Cancelado:

                        throw new ArquivoProcessadoException($"Arquivos(s) Nº(s) [{extratoProgressamentoSalvo.Id}] com status [{extratoProgressamentoSalvo.StatusEnum.GetDescription()}] diferente de Aberto, não permitido(s) para Processamento!");

                    case ExtratoProcessamentoStatusEnum.EmProcessamento:

                        throw new ArquivoEmProcessamentoException($"Arquivos(s) Nº(s) [{extratoProgressamentoSalvo.Id}] está em [{extratoProgressamentoSalvo.StatusEnum.GetDescription()}] pelo usuário [{extratoProgressamentoSalvo.UsuarioProcesso}] iniciado em [{extratoProgressamentoSalvo.DataDeCriacao:dd/MM/yyyy HH:mm:ss}]!");

                }



                var mensagemDoStatus = $"Arquivo [{extratoProgressamentoSalvo.Id} - {extratoProgressamentoSalvo.Descricao}] de Extrato bloqueado";

                // The lock is written before any line work, so a second call made meanwhile hits
                // the EmProcessamento case above.
                AtualizarStatusProcessamentoEGerarLogBloqueio(extratoProgressamentoSalvo, mensagemDoStatus, ExtratoProcessamentoStatusEnum.EmProcessamento);



                // The configuration is looked up by the caller's ConfiguracaoExtratoId, not the
                // reloaded record's.
                var conceitoDoBanco = _todosOsExtratoConfiguracao.ObterPor(extratoProcessamento.ConfiguracaoExtratoId);



                // Lines are sorted by Id, so they are processed and reported in ascending Id
                // order.
                extratoProgressamentoSalvo.Linhas = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProgressamentoSalvo.Id).OrderBy(l => l.Id).ToList();



                // Licensing is checked once per distinct branch code found in the lines, before
                // anything is inserted.
                _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(extratoProgressamentoSalvo.Linhas.Select(c => c.CodigoDaFilial).ToList()));



                (var todosOsBancos, var contasBancariasDaEmpresa) = ObterBancosEContasDaEmpresa(extratoProgressamentoSalvo);



                var progressoAtual = 0;

                // The total counts every line, including those with operation Nenhuma or a zero
                // value, which are never pending.
                var totalDeExtratos = extratoProgressamentoSalvo.Linhas.Count();



                var linhasPendentesDeProcessamento = ObterLinhasPedenteProcessamento(extratoProgressamentoSalvo);

                var mensagem = $"Iniciando o processamento do arquivo [{extratoProgressamentoSalvo.Id}-{extratoProgressamentoSalvo.Descricao}]!";



                barraProgresso?.Invoke(progressoAtual, totalDeExtratos, mensagem);

                GerarLogSerivoSeNecessario(mensagem);



                // Lines that are not pending count as already done. For example, 10 lines with 3
                // pending start at 7, and the loop below ends at 10.
                progressoAtual = totalDeExtratos - linhasPendentesDeProcessamento.Count;



                // The extra progress report is only sent when a previous run or ineligible lines
                // already account for part of the total.
                if(linhasPendentesDeProcessamento.Count < totalDeExtratos)

                {

                    mensagem = "Extrados processados {0} de {1} ";

                    barraProgresso?.Invoke(progressoAtual, totalDeExtratos, mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratos));

                    GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratos, true));

                }



                // Each line commits separately, so a failure midway keeps the earlier lines'
                // codes. A rerun then picks up only the lines still lacking CodigoDoExtratoNoSap.
                foreach (var linha in linhasPendentesDeProcessamento)

                {

                    progressoAtual++;

                    MostrarMensagemProgressoProcessamentoExtrato(barraProgresso, totalDeExtratos, progressoAtual, linha);



                    var extratoBancario = new ExtratoBancario();



                    var bancoDaLinha = todosOsBancos.FirstOrDefault(b => b.Codigo == linha.Banco);

                    // A line whose bank code is not among the loaded banks aborts the whole file,
                    // and the catch below reopens it.
                    if (bancoDaLinha == null) throw new Exception("Banco [" + linha.Banco + "] não cadastrado no SAP");

                    // Runs outside the transaction and sets ContaContabil, and possibly Agencia
                    // and Conta, on the line. Those changes are persisted only by Atualizar inside
                    // the transaction.
                    PreencherContaContabilBanco(extratoProgressamentoSalvo, contasBancariasDaEmpresa, linha, extratoBancario, bancoDaLinha, conceitoDoBanco);



                    using (var transacao = _controleDeTransacao.Crie())

                    {

                        extratoBancario.Referencia = linha.DataContabil.Date.ToShortDateString();

                        var historico = linha.Historico?.Trim() ?? "";

                        if (conceitoDoBanco.ConcatenarCodigoHistoricoCategoriaLancamento)

                        {

                            // For Categoria "TAR" and Historico "TARIFA" this gives "TAR -
                            // TARIFA". If both are null, the result is just "-".
                            historico = $"{linha.Categoria?.Trim()} - {linha.Historico?.Trim()}".Trim();

                        }

                        extratoBancario.Historico = historico.MaxLength(254).Trim();

                        extratoBancario.CodigoExterno = linha.Ocorrencia.MaxLength(29).Trim();

                        extratoBancario.Vencimento = linha.DataContabil.Date;

                        // Holds ProcessamentoId only until Incluir returns the real entry code.
                        extratoBancario.CodigoExtrato = linha.ProcessamentoId;

                        extratoBancario.Documento = linha.Documento?.MaxLength(20)?.Trim();



                        // Any operation other than Debito is treated as a credit. Nenhuma lines
                        // never get here because the pending filter excludes them.
                        if (linha.TipoDeOperacaoEnum == ExtratoTipoOperacaoEnum.Debito)

                        {

                            extratoBancario.ValorDebito = Convert.ToDouble(linha.ValorLancamento);

                        }

                        else

                        {

                            extratoBancario.ValorCredito = Convert.ToDouble(linha.ValorLancamento);

                        }



                        if (conceitoDoBanco.PreencheRef1NumDocumento) extratoBancario.Referencia = linha.Documento;



                        // The order matters: insert the entry, store its code on the line, persist
                        // the line, then complete. If an exception occurs before Complete, the
                        // transaction is disposed without being completed.
                        var codigoExtratoBancario = _todosOsSboExtratoBancario.Incluir(extratoBancario);

                        extratoBancario.CodigoExtrato = codigoExtratoBancario;

                        linha.CodigoDoExtratoNoSap = codigoExtratoBancario;

                        _todosOsExtratoProcessamentoLinha.Atualizar(linha);

                        transacao.Complete();

                    }

                }



                mensagem = "Extrados processados {0} de {1} ";

                barraProgresso?.Invoke(progressoAtual, totalDeExtratos, mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratos));

                GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratos, true));



                AtualizarExtratoProcessamentoComoProcessado(extratoProgressamentoSalvo);

            }

            catch (Exception ex) when (ex is ArquivoEmProcessamentoException || ex is ArquivoProcessadoException)

            {

                // Status rejections are rethrown untouched and skip the reopening below, so
                // another user's EmProcessamento lock is left in place.
                throw;

            }

            catch (Exception e)

            {

                // Any other failure sets the file back to Aberto with the error text in the log.
                // Lines committed before the failure keep their codes.
                AtualizarStatusProcessamentoEGerarLogBloqueio(extratoProgressamentoSalvo, $"Arquivo [{extratoProgressamentoSalvo.Id} - {extratoProgressamentoSalvo.Descricao}] desbloqueado devido ao erro [{e.Message}] no processamento", ExtratoProcessamentoStatusEnum.Aberto);

                throw new Exception($"Não foi possivel processar o Arquivo Nº {extratoProcessamento.Id}" + "\nDetalhe: " + e.Message);

            }

        }



        /// <summary>
        /// Duplicate branch codes collapse into one entry each. For example, [1, 1, 2] gives two
        /// entries, both with the connected company's database.
        /// </summary>
        private List<EmpresaLicenciamento> ObterEmpresasParaValidarLicenca(List<int> filiais)

        {

            return (from grupoFiliais in filiais.GroupBy(f => f)

                    select new EmpresaLicenciamento

                    {

                        CodigoDaFilial = grupoFiliais.Key,

                        BancoDeDados = _empresaDoSapConectada.CompanyDb

                    }).ToList();

        }



        private (List<Banco> todosOsBancos, List<ContaBancariaDaEmpresa> contasBancariasDaEmpresa) ObterBancosEContasDaEmpresa(ExtratoProcessamento processamento)

        {

            // Bank codes are passed once per line, without removing duplicates.
            var codigosDosBancos = processamento.Linhas.Select(b => b.Banco).ToList();

            var todosOsBancos = _todosOsBancos.ObterPor(codigosDosBancos).ToList();

            var contasBancariasDaEmpresa = _todasAsContasBancariasDaEmpresa.ObterTodasPor(codigosDosBancos);

            return (todosOsBancos, contasBancariasDaEmpresa);

        }

        private void AtualizarExtratoProcessamentoComoProcessado(ExtratoProcessamento extratoProcessamento)

        {

            // Re-reads the lines from storage and applies the same eligibility rule as
            // ObterLinhasPedenteProcessamento.
            var linhasDoProcessamento = _todosOsExtratoProcessamentoLinha.ObterTodosPor(extratoProcessamento.Id);

            int qtdLinhasSemExtrato = linhasDoProcessamento.Count(c=>c.TipoDeOperacaoEnum != ExtratoTipoOperacaoEnum.Nenhuma && c.ValorLancamento > 0 && c.CodigoDoExtratoNoSap <= 0);

            // When any eligible line still lacks a code, the method returns early and the file
            // keeps the EmProcessamento status set earlier.
            if (qtdLinhasSemExtrato > 0) return; //Houve falha nas linhas



            extratoProcessamento.StatusEnum = ExtratoProcessamentoStatusEnum.Processado;

            extratoProcessamento.UsuarioProcesso = ObterUsuarioDoProcesso();

            // DataDeCriacao is overwritten with the server time, and it is the date shown in the
            // EmProcessamento rejection message.
            extratoProcessamento.DataDeCriacao = _dataDoServidor.DataAgora();

            _todosOsExtratoProcessamento.Atualizar(extratoProcessamento);

        }



        private static List<ExtratoProcessamentoLinha> ObterLinhasPedenteProcessamento(ExtratoProcessamento processamento)

        {

            // A line is pending when it has an operation other than Nenhuma, a positive value, and
            // no entry code yet (zero or negative).
            var linhas = (from x in processamento.Linhas

                          where x.TipoDeOperacaoEnum != ExtratoTipoOperacaoEnum.Nenhuma

                              && x.ValorLancamento > 0

                              && x.CodigoDoExtratoNoSap <= 0

                          select x).ToList();

            return linhas;

        }



        private void MostrarMensagemProgressoProcessamentoExtrato(Action<int, int, string> barraProgresso, int totalDeExtratros, int progressoAtual, ExtratoProcessamentoLinha linha)

        {

            // Above the limit, only every limite-th line reports progress. For example, limite 50
            // and 200 lines report at 50, 100, 150 and 200. At or below the limit, every line gets
            // a detailed message.
            var limite = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            if (totalDeExtratros > limite)

            {

                if (progressoAtual % limite != 0) return;



                var mensagem = "Extrados processados {0} de {1} ";

                barraProgresso?.Invoke(progressoAtual, totalDeExtratros, mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratros));

                GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratros, true));

            }

            else

            {

                var mensagem = $"Processando o extrato da conta origem [{linha.ContaOrigem}], valor [{linha.ValorLancamento}] de histórico [{linha.Historico}] ";

                barraProgresso?.Invoke(progressoAtual, totalDeExtratros, mensagem);

                GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratros, true));

            }

        }



        private void PreencherContaContabilBanco(ExtratoProcessamento extratoProcessamento, List<ContaBancariaDaEmpresa> contasDasEmpresas, ExtratoProcessamentoLinha linha,

            ExtratoBancario extratoBancario, Banco banco, ExtratoConfiguracao extratoConfiguracao)

        {

            ContaBancariaDaEmpresa contabilidadeBancaria;



            // With no configuration, matching ignores the agency.
            var usarAgencia = extratoConfiguracao != null && extratoConfiguracao.UsarAgenciaParaIdentificacaoDaContaBancaria;

            // Only the part before '-' is kept, then RemoverFormatacao is applied and leading
            // zeros are removed.
            var agenciaLinha = linha.Agencia?.Split('-')[0].RemoverFormatacao().TrimStart('0');

            var contaLinha = linha.Conta?.RemoverFormatacao().TrimStart('0');



            // For accounts written with a check digit, the first attempt matches on the whole
            // cleaned number. If that finds nothing, the code falls through to the split attempt
            // below.
            if (linha.Conta.Contains('-'))

            {

                // Contains is a substring test, so the first account in list order whose number
                // contains the line's number wins.
                contabilidadeBancaria = usarAgencia

                ? contasDasEmpresas.FirstOrDefault(cb => cb.CodigoDoBanco == banco.Codigo &&

                                                         cb.NumeroDaConta.Contains(contaLinha) &&

                                                         cb.NumeroDaAgencia.TrimStart('0') == agenciaLinha)

                : contasDasEmpresas.FirstOrDefault(cb => cb.CodigoDoBanco == banco.Codigo && cb.NumeroDaConta.Contains(contaLinha));



                if (contabilidadeBancaria != null)

                {

                    extratoBancario.ContaCodigo = contabilidadeBancaria.ContaContabil;

                    linha.ContaContabil = contabilidadeBancaria.ContaContabil;

                    // When the agency was not used for matching, the line takes its agency from
                    // the matched account.
                    if(!usarAgencia) linha.Agencia = contabilidadeBancaria?.NumeroDaAgencia;



                    return;

                }

            }



            // The fallback keeps only the part before '-', without leading zeros. For example,
            // "004567-8" becomes "4567".
            var contaLinhaSplit = linha.Conta?.Split('-')[0].TrimStart('0');

            contabilidadeBancaria = usarAgencia

                ? contasDasEmpresas.FirstOrDefault(cb => cb.CodigoDoBanco == banco.Codigo &&

                                                         cb.NumeroDaConta.Contains(contaLinhaSplit) &&

                                                         cb.NumeroDaAgencia.TrimStart('0') == agenciaLinha)

                : contasDasEmpresas.FirstOrDefault(cb => cb.CodigoDoBanco == banco.Codigo && cb.NumeroDaConta.Contains(contaLinhaSplit));



            // For a file whose BancoCodigo is "10002", an unmatched line falls back to the first
            // account registered for the bank's country and code. The line's Conta and Agencia are
            // then overwritten with that account's values, even when the earlier match succeeded.
            if (extratoProcessamento.BancoCodigo == "10002")

            {

                if (contabilidadeBancaria == null) contabilidadeBancaria = _todasAsContasBancariasDaEmpresa.ObterPorBanco(banco.Pais, banco.Codigo).FirstOrDefault();

                linha.Conta = contabilidadeBancaria?.NumeroDaConta;

                linha.Agencia = contabilidadeBancaria?.NumeroDaAgencia;

            }



            // An unresolved account aborts the whole file through the caller's catch.
            if (contabilidadeBancaria == null) throw new Exception("Conta bancária [" + linha.Conta + "] não cadastrada para o banco [" + linha.Banco + "]");



            extratoBancario.ContaCodigo = contabilidadeBancaria.ContaContabil;

            linha.ContaContabil = contabilidadeBancaria.ContaContabil;

        }



        public void Cancelar(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null)

        {

            var filtroPor = new FiltraExtratoProcessamento

            {

                ListaIds = extratoProcessamentos.Select(x => x.Id).ToList()

            };



            var todos = ObterPor(filtroPor);

            // Every requested file found in storage must be Processado. Requested ids that are not
            // found are not reported.
            var idsNaoCanceladoProcessado = todos.Where(x => x.StatusEnum != ExtratoProcessamentoStatusEnum.Processado).Select(x => x.Id).ToList();



            if (idsNaoCanceladoProcessado.Count > 0)

            {

                var textoIds = string.Join(",", idsNaoCanceladoProcessado.Select(x => x));



                throw new Exception("Arquivo Nº [" + textoIds + "] com status diferente de Processado, não permitidos para o cancelamento do processamento!");

            }



            // The per-file cancellations start only after the whole batch passes the status check.
            foreach (var item in todos)

            {

                Cancelar(item, barraProgresso);

            }

        }

    }

}
