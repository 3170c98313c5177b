/*
 * Imports bank return files for cheque custody and carries each one through the states open,
 * validated and processed. AdicionarRetorno reads a file through the contract's current account
 * and a cheque layout, turns every cheque occurrence into a stored occurrence with its reasons,
 * and saves all of it as one open return. ValidarRetorno links each occurrence to a contract
 * cheque by number. ProcessarRetorno then pushes each linked occurrence's status onto its cheque
 * through the custody cheque service. Removing and cancelling validation undo those steps, and
 * ImportacaoRetorno runs AdicionarRetorno over a whole folder.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos
{
    /// <summary>
    /// Return files of cheque custody: a file is read with the contract's cheque layout into one
    /// occurrence a cheque (open); validating matches each occurrence with the contract's cheque
    /// in custody of that number (validated); processing gives each matched cheque the status of
    /// its occurrence (processed).
    /// </summary>
    public class ServicoCustodiaDeChequeRetorno : IServicoCustodiaDeChequeRetorno
    {
        private readonly ITodasAsCustodiaDeChequeRetorno _todasAsCustodiaDeChequeRetorno;
        private readonly ITodasAsCustodiaDeChequeRetornoOcorrencia _todasAsOcorrencias;
        private readonly ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo _todosOsMotivos;
        private readonly ITodasAsCustodiaDeChequeRetornoLancamento _todosOsLancamentos;
        private readonly IFiltraCustodiaDeChequeRetornoPorContrato _filtroPorContrato;
        private readonly IFiltraCustodiaDeChequeRetornoPorData _filtroPorData;
        private readonly IFiltraCustodiaDeChequeRetornoPorStatus _filtroPorStatus;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        private readonly IServicoCobrancaLayout _servicoCobrancaLayout;
        private readonly IServicoCustodiaCheque _servicoCustodiaCheque;
        private readonly IControleDeTransacao _controleDeTransacao;

        public ServicoCustodiaDeChequeRetorno(ITodasAsCustodiaDeChequeRetorno todasAsCustodiaDeChequeRetorno,
            ITodasAsCustodiaDeChequeRetornoOcorrencia todasAsOcorrencias, ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo todosOsMotivos,
            ITodasAsCustodiaDeChequeRetornoLancamento todosOsLancamentos, IFiltraCustodiaDeChequeRetornoPorContrato filtroPorContrato,
            IFiltraCustodiaDeChequeRetornoPorData filtroPorData, IFiltraCustodiaDeChequeRetornoPorStatus filtroPorStatus,
            IServicoDeContaCorrente servicoDeContaCorrente, IServicoCobrancaLayout servicoCobrancaLayout,
            IServicoCustodiaCheque servicoCustodiaCheque, IControleDeTransacao controleDeTransacao)
        {
            _todasAsCustodiaDeChequeRetorno = todasAsCustodiaDeChequeRetorno;
            _todasAsOcorrencias = todasAsOcorrencias;
            _todosOsMotivos = todosOsMotivos;
            _todosOsLancamentos = todosOsLancamentos;
            _filtroPorContrato = filtroPorContrato;
            _filtroPorData = filtroPorData;
            _filtroPorStatus = filtroPorStatus;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _servicoCobrancaLayout = servicoCobrancaLayout;
            _servicoCustodiaCheque = servicoCustodiaCheque;
            _controleDeTransacao = controleDeTransacao;
        }

        /// <summary>
        /// Loads the reasons for all the return's occurrences in a single query and then hands each
        /// occurrence the reasons whose OcorrenciaId equals its Codigo. An occurrence with no
        /// matching reason gets an empty list, not null.
        /// </summary>
        public List<CustodiaDeChequeRetornoOcorrencia> ObterOcorrencias(int retornoId)
        {
            var ocorrencias = _todasAsOcorrencias.ObterPor(retornoId);
            var motivos = _todosOsMotivos.ObterPor(ocorrencias.Select(o => o.Codigo).ToList());
            ocorrencias.ForEach(o => o.Motivos = motivos.Where(m => m.OcorrenciaId == o.Codigo).ToList());
            return ocorrencias;
        }

        /// <summary>
        /// Builds the filter list only from the criteria that were given, so an empty
        /// FiltroCustodiaDeChequeRetorno passes an empty array to the repository. The three filters
        /// are injected instances whose properties are set on every call, so each one holds the
        /// values of the most recent query.
        /// </summary>
        public List<CustodiaDeChequeRetorno> ObterPor(FiltroCustodiaDeChequeRetorno filtro)
        {
            var filtros = new List<IFiltraCustodiaDeChequeRetorno>();
            if (filtro.ContratoId > 0)
            {
                _filtroPorContrato.ContratoId = filtro.ContratoId;
                filtros.Add(_filtroPorContrato);
            }
            // A single bound is enough to add the date filter; the bound that is missing is passed
            // through as null.
            if (filtro.DataArquivoDe.HasValue || filtro.DataArquivoAte.HasValue)
            {
                _filtroPorData.DataDeInicio = filtro.DataArquivoDe;
                _filtroPorData.DataDeTermino = filtro.DataArquivoAte;
                filtros.Add(_filtroPorData);
            }
            // A null or empty status list adds no status filter at all, rather than a filter that
            // matches nothing.
            if (filtro.StatusIds != null && filtro.StatusIds.Any())
            {
                _filtroPorStatus.StatuIds = filtro.StatusIds;
                filtros.Add(_filtroPorStatus);
            }
            return _todasAsCustodiaDeChequeRetorno.ObterPor(filtros.ToArray());
        }

        /// <summary>
        /// A file already imported under the same name and date is refused.
        /// </summary>
        public void AdicionarRetorno(ContratoBancario contratoBancario, string nomeDoArquivo, Action<int, int, string> barraDeProgresso = null)
        {
            // The duplicate check uses the file name and the date part of its creation time. A
            // file created at 14:30 is compared as midnight of that day, so the same name created
            // later on the same day is refused.
            var arquivo = new FileInfo(nomeDoArquivo);
            if (_todasAsCustodiaDeChequeRetorno.ObterPor(arquivo.Name, arquivo.CreationTime.Date).Any())
                throw new Exception($"O arquivo de retorno [{arquivo.Name}] já foi importado.");

            // The account is asked for with remittance and return processing enabled, and the
            // reading below depends on that mode.
            var contaCorrente = _servicoDeContaCorrente.ObterContaCorrente(contratoBancario, contratoBancario.ModalidadeId, processarOsArquivosRemessaRetorno: true);
            // The cheque layouts of the contract's bank read the file, as they write the remittance.
            contaCorrente.LayoutDeCobranca = _servicoCobrancaLayout.ObterPor(new List<int> { 14, 12, 13 }, contratoBancario.BancoNumero).FirstOrDefault()?.CodigoDoLayout
                                             ?? throw new Exception($"Layout de custódia de cheque não encontrado para o banco [{contratoBancario.BancoNumero}].");
            // Reading fills OcorrenciasCobranca and DataDoArquivo on the account; both are used
            // further down.
            contaCorrente.LeiaArquivoDeRetorno(nomeDoArquivo, barraDeProgresso);

            // Only occurrences that carry cheque data are kept. A file holding only other kinds of
            // occurrences is rejected before anything is saved.
            var ocorrencias = contaCorrente.OcorrenciasCobranca.Where(o => o.OcorrenciaCheque != null).ToList();
            if (!ocorrencias.Any()) throw new Exception("Não encontrado ocorrências de cheque nesse arquivo de retorno.");

            var retorno = new CustodiaDeChequeRetorno
            {
                StatusEnum = CustodiaDeChequeRetornoStatusEnum.EmAberto,
                ContratoId = contratoBancario.Codigo,
                Descricao = arquivo.Name,
                DataArquivo = arquivo.CreationTime.Date,
                DataArquivoRetorno = contaCorrente.DataDoArquivo,
                Ocorrencias = ocorrencias.Select(ObterOcorrencia).ToList()
            };

            // The return, its occurrences and their reasons are saved together, and Complete is
            // called only after every insert has run.
            using (var controle = _controleDeTransacao.Crie())
            {
                retorno.Codigo = _todasAsCustodiaDeChequeRetorno.Incluir(retorno);
                // Each occurrence needs the return's new Codigo before it is inserted, so the
                // header row has to be inserted first.
                retorno.Ocorrencias.ForEach(o => o.RetornoId = retorno.Codigo);
                _todasAsOcorrencias.Incluir(retorno.Ocorrencias);
                var motivos = new List<CustodiaDeChequeRetornoOcorrenciaMotivo>();
                // Index i pairs each read occurrence with the stored occurrence built from it,
                // which works because Select kept their order. The reasons are built after the
                // occurrences were included, so each reason takes the Codigo its occurrence holds
                // at that point. Null reason lists count as empty.
                for (var i = 0; i < ocorrencias.Count; i++)
                    motivos.AddRange((ocorrencias[i].MotivosOcorrencia ?? new List<MotivoOcorrencia>()).Select(m => new CustodiaDeChequeRetornoOcorrenciaMotivo
                    {
                        OcorrenciaId = retorno.Ocorrencias[i].Codigo,
                        Motivo = m.Codigo,
                        Descricao = m.Descricao
                    }));
                // When no occurrence had reasons, the reason insert is skipped.
                if (motivos.Any()) _todosOsMotivos.Incluir(motivos);
                controle.Complete();
            }
        }

        /// <summary>
        /// Returns that are open or validated can be removed; a processed return cannot, because
        /// its cheques have already been updated.
        /// </summary>
        public void Remover(CustodiaDeChequeRetorno retorno)
        {
            if (retorno.StatusEnum == CustodiaDeChequeRetornoStatusEnum.Processado)
                throw new Exception($"O retorno [{retorno.Descricao}] já foi processado e não pode ser removido.");

            using (var controle = _controleDeTransacao.Crie())
            {
                // Child rows are removed first: the reasons of every occurrence, then the
                // occurrences and accounting entries by return id, and only then the return
                // itself. All of this happens inside one transaction that is completed after the
                // last removal.
                var ocorrencias = _todasAsOcorrencias.ObterPor(retorno.Codigo);
                _todosOsMotivos.Remover(ocorrencias.Select(o => o.Codigo).ToList());
                _todasAsOcorrencias.Remover(new List<int> { retorno.Codigo });
                _todosOsLancamentos.Remover(retorno.Codigo);
                _todasAsCustodiaDeChequeRetorno.Remover(retorno);
                controle.Complete();
            }
        }

        /// <summary>
        /// Reverses ValidarRetorno and sets the return back to open, so it can be validated again
        /// or removed.
        /// </summary>
        public void CancelarValidacao(CustodiaDeChequeRetorno retorno)
        {
            if (retorno.StatusEnum != CustodiaDeChequeRetornoStatusEnum.Validado)
                throw new Exception($"O retorno [{retorno.Descricao}] não está validado.");

            // Clears the cheque link and the validation log of every occurrence, whether it was
            // identified or not.
            var ocorrencias = _todasAsOcorrencias.ObterPor(retorno.Codigo);
            ocorrencias.ForEach(o =>
            {
                o.Identificado = false;
                o.ChequeId = 0;
                o.LogDoProcessamento = null;
            });
            retorno.StatusEnum = CustodiaDeChequeRetornoStatusEnum.EmAberto;
            using (var controle = _controleDeTransacao.Crie())
            {
                _todasAsOcorrencias.Atualizar(ocorrencias);
                _todasAsCustodiaDeChequeRetorno.Atualizar(retorno);
                controle.Complete();
            }
        }

        /// <summary>
        /// An occurrence whose cheque number matches none of the contract's cheques stays
        /// unidentified, with the reason in its log.
        /// </summary>
        public void ValidarRetorno(CustodiaDeChequeRetorno retorno, Action<int, int, string> barraDeProgresso = null)
        {
            if (retorno.StatusEnum != CustodiaDeChequeRetornoStatusEnum.EmAberto)
                throw new Exception($"O retorno [{retorno.Descricao}] não está em aberto para ser validado.");

            // Loads in one query all the contract's cheques whose numbers appear in the return,
            // with duplicate numbers removed. Each occurrence is then matched in memory against
            // that list.
            var ocorrencias = _todasAsOcorrencias.ObterPor(retorno.Codigo);
            var cheques = _servicoCustodiaCheque.ObterPor(new FiltroCustodiaDeCheque
            {
                ContratoId = retorno.ContratoId,
                NumerosCheques = ocorrencias.Select(o => o.NumeroDoCheque).Distinct().ToList()
            });
            var contador = 0;
            foreach (var ocorrencia in ocorrencias)
            {
                barraDeProgresso?.Invoke(ocorrencias.Count, ++contador, $"Validando o cheque [{ocorrencia.NumeroDoCheque}]...");
                // A cheque matches on its number and, when the file carried a cheque code, on that
                // code as well. For example, number 1234 with code 0 takes the first contract
                // cheque numbered 1234, while number 1234 with code 77 matches only the cheque
                // whose Codigo is 77.
                var cheque = cheques.FirstOrDefault(c => c.NumeroCheque == ocorrencia.NumeroDoCheque
                                                         && (ocorrencia.CodigoCheque == 0 || c.Codigo == ocorrencia.CodigoCheque));
                // Every field is overwritten on each run, so validating again replaces the earlier
                // result. Unmatched occurrences get ChequeId 0, null partner fields and an
                // explanatory log.
                ocorrencia.Identificado = cheque != null;
                ocorrencia.ChequeId = cheque?.Codigo ?? 0;
                ocorrencia.ParceiroCodigo = cheque?.CodigoParceiro;
                ocorrencia.ParceiroNome = cheque?.NomeParceiro;
                ocorrencia.LogDoProcessamento = cheque == null ? $"Cheque [{ocorrencia.NumeroDoCheque}] não encontrado no contrato." : null;
            }

            // The return becomes validated even when some occurrences stay unidentified; only
            // identified ones are processed later.
            retorno.StatusEnum = CustodiaDeChequeRetornoStatusEnum.Validado;
            using (var controle = _controleDeTransacao.Crie())
            {
                _todasAsOcorrencias.Atualizar(ocorrencias);
                _todasAsCustodiaDeChequeRetorno.Atualizar(retorno);
                controle.Complete();
            }
        }

        public void ProcessarRetorno(CustodiaDeChequeRetorno retorno, Action<int, int, string> barraDeProgresso = null)
        {
            if (retorno.StatusEnum != CustodiaDeChequeRetornoStatusEnum.Validado)
                throw new Exception($"O retorno [{retorno.Descricao}] precisa ser validado antes de ser processado.");

            // Only identified occurrences that are not yet processed are taken. Running this again
            // after a partial failure therefore retries just the occurrences that failed.
            var ocorrencias = _todasAsOcorrencias.ObterPor(retorno.Codigo).Where(o => o.Identificado && !o.Processado).ToList();
            // The cheques are fetched by the ids that validation stored, one query for all
            // distinct ids.
            var cheques = _servicoCustodiaCheque.ObterPor(ocorrencias.Select(o => o.ChequeId).Distinct().ToList());
            var contador = 0;
            // The error flag is reset so that it reflects only the current run.
            retorno.ErroProcessamento = false;
            foreach (var ocorrencia in ocorrencias)
            {
                barraDeProgresso?.Invoke(ocorrencias.Count, ++contador, $"Processando o cheque [{ocorrencia.NumeroDoCheque}]...");
                try
                {
                    // First throws when the cheque was not loaded. That exception is caught below
                    // like any failure in the status update, so it marks only this occurrence.
                    var cheque = cheques.First(c => c.Codigo == ocorrencia.ChequeId);
                    // The cheque takes the occurrence's status, and the message names the return
                    // file and the occurrence code and name.
                    _servicoCustodiaCheque.AtualizarStatusCheques(new List<CustodiaDeCheque> { cheque }, ocorrencia.StatusEnum, true,
                        $"Retorno [{retorno.Descricao}] ocorrência [{ocorrencia.OcorrenciaCodigo} - {ocorrencia.OcorrenciaNome}]", false);
                    ocorrencia.Processado = true;
                    ocorrencia.LogDoProcessamento = null;
                }
                catch (Exception e)
                {
                    // The error message is kept on the occurrence and the return is flagged; the
                    // loop continues with the next occurrence.
                    ocorrencia.LogDoProcessamento = e.Message;
                    retorno.ErroProcessamento = true;
                }
            }

            // The return reaches Processado only when every occurrence succeeded. Otherwise it
            // stays validated, so processing can run again. Both the succeeded and the failed
            // occurrences are saved.
            if (!retorno.ErroProcessamento) retorno.StatusEnum = CustodiaDeChequeRetornoStatusEnum.Processado;
            _todasAsOcorrencias.Atualizar(ocorrencias);
            _todasAsCustodiaDeChequeRetorno.Atualizar(retorno);
        }

        public CustodiaDeChequeRetorno ObterPor(int retornoId)
        {
            // When no return is found, null is returned and the occurrences are not queried.
            var retorno = _todasAsCustodiaDeChequeRetorno.ObterPor(retornoId);
            if (retorno != null) retorno.Ocorrencias = ObterOcorrencias(retornoId);
            return retorno;
        }

        public void Atualizar(CustodiaDeChequeRetorno retornoCobranca) => _todasAsCustodiaDeChequeRetorno.Atualizar(retornoCobranca);

        public void AtualizarOcorrencias(List<CustodiaDeChequeRetornoOcorrencia> ocorrencias) => _todasAsOcorrencias.Atualizar(ocorrencias);

        /// <summary>
        /// Every file of the contract's return folder is imported; a file that fails is logged and
        /// the next one tried.
        /// </summary>
        public void ImportacaoRetorno(ContratoBancario contratoBancario, EmpresaLocal empresaLocal, Action<string> logDeErroServico = null, Action<int, int, string> barraDeProgresso = null)
        {
            // A missing parameter object or an empty folder setting fails the same way as a folder
            // that does not exist, before any file is read.
            var diretorio = contratoBancario.ParametroCustodiaDeCheque?.DiretorioParaRetorno;
            if (string.IsNullOrEmpty(diretorio) || !Directory.Exists(diretorio))
                throw new Exception($"Diretório de retorno da custódia de cheque do contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}] não encontrado.");

            // Directory.GetFiles lists only the top-level files of the folder. A file rejected by
            // AdicionarRetorno, whether already imported, without cheque occurrences or
            // unreadable, is reported through the callback and does not stop the files after it.
            foreach (var arquivo in Directory.GetFiles(diretorio))
            {
                try
                {
                    AdicionarRetorno(contratoBancario, arquivo, barraDeProgresso);
                }
                catch (Exception e)
                {
                    logDeErroServico?.Invoke($"Arquivo [{Path.GetFileName(arquivo)}]: {e.Message}");
                }
            }
        }

        public List<CustodiaDeChequeRetornoLancamento> ObterLancamentoContabil(int retornoId) => _todosOsLancamentos.ObterPor(retornoId);

        /// <summary>
        /// Maps a read occurrence that has cheque data into the stored form; callers pass only
        /// occurrences whose OcorrenciaCheque is set.
        /// </summary>
        private static CustodiaDeChequeRetornoOcorrencia ObterOcorrencia(OcorrenciaCobranca ocorrencia)
        {
            var cheque = ocorrencia.OcorrenciaCheque;
            // int.TryParse leaves 0 when the text is empty or not a number. A code that cannot be
            // parsed therefore behaves like no code in ValidarRetorno, and only the cheque number
            // is matched.
            int.TryParse(cheque.NumeroCheque, out var numeroDoCheque);
            int.TryParse(cheque.CodigoCheque, out var codigoCheque);
            return new CustodiaDeChequeRetornoOcorrencia
            {
                Status = cheque.Status,
                OcorrenciaCodigo = ocorrencia.OcorrenciaCodigo,
                OcorrenciaNome = cheque.DescricaoOcorrencia,
                OcorrenciaDescricao = cheque.DescricaoOcorrencia,
                DataOcorrencia = cheque.DataOcorrencia,
                Banco = cheque.Banco,
                Agencia = cheque.Agencia,
                ContaBancaria = cheque.ContaBancaria,
                NumeroDoCheque = numeroDoCheque,
                CodigoCheque = codigoCheque,
                ValorCheque = cheque.ValorDoCheque,
                ValorJuros = ocorrencia.ValorJurosPago,
                ValorIof = ocorrencia.ValorIof,
                ValorOutrasTaxas = ocorrencia.ValorTaxaCobranca + ocorrencia.ValorOutrasDespesas
            };
        }
    }
}
