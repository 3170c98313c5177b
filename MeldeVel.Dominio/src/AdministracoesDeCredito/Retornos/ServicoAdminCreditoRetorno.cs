/*
 * Imports credit-administration return files, validates their occurrences and then applies them to
 * the stored titles. AdicionarRetorno reads a file through the account reader, turns each parsed
 * transaction into an occurrence and hands the whole return to SalvarRetorno, which writes the
 * return, its occurrences, motives and errors in one transaction. ValidarRetorno reloads the
 * return with ObterPor(int) and runs the PEFIN or reconciliation validator, which sets each
 * occurrence's status and marks the return Validado. ProcessarRetorno then pushes the statuses of
 * identified, unprocessed occurrences onto the titles matched by NossoNumero and marks the return
 * Processado, or counts the failures. The filter objects are shared injected instances that are
 * reconfigured on each query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.Excecoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos
{
    public class ServicoAdminCreditoRetorno : IServicoAdminCreditoRetorno
    {
        private readonly IServicoDeAdminCredito _servicoDeAdminCredito;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly ITodasAsAdminCreditoRetorno _todasAsAdminCreditoRetorno;
        private readonly ITodasAsAdminCreditoRetornoOcorrenciaMotivo _todasAsAdminCreditoRetornoOcorrenciaMotivo;
        private readonly ITodasAsAdminCreditoRetornoOcorrenciaErro _todasAsAdminCreditoRetornoOcorrenciaErro;
        private readonly ITodasAsAdminCreditoRetornoOcorrencia _todasAsAdminCreditoRetornoOcorrencia;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IFiltraAdminCreditoRetornoPorConvenio _filtraAdminCreditoRetornoPorConvenio;
        private readonly IFiltraAdminCreditoRetornoPorData _filtraAdminCreditoRetornoPorData;
        private readonly IFiltraAdminCreditoRetornoPorStatus _filtraAdminCreditoRetornoPorStatus;
        private readonly IFiltraAdminCreditoRetornoPorVinculoRemessa _filtraAdminCreditoRetornoPorVinculoRemessa;
        private readonly IServicoDeContaCorrenteAdminCredito _servicoDeContaCorrente;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IFiltraAdminCreditoRetornoPorTipoMovimento _filtraAdminCreditoRetornoPorTipoMovimento;
        /// <summary>
        /// Title NossoNumero values longer than this are compared and saved using only their last
        /// 16 characters. For example, a 20-character value keeps characters 5 to 20.
        /// </summary>
        private const int TamanhoNossoNumero = 16;
        /// <summary>
        /// Fallback occurrence code for PEFIN validation when neither the motive nor the matched
        /// error supplies a code.
        /// </summary>
        private const string CodigoOcorrenciaNaoInformado = "0";
        /// <summary>
        /// Only history entries in these statuses count as the state a title held before an
        /// exclusion was requested.
        /// </summary>
        private static readonly List<AdminCreditoStatusEnum> StatusPermitidosParaExclusao = new List<AdminCreditoStatusEnum>()
        {
            AdminCreditoStatusEnum.Negativado,
            AdminCreditoStatusEnum.Recebido
        };

        public ServicoAdminCreditoRetorno(IServicoDeAdminCredito servicoDeAdminCredito,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            ITodasAsAdminCreditoRetorno todasAsAdminCreditoRetorno,
            ITodasAsAdminCreditoRetornoOcorrenciaMotivo todasAsAdminCreditoRetornoOcorrenciaMotivo,
            ITodasAsAdminCreditoRetornoOcorrenciaErro todasAsAdminCreditoRetornoOcorrenciaErro,
            ITodasAsAdminCreditoRetornoOcorrencia todasAsAdminCreditoRetornoOcorrencia,
            IControleDeTransacao controleDeTransacao,
            IFiltraAdminCreditoRetornoPorConvenio filtraAdminCreditoRetornoPorConvenio,
            IFiltraAdminCreditoRetornoPorData filtraAdminCreditoRetornoPorData,
            IFiltraAdminCreditoRetornoPorStatus filtraAdminCreditoRetornoPorStatus,
            IFiltraAdminCreditoRetornoPorVinculoRemessa filtraAdminCreditoRetornoPorVinculoRemessa,
            IFiltraAdminCreditoRetornoPorTipoMovimento filtraAdminCreditoRetornoPorTipoMovimento,
            IServicoDeContaCorrenteAdminCredito servicoDeContaCorrente,
            IServicoDeFilial servicoDeFilial,
            IUsuarioConectado usuarioConectado)
        {
            _servicoDeAdminCredito = servicoDeAdminCredito;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _todasAsAdminCreditoRetorno = todasAsAdminCreditoRetorno;
            _todasAsAdminCreditoRetornoOcorrenciaMotivo = todasAsAdminCreditoRetornoOcorrenciaMotivo;
            _todasAsAdminCreditoRetornoOcorrenciaErro = todasAsAdminCreditoRetornoOcorrenciaErro;
            _todasAsAdminCreditoRetornoOcorrencia = todasAsAdminCreditoRetornoOcorrencia;
            _controleDeTransacao = controleDeTransacao;
            _filtraAdminCreditoRetornoPorData = filtraAdminCreditoRetornoPorData;
            _filtraAdminCreditoRetornoPorStatus = filtraAdminCreditoRetornoPorStatus;
            _filtraAdminCreditoRetornoPorConvenio = filtraAdminCreditoRetornoPorConvenio;
            _filtraAdminCreditoRetornoPorVinculoRemessa = filtraAdminCreditoRetornoPorVinculoRemessa;
            _filtraAdminCreditoRetornoPorTipoMovimento = filtraAdminCreditoRetornoPorTipoMovimento;
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _servicoDeFilial = servicoDeFilial;
            _usuarioConectado = usuarioConectado;
        }

        /// <summary>
        /// Builds an unsaved occurrence from one parsed transaction. It is always created with
        /// Processado false, and its motive and errors are attached as child objects that
        /// SalvarRetorno later links by id.
        /// </summary>
        private AdminCreditoRetornoOcorrencia ObterNovaOcorrencia(TransacaoAnaliseCredito transacao)
        {
            var novaOcorrencia = new AdminCreditoRetornoOcorrencia {
                CodigoOperacao = transacao.CodigoOperacao.ToString(),
                NossoNumero = transacao.NossoNumero,
                DocumentoId = transacao.DocumentoId,
                ValorCompromisso = transacao.ValorCompromisso,
                DataVencimento = transacao.DataVencimento,
                DataCompromisso = transacao.DataCompromisso,
                OcorrenciaCodigo = transacao.OcorrenciaCodigo,
                ErroCodigo = transacao.ErroCodigo,
                CodigoNaturesa = transacao.CodigoNaturesa,
                DataTerminoContrato = transacao.DataTerminoContrato?.ConverteStringParaData("yyyyMMdd"),
                SerialDaNf = transacao.SerialDaNf,
                InscricaoSacado = transacao.InscricaoSacado,
                ParcelaId = transacao.Parcela,
                Processado = false,
                ReservadoSerasa1 = transacao.ReservadoSerasa1,
                ReservadoSerasa2 = transacao.ReservadoSerasa2,
                ReservadoSerasa3 = transacao.ReservadoSerasa3,
                Pago = transacao.Pago
            };

            // DateTime.MinValue is treated as an emission date that was not supplied, so the
            // occurrence keeps its own default.
            if (transacao.DataEmissao != DateTime.MinValue)
                novaOcorrencia.DataEmissao = transacao.DataEmissao;

            DateTime dataIdentificada;
            DateTime dataPagamento;
            // DataOcorrencia is used when it parses. The current time is used only when neither
            // DataOcorrencia nor DataPagamento parses.
            var dataNaoIdentificada = !DateTime.TryParse(transacao.DataOcorrencia.ToString(), out dataIdentificada)
                && !DateTime.TryParse(transacao.DataPagamento.ToString(), out dataPagamento);
            novaOcorrencia.DataOcorrencia = dataNaoIdentificada ? DateTime.Now : dataIdentificada;

            // A motive is attached only when the transaction carries a non-empty motive code. A
            // null MotivoOcorrencia is skipped by the null-conditional.
            if (!String.IsNullOrEmpty(transacao.MotivoOcorrencia?.Codigo))
                novaOcorrencia.Motivo = new AdminCreditoRetornoOcorrenciaMotivo() {
                    Descricao = transacao.MotivoOcorrencia.Descricao,
                    Motivo = transacao.MotivoOcorrencia.Codigo,
                    StatusTitulo = transacao.MotivoOcorrencia.StatusTitulo
                };

            // Errors are grouped by code, so each distinct code yields one error whose description
            // and status come from the first entry in its group. For example, codes 5, 5, 7
            // produce two errors.
            novaOcorrencia.ErrosRetorno.AddRange(transacao.OcorrenciaErro.GroupBy(c => c.Codigo)
                .Select(o => new AdminCreditoRetornoErro() {
                    Descricao = o.First().Descricao,
                    ErroCodigo = o.Key,
                    StatusTitulo = o.First().StatusTitulo,
                })
                .ToList());

            return novaOcorrencia;
        }

        /// <summary>
        /// Imports one return file: it checks the file is new, parses it with the layout-specific
        /// reader, converts every transaction and saves everything at the end. Any failure,
        /// including the duplicate-file exception, is rethrown as a plain Exception that names the
        /// file.
        /// </summary>
        public void AdicionarRetorno(ConvenioAdminCredito convenio, string nomeDoArquivo, string layoutRetorno, int tipoMovimento, Action<int, int, string> barraDeProgresso = null)
        {
            int count = 0;
            int total = 0;
            try
            {
                // The duplicate check runs before the file is parsed, so a repeated file is
                // rejected without reading its contents.
                var infoArquivo = new System.IO.FileInfo(nomeDoArquivo);
                var nomeArquivo = _servicoDeInfraArquivo.ObterNomeDoArquivo(nomeDoArquivo);
                ValidarArquivoParaImportacao(nomeArquivo, infoArquivo);

                var novoRetorno = new AdminCreditoRetorno() {
                    StatusEnum = AdminCreditoRetornoStatusEnum.EmAberto,
                    Descricao = nomeArquivo,
                    ConvenioId = convenio.Codigo,
                    DataArquivo = infoArquivo.CreationTime.Date,
                    TipoMovimentoId = tipoMovimento,
                };

                // The agreement needs a branch flagged FilialPadrao. Without one, reading
                // FilialCodigo throws, and the catch below wraps that error.
                var convenioFilial = convenio.FiliaisDoConvenio.Where(c => c.FilialPadrao).FirstOrDefault();
                var filial = _servicoDeFilial.ObterPor(convenioFilial.FilialCodigo);

                var administracaoCredito = _servicoDeContaCorrente.ObterContaCorrente(filial, layoutRetorno, convenio);
                // The reader fills TransacoesAnaliseCredito and reports its own progress through
                // the same callback.
                administracaoCredito.LeiaArquivoDeRetorno(nomeDoArquivo, barraDeProgresso);

                // An empty file is rejected before anything is written.
                if (administracaoCredito.TransacoesAnaliseCredito.Count == 0)
                    throw new Exception("Não encontrado Transações nesse arquivo de retorno.");

                count = 0;
                total = administracaoCredito.TransacoesAnaliseCredito.Count;

                var novaLinha = $"Iniciando a gravação das transações do retorno!";
                barraDeProgresso?.Invoke(count, total, novaLinha);

                // When there are more transactions than this limit, progress is reported only
                // every limit-th item; otherwise each NossoNumero is reported. With a limit of 100
                // and 350 items, reports go out at 0, 100, 200 and 300.
                var valorRefresh = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

                foreach (var analiseCred in administracaoCredito.TransacoesAnaliseCredito)
                { 
                    if (total > valorRefresh)
                    {
                        if (count % valorRefresh == 0)
                        {
                            novaLinha = $"Adicionando Transacões {count} de {total}";
                            barraDeProgresso?.Invoke(count, total, novaLinha);
                        }
                    }
                    else
                    {
                        novaLinha = $"Adicionando a transacão do Nosso Número [" + analiseCred.NossoNumero + "]";
                        barraDeProgresso?.Invoke(count, total, novaLinha);
                    }

                    var novaOcorrencia = ObterNovaOcorrencia(analiseCred);

                    novoRetorno.Ocorrencias.Add(novaOcorrencia);

                    count++;

                }
                novaLinha = $"Finalizando a gravação do retorno bancário no banco de dados";
                barraDeProgresso?.Invoke(count, total, novaLinha);

                // Nothing is persisted until this point. All occurrences are held in memory and
                // saved together.
                SalvarRetorno(novoRetorno);

                novaLinha = $"Finalizando as transaçoes do banco de dados!";
                barraDeProgresso?.Invoke(count, total, novaLinha);
            }
            catch (Exception erro)
            {
                // The inner exception's message is preferred when there is one, so the outer
                // exception's own text is dropped from the detail.
                var erroEncontrado = erro.InnerException?.Message ?? erro.Message;

                throw new Exception("Erro na inclusão do retorno bancário [" + _servicoDeInfraArquivo.ObterNomeDoArquivo(nomeDoArquivo) + "]\n Detalhe: [" + erroEncontrado + "]");
            }
        }
        
        /// <summary>
        /// Deletes a return and all its child rows. Only returns still EmAberto can be removed.
        /// </summary>
        public void Remover(AdminCreditoRetorno retorno)
        {
            if (retorno.StatusEnum != AdminCreditoRetornoStatusEnum.EmAberto)
                throw new Exception("Erro: Remoção não permitida para retorno com Status [" + retorno.StatusEnum.GetDescription() + "]");

            using (var transaction = _controleDeTransacao.Crie())
            {
                // Motives and errors are deleted by occurrence code in batches of 1000. For
                // example, 2500 codes run as batches of 1000, 1000 and 500, with idx going 0,
                // 1000, 2000, 2500.
                var codigosDasOcorrencias = ObterOcorrencias(retorno.Codigo).Select(c => c.Codigo).ToList();
                var linhaDecrementador = 1000;
                int idx = 0, jdx = codigosDasOcorrencias.Count();
                while (idx < jdx)
                {
                    var ocorrenciasCodigos = codigosDasOcorrencias.Skip(idx).Take(linhaDecrementador).ToList();
                    idx += ocorrenciasCodigos.Count;

                    _todasAsAdminCreditoRetornoOcorrenciaMotivo.Remover(ocorrenciasCodigos);
                    _todasAsAdminCreditoRetornoOcorrenciaErro.Remover(ocorrenciasCodigos);
                }

                // The child rows go before the occurrences, and the occurrences before the return.
                // This call receives the return's own code rather than occurrence codes.
                _todasAsAdminCreditoRetornoOcorrencia.Remover(new List<int>() { retorno.Codigo });

                _todasAsAdminCreditoRetorno.Remover(retorno);

                // Complete is reached only after every delete has succeeded.
                transaction.Complete();
            }
        }
        
        /// <summary>
        /// Builds the filter list from the request, queries with it and returns the newest returns
        /// first (highest Codigo first).
        /// </summary>
        public List<AdminCreditoRetorno> ObterPor(FiltroAdminCreditoRetorno filtro)
        {
            var filtros = ObterFiltros(filtro);
            var retorno = _todasAsAdminCreditoRetorno.ObterPor(filtros.ToArray());

            retorno = retorno.OrderByDescending(s => s.Codigo).ToList();
            return retorno;
        }

        public List<AdminCreditoRetorno> ObterPorTipoMovimento(int tipoMovimentoid)
        {
            return _todasAsAdminCreditoRetorno.ObterPorTipoMovimento(tipoMovimentoid);
        }

        /// <summary>
        /// Each filter service is injected as one shared instance and mutated here. Its values
        /// persist into later calls on the same instance, so the date filter resets both bounds on
        /// every call that uses it.
        /// </summary>
        private List<IFiltraAdminCreditoRetorno> ObterFiltros(FiltroAdminCreditoRetorno filtro)
        {
            var filtros = new List<IFiltraAdminCreditoRetorno>();

            if (filtro.ConvenioId > 0)
            {
                _filtraAdminCreditoRetornoPorConvenio.ConvenioId = filtro.ConvenioId;
                filtros.Add(_filtraAdminCreditoRetornoPorConvenio);
            }

            if (filtro.StatusEnum != AdminCreditoRetornoStatusEnum.Todos)
            {
                _filtraAdminCreditoRetornoPorStatus.StatusIds = new List<int>() { (int)filtro.StatusEnum };
                filtros.Add(_filtraAdminCreditoRetornoPorStatus);
            }

            if ((filtro.DataArquivoDe != null) || (filtro.DataArquivoAte != null))
            {
                // DateTime.MinValue on either bound is stored as null, so that side of the date
                // range is left open.
                _filtraAdminCreditoRetornoPorData.DataDeInicio = filtro.DataArquivoDe != DateTime.MinValue ? filtro.DataArquivoDe : null;

                _filtraAdminCreditoRetornoPorData.DataDeTermino = filtro.DataArquivoAte != DateTime.MinValue ? filtro.DataArquivoAte : null;

                filtros.Add(_filtraAdminCreditoRetornoPorData);
            }

            if (filtro.VinculadoRemessa != VinculoRemessa.Todos)
            {
                _filtraAdminCreditoRetornoPorVinculoRemessa.VinculadoRemessa = (int)filtro.VinculadoRemessa;
                filtros.Add(_filtraAdminCreditoRetornoPorVinculoRemessa);
            }

            if (filtro.TipoMovimento != EnumTipoDeMovimentoGenerico.NaoInformado)
            {
                _filtraAdminCreditoRetornoPorTipoMovimento.TipoMovimento = (int)filtro.TipoMovimento;
                filtros.Add(_filtraAdminCreditoRetornoPorTipoMovimento);
            }

            return filtros;
        }

        /// <summary>
        /// Rejects a file when a return with the same name and the same creation day is already
        /// stored. It throws NomeDoArquivoDeRetornoJaExiste, citing the existing return's code.
        /// </summary>
        private void ValidarArquivoParaImportacao(string nomeDoArquivo, System.IO.FileInfo infoArquivo)
        {
            var dataArquivoDia = infoArquivo.CreationTime.Date;

            var retornosPeloNomeENaData = _todasAsAdminCreditoRetorno.ObterPor(nomeDoArquivo, dataArquivoDia);
            var retornoCadastrado = retornosPeloNomeENaData.FirstOrDefault();

            if (retornoCadastrado != null)
                throw new NomeDoArquivoDeRetornoJaExiste($"Arquivo {nomeDoArquivo} já cadastrado para o retorno {retornoCadastrado.Codigo}");
        }

        /// <summary>
        /// Saves the return and its children in one transaction. Ids generated for the return and
        /// its occurrences are needed before motives and errors can reference them.
        /// </summary>
        private void SalvarRetorno(AdminCreditoRetorno retorno)
        {
            using (var control = _controleDeTransacao.Crie())
            {
                var retornoId = _todasAsAdminCreditoRetorno.Incluir(retorno);

                // Every occurrence receives the new return id before the bulk insert.
                retorno.Ocorrencias.ForEach(o => o.RetornoId = retornoId);
                _todasAsAdminCreditoRetornoOcorrencia.Incluir(retorno.Ocorrencias);

                // The occurrences are read back from the database to obtain their generated Codigo
                // values, which the in-memory objects do not have.
                var ocorrenciasDoBanco = ObterOcorrencias(retornoId);

                var motivos = new List<AdminCreditoRetornoOcorrenciaMotivo>();
                var errosRetorno = new List<AdminCreditoRetornoErro>();

                foreach (var ocorrencia in retorno.Ocorrencias)
                {
                    // Occurrences without a DocumentoId or OcorrenciaCodigo cannot be matched, so
                    // their motive and errors are not saved.
                    if (String.IsNullOrEmpty(ocorrencia.DocumentoId) || String.IsNullOrEmpty(ocorrencia.OcorrenciaCodigo)) continue;

                    // Matches a stored row by occurrence code with leading zeros trimmed,
                    // DocumentoId and NossoNumero, so "02" matches "2". When several rows fit, the
                    // first is used.
                    var ocorrenciaDoBanco = ocorrenciasDoBanco
                        .FirstOrDefault(o => o.OcorrenciaCodigo?.TrimStart('0') == ocorrencia?.OcorrenciaCodigo.TrimStart('0')
                        && o?.DocumentoId == ocorrencia?.DocumentoId && o?.NossoNumero == ocorrencia?.NossoNumero);

                    if (ocorrenciaDoBanco == null)
                        continue;

                    if (ocorrencia.Motivo != null)
                    {
                        ocorrencia.Motivo.OcorrenciaId = ocorrenciaDoBanco.Codigo;
                        motivos.Add(ocorrencia.Motivo);
                    }

                    if (ocorrencia.ErrosRetorno.Any())
                    {
                        ocorrencia.ErrosRetorno.ForEach(m => m.OcorrenciaId = ocorrenciaDoBanco.Codigo);
                        errosRetorno.AddRange(ocorrencia.ErrosRetorno);
                    }
                }

                // Motives and errors are inserted in bulk after all matching is done.
                _todasAsAdminCreditoRetornoOcorrenciaMotivo.Incluir(motivos);
                _todasAsAdminCreditoRetornoOcorrenciaErro.Incluir(errosRetorno);

                control.Complete();
            }
        }

        public void Atualizar(AdminCreditoRetorno retornoCobranca)
        {
            _todasAsAdminCreditoRetorno.Atualizar(retornoCobranca);
        }

        public void AtualizarOcorrencias(List<AdminCreditoRetornoOcorrencia> ocorrencias)
        {
            _todasAsAdminCreditoRetornoOcorrencia.Atualizar(ocorrencias);
        }

        /// <summary>
        /// Reverts a validated return to EmAberto and clears every occurrence's processing log. It
        /// is refused when any occurrence has a DepositoId greater than zero.
        /// </summary>
        public void CancelarValidacao(AdminCreditoRetorno retorno)
        {
            var ocorrencias = ObterOcorrencias(retorno.Codigo);
            var ocorrenciasEmProcessamento = ocorrencias.Where(o => o.DepositoId > 0).ToList();
            var nenhumaEstaEmProcessamento = ocorrenciasEmProcessamento.Count == 0;

            if (!nenhumaEstaEmProcessamento)
            {
                throw new Exception("Cancelamento não permitido para retorno de boletos com processamento em andamento..!\n" +
                    "Detalhes:\n" +
                    "Existem ocorrencias pedentes de processamento nesse retorno!\n" +
                    "Clique na opção processar para terminar o processamento desse retorno!");
            }

            ocorrencias.ForEach(o => o.LogDoProcessamento = null);
            retorno.StatusEnum = AdminCreditoRetornoStatusEnum.EmAberto;
            retorno.ErroProcessamento = false;

            // The return and its occurrences are updated together, so both change or neither does.
            using (var transaction = _controleDeTransacao.Crie())
            {
                Atualizar(retorno);
                AtualizarOcorrencias(ocorrencias);
                transaction.Complete();
            }
        }

        public List<AdminCreditoRetornoOcorrencia> ObterOcorrencias(int retornoId)
        {
            return _todasAsAdminCreditoRetornoOcorrencia.ObterPor(retornoId);
        }

        /// <summary>
        /// Loads a return with its occurrences, attaching each occurrence's motive and errors. It
        /// returns null when no return exists for the id. Any failure is rethrown as a plain
        /// Exception that carries the original message.
        /// </summary>
        public AdminCreditoRetorno ObterPor(int retornoId)
        {
            try
            {
                var retorno = _todasAsAdminCreditoRetorno.ObterPor(retornoId);

                if (retorno == null)
                    return null;

                retorno.Ocorrencias = ObterOcorrencias(retornoId);

                var codigosDasOcorrencias = retorno.Ocorrencias?.Select(s => s.Codigo).ToList();
                var linhaDecrementador = 1000;
                int idx = 0, jdx = codigosDasOcorrencias.Count();
                // Motives and errors are fetched in batches of 1000 occurrence codes. Each batch
                // updates only the occurrences whose codes are in that batch, which the HashSet
                // checks.
                while (idx < jdx)
                {
                    var ocorrenciasCodigos = codigosDasOcorrencias.Skip(idx).Take(linhaDecrementador).ToList();
                    idx += ocorrenciasCodigos.Count;

                    var motivosDasOcorrencias = _todasAsAdminCreditoRetornoOcorrenciaMotivo.ObterPor(ocorrenciasCodigos);
                    var errosDasOcorrencias = _todasAsAdminCreditoRetornoOcorrenciaErro.ObterPor(ocorrenciasCodigos);
                    var codigosDoLote = new HashSet<int>(ocorrenciasCodigos);

                    retorno.Ocorrencias?.ForEach(o =>
                    {
                        if (!codigosDoLote.Contains(o.Codigo))
                            return;

                        // Only the first motive per occurrence is kept, while all errors are kept.
                        // An occurrence with no rows gets a null motive and an empty error list.
                        o.Motivo = motivosDasOcorrencias.FirstOrDefault(m => m.OcorrenciaId == o.Codigo);
                        o.ErrosRetorno = errosDasOcorrencias.Where(m => m.OcorrenciaId == o.Codigo).ToList();
                    });
                }

                return retorno;
            }
            catch (Exception degaster)
            {
                throw new Exception("Erro ao obter arquivos de retorno \n Detalhe: [" + degaster.Message + "]");
            }
        }

        /// <summary>
        /// Applies a return's identified occurrences to the titles, using fresh data reloaded by
        /// code. If anything throws, the return is flagged with one error, saved and the exception
        /// is rethrown.
        /// </summary>
        public void ProcessarRetorno(AdminCreditoRetorno retorno, Action<int, int, string> barraDeProgresso = null)
        {
            try
            {
                retorno = ObterPor(retorno.Codigo);
                retorno.ErroProcessamento = false;

                // Only occurrences that validation identified and that were not already applied
                // are processed, so a retry skips those that succeeded earlier.
                var ocorrenciasIdentificadasENaoCompensada = retorno.Ocorrencias
                    .Where(p => p.Identificado && !p.Processado).ToList();

                int errosNoProcessameto;
                errosNoProcessameto = GerarOcorrenciaParaLinha(ocorrenciasIdentificadasENaoCompensada);
                AtualizarRetornoComoProcessado(retorno, errosNoProcessameto);
            }
            catch(Exception)
            {
                const int erroNoProcessamento = 1;
                retorno.ErroProcessamento = true;
                AtualizarRetornoComoProcessado(retorno, erroNoProcessamento);
                throw;
            }
        }

        /// <summary>
        /// With failures, the return keeps its status, gets ErroProcessamento set and has its
        /// attempt counter incremented. With none, it becomes Processado. In both cases the return
        /// and its occurrences, with their logs and Processado flags, are saved.
        /// </summary>
        private void AtualizarRetornoComoProcessado(AdminCreditoRetorno retorno, int errosNoProcessameto)
        {
            if (errosNoProcessameto > 0)
            {
                retorno.ErroProcessamento = true;
                retorno.NrTentativaProcessamento++;

                Atualizar(retorno);
                AtualizarOcorrencias(retorno.Ocorrencias);
            }
            else
            {
                retorno.ErroProcessamento = false;
                retorno.StatusEnum = AdminCreditoRetornoStatusEnum.Processado;

                Atualizar(retorno);
                AtualizarOcorrencias(retorno.Ocorrencias);
            }
        }

        /// <summary>
        /// Updates each matched title to the occurrence status, one transaction per title, so one
        /// failure doesn't undo the others. The returned count is the number of failed updates.
        /// </summary>
        private int GerarOcorrenciaParaLinha(
            List<AdminCreditoRetornoOcorrencia> ocorrenciasIdentificadasENaoCompensada)
        {
            var errosParaMostrar = 0;

            // All candidate titles are fetched in one call by NossoNumero. Previous statuses for
            // rejected exclusions are also resolved in advance, before the loop.
            var linhasDaOcorrencia = _servicoDeAdminCredito
                .ObterPorNossoNumero(ocorrenciasIdentificadasENaoCompensada.Select(c => c.NossoNumero).ToList());

            var statusAnterioresDasExclusoesRejeitadas = ObterStatusAnterioresDasExclusoesRejeitadas 
                (ocorrenciasIdentificadasENaoCompensada,
                linhasDaOcorrencia);

            foreach (var ocorrenciaRetorno in ocorrenciasIdentificadasENaoCompensada)
            {
                var linhaDaOcorrencia = ObterLinhaDaOcorrencia(linhasDaOcorrencia, ocorrenciaRetorno);
                // Processado is set before the title lookup, so an occurrence with no matching
                // title still counts as applied and is not retried.
                ocorrenciaRetorno.Processado = true;
                if (linhaDaOcorrencia == null)
                    continue;

                var operacaoRejeitada = ocorrenciaRetorno.StatusEnum == AdminCreditoStatusEnum.Rejeitado;
                // A rejected operation restores the status the title should keep; otherwise the
                // occurrence's own status is applied.
                var novoStatus = operacaoRejeitada
                    ? ObterStatusAnteriorARejeicao(ocorrenciaRetorno, linhaDaOcorrencia, statusAnterioresDasExclusoesRejeitadas)
                    : ocorrenciaRetorno.StatusEnum;

                // A title already in the target status is left untouched, and no history message
                // is produced for it.
                if (linhaDaOcorrencia.AdminCreditoStatusEnum != novoStatus)
                {
                    var mensagemDeProcessamento = operacaoRejeitada
                        ? ObterMensagemDeOperacaoRejeitada(ocorrenciaRetorno, novoStatus)
                        : ObterMensagemDeProcessamento(ocorrenciaRetorno);

                    using (var controle = _controleDeTransacao.Crie())
                    {
                        try
                        {
                            // The title's NossoNumero is cut to its last 16 characters before the
                            // status update is saved.
                            linhaDaOcorrencia.NossoNumero = linhaDaOcorrencia.NossoNumero.Length > TamanhoNossoNumero ? linhaDaOcorrencia.NossoNumero.Substring(linhaDaOcorrencia.NossoNumero.Length - TamanhoNossoNumero) : linhaDaOcorrencia.NossoNumero;
                            _servicoDeAdminCredito.AtualizarStatusAdminCredito(new List<ArquivosAdministracaoDeCredito>() { linhaDaOcorrencia }, novoStatus, true, mensagemDeProcessamento);
                            ocorrenciaRetorno.LogDoProcessamento = string.Empty;
                            ocorrenciaRetorno.Processado = true;
                            controle.Complete();
                        }
                        catch (Exception degaster)
                        {
                            // Newlines are stripped from the log text, and Processado is reset so
                            // that this occurrence is picked up again on the next attempt.
                            ocorrenciaRetorno.LogDoProcessamento = degaster.Message.Replace("\n", "");
                            ocorrenciaRetorno.Processado = false;
                            errosParaMostrar++;
                        }
                    }
                }          
            }
          
            return errosParaMostrar;
        }

        /// <summary>
        /// Finds the title whose NossoNumero, cut to its last 16 characters, equals the
        /// occurrence's NossoNumero exactly. The occurrence's value itself is not trimmed.
        /// </summary>
        private static ArquivosAdministracaoDeCredito ObterLinhaDaOcorrencia(List<ArquivosAdministracaoDeCredito> linhasDaOcorrencia, AdminCreditoRetornoOcorrencia ocorrenciaRetorno)
        {
            return linhasDaOcorrencia.FirstOrDefault(c => {
                var nossoNumero = c.NossoNumero;
                if (nossoNumero.Length > TamanhoNossoNumero)
                    nossoNumero = nossoNumero.Substring(nossoNumero.Length - TamanhoNossoNumero);
                return nossoNumero == ocorrenciaRetorno.NossoNumero;
            });
        }

        private static bool EhExclusaoRejeitada(AdminCreditoRetornoOcorrencia ocorrenciaRetorno)
        {
            return ObterOperacao(ocorrenciaRetorno) == EnumTipoDeOperacao.Exclusao && ocorrenciaRetorno.StatusEnum == AdminCreditoStatusEnum.Rejeitado;
        }

        /// <summary>
        /// Any CodigoOperacao other than the text of the Exclusao value is treated as an inclusion.
        /// </summary>
        private static EnumTipoDeOperacao ObterOperacao(AdminCreditoRetornoOcorrencia ocorrencia)
        {
            return ocorrencia.CodigoOperacao == ((int)EnumTipoDeOperacao.Exclusao).To<int>().ToString()
                ? EnumTipoDeOperacao.Exclusao
                : EnumTipoDeOperacao.Inclusao;
        }

        /// <summary>
        /// A rejected exclusion takes the status found in the title's history. Any other rejection,
        /// such as an inclusion, falls back to Negativado. The dictionary has an entry for every
        /// rejected exclusion that has a matching title, because it was built from the same lists.
        /// </summary>
        private static AdminCreditoStatusEnum ObterStatusAnteriorARejeicao(AdminCreditoRetornoOcorrencia ocorrencia, ArquivosAdministracaoDeCredito linha, Dictionary<int, AdminCreditoStatusEnum> statusAnterioresDasExclusoesRejeitadas)
        {
            return EhExclusaoRejeitada(ocorrencia) ? statusAnterioresDasExclusoesRejeitadas[linha.BoletoId] : AdminCreditoStatusEnum.Negativado;
        }

        /// <summary>
        /// Maps each title with a rejected exclusion to the status it held before the exclusion.
        /// Titles are deduplicated, and the history query is skipped when there are none.
        /// </summary>
        private Dictionary<int, AdminCreditoStatusEnum> ObterStatusAnterioresDasExclusoesRejeitadas(List<AdminCreditoRetornoOcorrencia> ocorrencias, List<ArquivosAdministracaoDeCredito> linhasDaOcorrencia)
        {
            var boletosIds = ocorrencias
                .Where(EhExclusaoRejeitada)
                .Select(o => ObterLinhaDaOcorrencia(linhasDaOcorrencia, o))
                .Where(l => l != null)
                .Select(l => l.BoletoId)
                .Distinct()
                .ToList();

            if (!boletosIds.Any())
                return new Dictionary<int, AdminCreditoStatusEnum>();

            var historicos = _servicoDeAdminCredito.ObterHistoricosPor(boletosIds);

            return boletosIds.ToDictionary(id => id, id => ObterStatusAnteriorAExclusao(historicos, id));
        }

        /// <summary>
        /// Takes the most recent PEFIN history entry, by highest Codigo, in Negativado or Recebido
        /// for the title. With no such entry, it returns Negativado.
        /// </summary>
        private static AdminCreditoStatusEnum ObterStatusAnteriorAExclusao(List<ArquivosAdministracaoDeCreditoHistorico> historicos, int boletoId)
        {
            var historico = historicos
                .Where(h => h.BoletoId == boletoId && h.TipoMovimento == EnumTipoDeMovimentoGenerico.PEFIN && StatusPermitidosParaExclusao.Contains(h.Status))
                .OrderByDescending(h => h.Codigo)
                .FirstOrDefault();

            return historico?.Status ?? AdminCreditoStatusEnum.Negativado;
        }

        /// <summary>
        /// Without a motive this gives, for return 12, "Processamento retorno [12]". The trailing
        /// space left by the empty motive part is removed by Trim.
        /// </summary>
        private static string ObterMensagemDeProcessamento(AdminCreditoRetornoOcorrencia ocorrenciaRetorno)
        {
            var motivo = ocorrenciaRetorno.Motivo != null ? ", motivo [" + ocorrenciaRetorno.Motivo.Motivo + " " + ocorrenciaRetorno.Motivo.Descricao.Trim() + "]" : string.Empty;

            return string.Format("Processamento retorno [{0}] {1}", ocorrenciaRetorno.RetornoId, motivo).Trim();
        }

        /// <summary>
        /// Builds the history text for a rejected operation, naming the operation and the status
        /// the title kept.
        /// </summary>
        private static string ObterMensagemDeOperacaoRejeitada(AdminCreditoRetornoOcorrencia ocorrenciaRetorno, AdminCreditoStatusEnum statusAnterior)
        {
            return $"Processamento retorno [{ocorrenciaRetorno.RetornoId}], " + ObterOperacao(ocorrenciaRetorno).GetDescription().ToLower() + " rejeitada, mantido o status anterior [" + statusAnterior.GetDescription() + "]";
        }

        /// <summary>
        /// Records one Rejeitado history entry per title. When several rejected occurrences point
        /// to the same title, the message of the first one is used. Every occurrence passed in must
        /// have a matching title, because its Codigo is read unconditionally.
        /// </summary>
        private void GerarHistoricoDeRejeicao(AdminCreditoRetorno retorno, List<AdminCreditoRetornoOcorrencia> ocorrenciasRejeitadas, List<ArquivosAdministracaoDeCredito> adminCreditosOcorrencia)
        {
            var mensagensPorArquivo = ocorrenciasRejeitadas
                .Select(o => new
                {
                    Arquivo = ObterLinhaDaOcorrencia(adminCreditosOcorrencia, o),
                    Mensagem = ObterMensagemDeRejeicao(retorno, o)
                })
                .GroupBy(r => r.Arquivo.Codigo)
                .ToDictionary(g => g.Key, g => g.First());

            _servicoDeAdminCredito.GerarHistorico(
                mensagensPorArquivo.Values.Select(r => r.Arquivo).ToList(),
                AdminCreditoStatusEnum.Rejeitado,
                arquivo => mensagensPorArquivo[arquivo.Codigo].Mensagem);
        }

        private static string ObterMensagemDeRejeicao(AdminCreditoRetorno retorno, AdminCreditoRetornoOcorrencia ocorrencia)
        {
            return $"Validação do retorno [{retorno.Codigo}], " + ObterOperacao(ocorrencia).GetDescription().ToLower() + " rejeitada, " + "erro [" + ocorrencia.ErroCodigo + " " + ocorrencia.OcorrenciaNome?.Trim() + "]";
        }

        /// <summary>
        /// Validates a stored return according to its movement type; any other type leaves it
        /// unchanged. Exceptions are not rethrown. Instead, the copy taken before validation is
        /// reopened as EmAberto, flagged as an error, has its attempt counter incremented and is
        /// saved.
        /// </summary>
        public void ValidarRetorno(ConvenioAdminCredito convenio, AdminCreditoRetorno retorno, Action<int, int, string> barraDeProgresso = null)
        {
            AdminCreditoRetorno copiaRetorno = new AdminCreditoRetorno();
            try
            {
                retorno = ObterPor(retorno.Codigo);
                retorno.ErroProcessamento = false;

                copiaRetorno = retorno.Copy();
                switch ((EnumTipoDeMovimentoGenerico)retorno.TipoMovimentoId)
                {
                    case EnumTipoDeMovimentoGenerico.PEFIN:
                        ValidarReornoPefin(retorno, barraDeProgresso);
                        
                        break;
                    case EnumTipoDeMovimentoGenerico.Conciliacao:
                        ValidarRetornoConciliacao(convenio, retorno, barraDeProgresso);

                    break;
                }
            }
            catch (Exception)
            {
                copiaRetorno.ErroProcessamento = true;
            }

            // A successful validation has already saved its own result, so nothing more is written
            // here.
            if (!copiaRetorno.ErroProcessamento)
                return;

            copiaRetorno.StatusEnum = AdminCreditoRetornoStatusEnum.EmAberto;
            copiaRetorno.NrTentativaProcessamento++;
            Atualizar(copiaRetorno);
        }

        /// <summary>
        /// Reconciliation returns are accepted without matching titles. Every occurrence is marked
        /// identified, given the RetornoDeConcilacao status and named after its motive description.
        /// </summary>
        private void ValidarRetornoConciliacao(ConvenioAdminCredito convenio, AdminCreditoRetorno retorno, Action<int, int, string> barraDeProgresso)
        {
            var count = 0;
            var novaLinha = $"Iniciando procedimento de validação de ocorrências!";
            barraDeProgresso?.Invoke(count, retorno.Ocorrencias.Count, novaLinha);

            var countOcorrencias = retorno.Ocorrencias.Count;
            var valorRefresh = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var ocorrencia in retorno.Ocorrencias)
            {
                if (countOcorrencias > valorRefresh)
                {
                    if (count % valorRefresh == 0)
                    {
                        novaLinha = $"Validando Transacoes {count} de {countOcorrencias}";
                        barraDeProgresso?.Invoke(count, countOcorrencias, novaLinha);
                    }
                }
                else
                {
                    // The document number shown in progress messages depends on the agreement:
                    // IdDocumento selects DocumentoId, and any other setting selects SerialDaNf.
                    var documentoId = convenio.Identificador == IdentificadorDoDocumentoEnum.IdDocumento.To<int>()
                    ? ocorrencia.DocumentoId
                    : ocorrencia.SerialDaNf;

                    novaLinha = $"Validando a ocorrência do para o Número do Documento [" + documentoId + "]";
                    barraDeProgresso?.Invoke(count, retorno.Ocorrencias.Count, novaLinha);
                }

                count++;
    
                ocorrencia.Identificado = true;
                ocorrencia.LogDoProcessamento = string.Empty;
                ocorrencia.StatusId = AdminCreditoStatusEnum.RetornoDeConcilacao.To<int>();
                ocorrencia.OcorrenciaNome = ocorrencia.Motivo?.Descricao;
            }

            retorno.StatusEnum = AdminCreditoRetornoStatusEnum.Validado;
            retorno.ErroProcessamento = false;

            novaLinha = $"Finalizando a atualização do retorno bancário!";
            barraDeProgresso?.Invoke(count, retorno.Ocorrencias.Count, novaLinha);
            // The occurrences and the return are saved together, after every occurrence has been
            // updated in memory.
            using (var transaction = _controleDeTransacao.Crie())
            {
                AtualizarOcorrencias(retorno.Ocorrencias);
                Atualizar(retorno);
                transaction.Complete();
            }
        }

        /// <summary>
        /// Matches each PEFIN occurrence to a title and derives its status. Occurrences whose
        /// status newly becomes Rejeitado are collected, so that rejection history is written in
        /// the same transaction as the updates.
        /// </summary>
        private void ValidarReornoPefin(AdminCreditoRetorno retorno, Action<int, int, string> barraDeProgresso)
        {
            try
            {
                var count = 0;
                var novaLinha = $"Iniciando procedimento de validação de ocorrências!";
                barraDeProgresso?.Invoke(count, retorno.Ocorrencias.Count, novaLinha);

                var linhasDoRetorno = _servicoDeAdminCredito.ObterPorNossoNumero(retorno.Ocorrencias.Select(x => x.NossoNumero).ToList());
                var countOcorrencias = retorno.Ocorrencias.Count;
                var valorRefresh = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
                var ocorrenciasRejeitadas = new List<AdminCreditoRetornoOcorrencia>();

                foreach (var ocorrencia in retorno.Ocorrencias)
                {
                    if (countOcorrencias > valorRefresh)
                    {
                        if(count % valorRefresh == 0)
                        {
                            novaLinha = $"Validando Transacoes {count} de {countOcorrencias}";
                            barraDeProgresso?.Invoke(count, countOcorrencias, novaLinha);
                        }
                    }
                    else
                    {
                        novaLinha = $"Validando a ocorrência do para o Nosso Número [" + ocorrencia.NossoNumero + "]";
                        barraDeProgresso?.Invoke(count, retorno.Ocorrencias.Count, novaLinha);
                    }
                     
                    count++;

                    var linha = ObterLinhaDaOcorrencia(linhasDoRetorno, ocorrencia);

                    if (linha == null)
                    {
                        // An unmatched occurrence is marked unidentified with a log message.
                        // ProcessarRetorno later skips it because it is not identified.
                        ocorrencia.Identificado = false;
                        ocorrencia.LogDoProcessamento = "Nosso Número [" + ocorrencia.NossoNumero + "] não identificado!";
                        continue;
                    }

                    // The error is picked by an exact text comparison with the occurrence's
                    // ErroCodigo, without trimming leading zeros.
                    var erroRetorno = ocorrencia.ErrosRetorno.FirstOrDefault(x => x.ErroCodigo.ToString() == ocorrencia.ErroCodigo);
                    var motivoRetorno = ocorrencia.Motivo;

                    ocorrencia.Identificado = true;
                    ocorrencia.OcorrenciaNome = erroRetorno?.Descricao ?? motivoRetorno?.Descricao;
                    // The code comes from the motive when it has one, then from the matched error,
                    // and finally falls back to "0".
                    ocorrencia.OcorrenciaCodigo = !string.IsNullOrEmpty(motivoRetorno?.Motivo) ? motivoRetorno.Motivo : erroRetorno?.ErroCodigo ?? CodigoOcorrenciaNaoInformado;

                    ocorrencia.LogDoProcessamento = string.Empty;

                    var statusAnterior = ocorrencia.StatusId;
                    ocorrencia.StatusId = ObterStatusDaOcorrenciaPefin(ocorrencia, erroRetorno, motivoRetorno);

                    // StatusEnum is read after StatusId has been reassigned. Only occurrences that
                    // changed into Rejeitado are recorded, so validating again does not write a
                    // second rejection history entry.
                    if (statusAnterior != ocorrencia.StatusId && ocorrencia.StatusEnum == AdminCreditoStatusEnum.Rejeitado)
                        ocorrenciasRejeitadas.Add(ocorrencia);
                }

                retorno.StatusEnum = AdminCreditoRetornoStatusEnum.Validado;
                retorno.ErroProcessamento = false;

                novaLinha = $"Finalizando a atualização do retorno bancário!";
                barraDeProgresso?.Invoke(count, retorno.Ocorrencias.Count, novaLinha);
                using (var transaction = _controleDeTransacao.Crie())
                {
                    GerarHistoricoDeRejeicao(retorno, ocorrenciasRejeitadas, linhasDoRetorno);

                    AtualizarOcorrencias(retorno.Ocorrencias);

                    Atualizar(retorno);

                    transaction.Complete();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Status priority: a matched error's StatusTitulo comes first, then Negativado for
        /// inclusions. After that comes the motive's StatusTitulo when the motive has a code, and
        /// otherwise Recebido.
        /// </summary>
        private static int ObterStatusDaOcorrenciaPefin(AdminCreditoRetornoOcorrencia ocorrencia, AdminCreditoRetornoErro erroRetorno, AdminCreditoRetornoOcorrenciaMotivo motivoRetorno)
        {
            if (erroRetorno != null)
                return erroRetorno.StatusTitulo;

            if (ocorrencia.CodigoOperacao == EnumTipoDeOperacao.Inclusao.To<int>().ToString())
                return AdminCreditoStatusEnum.Negativado.To<int>();

            return !string.IsNullOrEmpty(motivoRetorno?.Motivo) ? motivoRetorno.StatusTitulo : AdminCreditoStatusEnum.Recebido.To<int>();
        }

        /// <summary>
        /// Flags the return as failed and records the connected user's name, without changing its
        /// status.
        /// </summary>
        public void AtualizarStatusRetornoComoErro(AdminCreditoRetorno retorno)
        {
            retorno.ErroProcessamento = true;
            retorno.UsuarioProcesso = _usuarioConectado.UserName;
            _todasAsAdminCreditoRetorno.Atualizar(retorno);
        }

        /// <summary>
        /// A zero id is ignored. Otherwise the full return is loaded, including its occurrences,
        /// motives and errors, so that only its remittance link status can be set and saved.
        /// </summary>
        public void AtualizarStatusDeVinculo(int retornoId, int statusDeVinculo)
        {
            if (retornoId == 0)
                return;

            var retorno = ObterPor(retornoId);
            retorno.VinculadoRemConcilacao = statusDeVinculo;
            _todasAsAdminCreditoRetorno.Atualizar(retorno);
        }
    }
}
