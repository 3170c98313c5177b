/*
 * Builds and manages outgoing credit-administration batches (remessas): it picks eligible boletos,
 * attaches them as lines, generates the batch file through a layout-specific account object, and
 * cancels or removes batches. ObterBoletosDisponiveisParaRemessa picks candidates for a movement
 * type, and AdicionarRemessa creates an open batch. AdicionarBoletosNaRemessa then stores the
 * batch lines and their admin-credit records, and Processar renders the file, stores its bytes and
 * moves record statuses; Cancelar and Remover undo that work. Writes that belong together run
 * inside a transaction from IControleDeTransacao, and Complete is called as the last step. Query
 * filters are single injected instances whose properties each query rewrites, so a filter list
 * must be used before the next one is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas
{
    public class ServicoAdminCreditoRemessa : IServicoAdminCreditoRemessa
    {
        private readonly IServicoDeContaCorrenteAdminCredito _servicoDeContaCorrente;
        private readonly ITodasAsAdminCreditoRemessa _todasAsAdminCreditoRemessa;
        private readonly ITodasAsAdminCreditoRemessaLinha _todasAsAdminCreditoRemessaLinha;
        private readonly ITodasAsAdminCreditoRemessaArquivo _todasAsAdminCreditoRemessaArquivo;
        private readonly IServicoDeAdminCredito _servicoDeAdminCredito;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsArquivo _todosOsArquivo;
        private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
        private readonly ITodosOsAdminCreditoLayout _todosOsAdminCreditoLayout;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly MeldeVel.Infra.Arquivos.Arquivos.IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IServicoAdminCreditoRetorno _servicoAdminCreditoRetorno;
        /// <summary>
        /// These eight filter fields are single injected instances. ObterListaDeFiltros and
        /// ObterListaDeFiltrosReciprocidade overwrite their properties on every call and return
        /// these same objects. Two lists built one after the other therefore share state, so the
        /// earlier list has to reach the repository before the next one is built.
        /// </summary>
        private readonly IFiltraAdminCreditoRemessaLinhaPorEmissao _filtrosPorEmissao;
        private readonly IFiltraAdminCreditoRemessaLinhaPorMeioDePagamento _filtrosPorMeioPagamento;
        private readonly IFiltraAdminCreditoRemessaLinhaPorOperacao _filtrosPorOperacao;
        private readonly IFiltraAdminCreditoRemessaLinhaPorParceiro _filtrosPorParceiro;
        private readonly IFiltraAdminCreditoRemessaLinhaPorVencimento _filtrosPorVencimento;
        private readonly IFiltraAdminCreditoRemessaLinhaPorStatusAdmCredito _filtrosPorStatusAdmCredito;
        private readonly IFiltraAdminCreditoRemessaLinhaPorStatusBoleto _filtrosPorStatusBoleto;
        private readonly IFiltraAdminCreditoRemessaLinhaPorPagamento _filtrosPorPagamento;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IServicoDeDocumentoImpressao _servicoDeDocumentoImpressao;
        /// <summary>
        /// Runs in ObterBoletosDisponiveisParaRemessa before any query. ValidateAndThrow raises a
        /// FluentValidation ValidationException when the filter fails its rules.
        /// </summary>
        private readonly IValidator<FiltroAdminCreditoRemessaLinha> _validadorFiltroRemessa;

        /// <summary>
        /// Largest number of boleto ids sent to the repository in one query by
        /// ObterBoletosEmRemessa. Longer id lists are split into pages of this size.
        /// </summary>
        private const int TamanhoPaginacaoBuscaId = 3000;

        public ServicoAdminCreditoRemessa
            (IServicoDeContaCorrenteAdminCredito servicoDeContaCorrente,
                ITodasAsAdminCreditoRemessa todasAsAdminCreditoRemessa,
                ITodasAsAdminCreditoRemessaLinha todasAsAdminCreditoRemessaLinha,
                ITodasAsAdminCreditoRemessaArquivo todasAsAdminCreditoRemessaArquivo,
                IServicoDeAdminCredito servicoDeAdminCredito,
                IControleDeTransacao controleDeTransacao,
                IUsuarioConectado usuarioConectado,
                ITodosOsArquivo todosOsArquivo,
                IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito,
                ITodosOsAdminCreditoLayout todosOsAdminCreditoLayout,
                IServicoDeFilial servicoDeFilial,
                MeldeVel.Infra.Arquivos.Arquivos.IServicoDeInfraArquivo servicoDeInfraArquivo,
                IServicoDeParceiro servicoDeParceiro,
                IServicoAdminCreditoRetorno servicoAdminCreditoRetorno,
                IFiltraAdminCreditoRemessaLinhaPorEmissao filtrosPorEmissao,
                IFiltraAdminCreditoRemessaLinhaPorMeioDePagamento filtrosPorMeioPagamento,
                IFiltraAdminCreditoRemessaLinhaPorOperacao filtrosPorOperacao,
                IFiltraAdminCreditoRemessaLinhaPorParceiro filtrosPorParceiro,
                IFiltraAdminCreditoRemessaLinhaPorVencimento filtrosPorVencimento,
                IFiltraAdminCreditoRemessaLinhaPorStatusAdmCredito filtrosPorStatusAdmCredito,
                IFiltraAdminCreditoRemessaLinhaPorStatusBoleto filtrosPorStatusBoleto,
                IFiltraAdminCreditoRemessaLinhaPorPagamento filtrosPorPagamento,
                IFiltraAdminCreditoRemessaLinhaPorMovimento filtrosPorMovimento,
                IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
                IServicoDeEmpresaLocal servicoDeEmpresaLocal,
                IServicoDeDocumentoImpressao servicoDeDocumentoImpressao,
                IValidator<FiltroAdminCreditoRemessaLinha> validadorFiltroRemessa)
        {
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _todasAsAdminCreditoRemessa = todasAsAdminCreditoRemessa;
            _todasAsAdminCreditoRemessaArquivo = todasAsAdminCreditoRemessaArquivo;
            _servicoDeAdminCredito = servicoDeAdminCredito;
            _controleDeTransacao = controleDeTransacao;
            _usuarioConectado = usuarioConectado;
            _todosOsArquivo = todosOsArquivo;
            _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
            _todosOsAdminCreditoLayout = todosOsAdminCreditoLayout;
            _servicoDeFilial = servicoDeFilial;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _servicoDeParceiro = servicoDeParceiro;
            _servicoAdminCreditoRetorno = servicoAdminCreditoRetorno;
            _todasAsAdminCreditoRemessaLinha = todasAsAdminCreditoRemessaLinha;
            _filtrosPorEmissao = filtrosPorEmissao;
            _filtrosPorMeioPagamento = filtrosPorMeioPagamento;
            _filtrosPorOperacao = filtrosPorOperacao;
            _filtrosPorParceiro = filtrosPorParceiro;
            _filtrosPorVencimento = filtrosPorVencimento;
            _filtrosPorStatusAdmCredito = filtrosPorStatusAdmCredito;
            _filtrosPorStatusBoleto = filtrosPorStatusBoleto;
            _filtrosPorPagamento = filtrosPorPagamento;
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _servicoDeDocumentoImpressao = servicoDeDocumentoImpressao;
            _validadorFiltroRemessa = validadorFiltroRemessa;
        }

        /// <summary>
        /// Expands the placeholders {Date:fmt}, {SeqFile:Nn}, {RaizCnpj:Nn}, {SeqRem:Nn} and
        /// {MesRem:...} in a layout's file-name pattern, in that fixed order, replacing only the
        /// first occurrence of each. For the numeric tokens, the N letters are removed from the
        /// text after the colon and the rest is parsed as the zero-pad width. For example,
        /// REM{SeqRem:N4}.txt with batch sequence 25 becomes REM0025.txt. A null or empty pattern
        /// comes back unchanged.
        /// </summary>
        public string ObterNomeDoArquivo(string formatoDoArquivo, int sequenciaDoArquivo, int sequenciaDaRemessa, string raizCnpj)
        {
            if (string.IsNullOrEmpty(formatoDoArquivo)) return formatoDoArquivo;

            int inicio;
            int final;

            // The closing brace is searched from the token's start, so the slice between the colon
            // and that brace is used as the .NET date format for the current local time. The whole
            // token, braces included, is then replaced by the formatted text.
            if (formatoDoArquivo.Contains("{Date:"))
            {
                inicio = formatoDoArquivo.IndexOf("{Date:", StringComparison.Ordinal);
                final = formatoDoArquivo.IndexOf("}", inicio, StringComparison.Ordinal);

                var data = formatoDoArquivo.Substring(inicio + "{Date:".Length, final - (inicio + "{Date:".Length));
                var dataAtual = DateTime.Now.ToString(data);

                // (final - inicio) + 1 spans the token from its opening brace through its closing
                // brace. The replacement is inserted at the same index, so the text around it
                // keeps its place.
                formatoDoArquivo = formatoDoArquivo.Remove(inicio, (final - inicio) + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(inicio, dataAtual);
            }

            if (formatoDoArquivo.Contains("{SeqFile:"))
            {
                inicio = formatoDoArquivo.IndexOf("{SeqFile:", StringComparison.Ordinal);
                final = formatoDoArquivo.IndexOf("}", inicio, StringComparison.Ordinal);

                var quantidadeDeNumeros = formatoDoArquivo.Substring(inicio + "{SeqFile:".Length, final - (inicio + "{SeqFile:".Length));
                // The width comes from the token text: {SeqFile:N3} leaves "3" once the N is
                // removed, so file sequence 7 is written as 007. PadLeft never truncates, so a
                // sequence longer than the width keeps all its digits.
                var sequenciaArquivoLpad = sequenciaDoArquivo.ToString().PadLeft(quantidadeDeNumeros.Replace("N", "").To<int>(), '0');

                formatoDoArquivo = formatoDoArquivo.Remove(inicio, (final - inicio) + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(inicio, sequenciaArquivoLpad);
            }

            if (formatoDoArquivo.Contains("{RaizCnpj:"))
            {
                inicio = formatoDoArquivo.IndexOf("{RaizCnpj:", StringComparison.Ordinal);
                final = formatoDoArquivo.IndexOf("}", inicio, StringComparison.Ordinal);

                var quantidadeDeNumeros = formatoDoArquivo.Substring(inicio + "{RaizCnpj:".Length, final - (inicio + "{RaizCnpj:".Length));
                // Keeps only the text before the first '/' of the CNPJ/CPF, passes it through
                // RemovaSimbolos, then zero-pads it on the left to the token width.
                var raizCnpjLPad = raizCnpj.ToString().Split('/')[0].RemovaSimbolos().PadLeft(quantidadeDeNumeros.Replace("N", "").To<int>(), '0');

                formatoDoArquivo = formatoDoArquivo.Remove(inicio, (final - inicio) + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(inicio, raizCnpjLPad);
            }

            if (formatoDoArquivo.Contains("{SeqRem:"))
            {
                inicio = formatoDoArquivo.IndexOf("{SeqRem:", StringComparison.Ordinal);
                final = formatoDoArquivo.IndexOf("}", inicio, StringComparison.Ordinal);

                var quantidadeDeNumeros = formatoDoArquivo.Substring(inicio + "{SeqRem:".Length, final - (inicio + "{SeqRem:".Length));
                // Same padding rule as {SeqFile:}, but fed the batch sequence that Processar takes
                // from the layout counter.
                var numeroRemessaLpad = sequenciaDaRemessa.ToString().PadLeft(quantidadeDeNumeros.Replace("N", "").To<int>(), '0');

                formatoDoArquivo = formatoDoArquivo.Remove(inicio, (final - inicio) + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(inicio, numeroRemessaLpad);
            }

            // Encodes the current month as one character. October, November and December become O,
            // N and D. Months 1 to 9 become their number without a leading zero, because "MM" is
            // parsed to an int before ToString, so March gives 3. Any text after the colon inside
            // this token is ignored.
            if (formatoDoArquivo.Contains("{MesRem:"))
            {
                inicio = formatoDoArquivo.IndexOf("{MesRem:", StringComparison.Ordinal);
                final = formatoDoArquivo.IndexOf("}", inicio, StringComparison.Ordinal);

                var mesAtual = DateTime.Today.ToString("MM").To<int>();

                string caracterMesRemessa;

                switch (mesAtual)
                {
                    case 10:
                        caracterMesRemessa = "O";
                        break;
                    case 11:
                        caracterMesRemessa = "N";
                        break;
                    case 12:
                        caracterMesRemessa = "D";
                        break;
                    default:
                        caracterMesRemessa = mesAtual.ToString();
                        break;
                }

                formatoDoArquivo = formatoDoArquivo.Remove(inicio, (final - inicio) + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(inicio, caracterMesRemessa);

                // MesRem is the last token handled, so returning here gives the same result as
                // falling through to the final return.
                return formatoDoArquivo;
            }

            return formatoDoArquivo;
        }

        /// <summary>
        /// Tries file sequences from arquivoSequenciaInicial to arquivoSequenciaInicialFinal
        /// inclusive. It returns the first expanded name that has no processed batch file for this
        /// agreement, or string.Empty when every candidate is taken. Processar passes 1 and its
        /// processed-batch count plus one, so with two batches already counted the candidates are
        /// sequences 1, 2 and 3.
        /// </summary>
        private string ObterNomeDoArquivo(ConvenioAdminCredito convenio, string nomeDoArquivoDeRemessa, int sequenciaRemessa, int arquivoSequenciaInicial, int arquivoSequenciaInicialFinal, string raizCnpj)
        {
            for (var sequenciaDoArquivo = arquivoSequenciaInicial; sequenciaDoArquivo <= arquivoSequenciaInicialFinal; sequenciaDoArquivo++)
            {
                var nomeDoArquivo = ObterNomeDoArquivo(nomeDoArquivoDeRemessa, sequenciaDoArquivo, sequenciaRemessa, raizCnpj);

                if (!ExisteArquivoProcessado(nomeDoArquivo, convenio.Codigo))
                    return nomeDoArquivo;
            }

            return string.Empty;
        }

        /// <summary>
        /// The agreement's Codigo is passed as the contract id that the repository checks the name
        /// against.
        /// </summary>
        private bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId)
        {
            return _todasAsAdminCreditoRemessa.ExisteArquivoProcessado(nomeDoArquivo, contratoId);
        }

        /// <summary>
        /// Creates an open batch for the agreement and persists it at once. The id returned by
        /// Incluir is written back to Codigo, which AdicionarBoletosNaRemessa and Processar later
        /// use to find lines and files.
        /// </summary>
        public AdminCreditoRemessa AdicionarRemessa(ConvenioAdminCredito convenio, string layoutRemessa, int tipoMovimento)
        {
            var novaRemessaContratoCredito = ObterNovaRemessaAdministracaoCredito(convenio, layoutRemessa, tipoMovimento);
            novaRemessaContratoCredito.Codigo = _todasAsAdminCreditoRemessa.Incluir(novaRemessaContratoCredito);

            return novaRemessaContratoCredito;
        }


        /// <summary>
        /// Attaches boletos to an existing batch, checking exclusion lines for duplicates first.
        /// One admin-credit record per line is then saved and read back by batch id for the history
        /// entry. Each line is stamped with the batch id, the movement and a status
        /// (RemessaDeConcilacao for reconciliation, EmRemessa otherwise). Lines, history and the
        /// batch update are then written in one transaction. retornoId is copied to every record
        /// and defaults to 0.
        /// </summary>
        public void AdicionarBoletosNaRemessa(AdminCreditoRemessa remessaAdminCredito, List<AdminCreditoRemessaLinha> boletosParaRemessa,int retornoId = 0)
        {
            ValidarRemessaDeExclusaoDuplicada(boletosParaRemessa, remessaAdminCredito.TipoMovimentoId);

            _servicoDeAdminCredito.Salvar(ObterAdminCreditoDe(boletosParaRemessa, remessaAdminCredito, retornoId));
            // Read back after Salvar so that the history written below covers the records just
            // saved for this batch id.
            var arquivosAdminCredito = _servicoDeAdminCredito.ObterPor(remessaAdminCredito.Codigo);

            // Changes the caller's line objects in place, so the list passed in carries the batch
            // id, movement and new status after the call.
            boletosParaRemessa.ForEach(c =>
            {
                c.RemessaId = remessaAdminCredito.Codigo;
                c.AdminCreditoStatus = remessaAdminCredito.TipoMovimentoId == (int)EnumTipoDeMovimentoGenerico.Conciliacao
                    ? (int)AdminCreditoStatusEnum.RemessaDeConcilacao
                    : (int)AdminCreditoStatusEnum.EmRemessa;
                c.MovimentoId = remessaAdminCredito.TipoMovimentoId;
            });

            using (var t = _controleDeTransacao.Crie())
            {
                _todasAsAdminCreditoRemessaLinha.Incluir(boletosParaRemessa);

                _servicoDeAdminCredito.GerarHistorico(arquivosAdminCredito, $"Boleto vinculado a remessa [{remessaAdminCredito.Codigo}]");

                _todasAsAdminCreditoRemessa.Atualizar(remessaAdminCredito);

                t.Complete();
            }
        }

        /// <summary>
        /// Blocks a second exclusion for the same boleto. An exclusion line is rejected when an
        /// admin-credit record for that boleto and movement already has the Exclusao operation and
        /// any status other than Negativado. For example, a boleto whose earlier exclusion record
        /// is still EmRemessa stops the whole call, while one whose record is Negativado passes.
        /// The message lists the Nosso Número of every rejected line.
        /// </summary>
        private void ValidarRemessaDeExclusaoDuplicada(List<AdminCreditoRemessaLinha> boletosParaRemessa, int movimentoId)
        {
            var linhasDeExclusao = boletosParaRemessa
                .Where(b => b.OperacaoEnum == EnumTipoDeOperacao.Exclusao)
                .ToList();
            
            // A list without exclusion lines skips the lookup entirely.
            if (!linhasDeExclusao.Any())
                return;

            var documentosIdsParaValidar = linhasDeExclusao.Select(b => b.BoletoId).ToList();

            var arquivosJaExistentes = _servicoDeAdminCredito.ObterPor(documentosIdsParaValidar, movimentoId);

            var linhasBaixadasPendentes = linhasDeExclusao
                .Where(b => arquivosJaExistentes
                    .Any(a => a.BoletoId == b.BoletoId && a.OperacaoId == EnumTipoDeOperacao.Exclusao.To<int>() && a.AdminCreditoStatus != AdminCreditoStatusEnum.Negativado.To<int>()))
                .ToList();
            
            if (!linhasBaixadasPendentes.Any()) return;

            throw new Exception($"Já existe remessa de exclusão criada para o(s) Nosso Número [{string.Join(", ", linhasBaixadasPendentes.Select(b => b.NossoNumero))}].");
        }

        /// <summary>
        /// Projects each line into the admin-credit record that AdicionarBoletosNaRemessa stores.
        /// Batch id, agreement, batch date and movement come from the batch; the other fields come
        /// from the line. The status follows the same reconciliation rule as the lines.
        /// </summary>
        private List<ArquivosAdministracaoDeCredito> ObterAdminCreditoDe(List<AdminCreditoRemessaLinha> boletosParaRemessa, AdminCreditoRemessa remessaAdminCredito, int retornoId)
        {
            return boletosParaRemessa.Select(c => new ArquivosAdministracaoDeCredito
            {
                BoletoId = c.BoletoId,
                BoletoStatus = c.BoletoStatus,
                ValorBoleto = c.ValorBoleto,
                ParceiroCodigo = c.ParceiroCodigo,
                ParceiroNome = c.ParceiroNome,
                ContasAReceberId = c.CotasAReceberId,
                DocumentoId = c.DocumentoId,
                TipoDocumentoId = c.TipoDeDocumentoId,
                ParcelaId = c.ParcelaId,
                ValorDaParcela = c.ValorParcela,
                RemessaId = remessaAdminCredito.Codigo,
                ConvenioId = remessaAdminCredito.ConvenioId,
                DataRemessa = remessaAdminCredito.DataRemessa,
                TipoMovimentoId = remessaAdminCredito.TipoMovimentoId,
                NossoNumero = c.NossoNumero,
                DataDeposito = c.DataPagamento,
                AdminCreditoStatus = remessaAdminCredito.TipoMovimentoId == (int)EnumTipoDeMovimentoGenerico.Conciliacao 
                    ? (int)AdminCreditoStatusEnum.RemessaDeConcilacao 
                    : (int)AdminCreditoStatusEnum.EmRemessa,
                EmpresaId = c.EmpresaId,
                DataDocumento = c.DataDocumento,
                BoletoVencimento = c.BoletoVencimento,
                OperacaoId = c.OperacaoEnum.To<int>(),
                RetornoId = retornoId,
                SerialDaNf = c.SerialDaNf,
                InscricaoSacado = c.InscricaoSacado,
                NaoIdentificado = c.NaoIdentificado,
                ReservadoSerasa1 = c.ReservadoSerasa1,
                ReservadoSerasa2 = c.ReservadoSerasa2,
                ReservadoSerasa3 = c.ReservadoSerasa3,
                CodigoRetorno = c.CodigoRetorno
            })
            .ToList();
        }
        /// <summary>
        /// Builds the unsaved batch with status EmAberto, the current time as its date and the
        /// connected user's name. Codigo stays unset until AdicionarRemessa persists it.
        /// </summary>
        private AdminCreditoRemessa ObterNovaRemessaAdministracaoCredito(ConvenioAdminCredito convenio, string layoutRemessa, int tipoMovimento)
        {
            var remessaAdminCredito = new AdminCreditoRemessa
            {
                DataRemessa = DateTime.Now,
                StatusEnum = RemessaCobrancaStatusEnum.EmAberto,
                ConvenioId = convenio.Codigo,
                LayoutRemessa = layoutRemessa,
                TipoMovimentoId = tipoMovimento,
                Usuario = _usuarioConectado.UserName
            };

            return remessaAdminCredito;
        }

        /// <summary>
        /// Generates the batch file and records it. It reloads the batch, rejects an empty batch or
        /// a layout without a directory, and advances the layout sequence. It then resolves the
        /// account object for the default branch, chooses a free file name, writes the file to disk
        /// and reads it back as an Arquivo. File, batch, layout and the new status of the linked
        /// records are then stored in one transaction. Errors surface as exceptions; otherwise the
        /// method returns true. The progress callback, when given, receives 0 and 0 with a message.
        /// </summary>
        public bool Processar(AdminCreditoRemessa remessaAdminCredito, EmpresaLocal empresaLocal = null, List<AdminCreditoRemessaArquivo> remessaArquivos = null, List<BoletoExcecao> boletoExcecaos = null, Action<int, int, string> progressoArgs = null)
        {
            var numeroDoBlocoCorrente = 0; 
            var blocoAtual = 0; 

            progressoArgs?.Invoke(blocoAtual, numeroDoBlocoCorrente, "Iniciando processamento da remessa aguarde..."); 
            var convenioAdmCredito = _servicoDeConvenioAdminCredito.ObterPor(remessaAdminCredito.ConvenioId);

            // The batch is reloaded with its lines and files instead of using the argument, so the
            // steps below work on stored data.
            var remessa = ObterPor(remessaAdminCredito.Codigo, true);

            // Matched by name against the batch's LayoutRemessa. The agreement is expected to have
            // such a layout, since later steps read this object directly.
            var layout = convenioAdmCredito.LayoutsDoConvenio.Where(x => x.Layout == remessa.LayoutRemessa).FirstOrDefault();

            // A batch without lines is rejected before any counter, file or status changes.
            if (remessa.Linhas.Count == decimal.Zero)
            {
                throw new Exception($"O arquivo de remessa que está sendo processado não possui boletos.");
            }

            // These changes exist only in memory until Atualizar runs inside the transaction
            // below. The new date also drives the processed-batch count that follows.
            remessa.DataRemessa = DateTime.Now;
            remessa.StatusEnum = RemessaCobrancaStatusEnum.Processada;

            var remessaArquivos2 = new List<AdminCreditoRemessaArquivo>();

            // Counts the agreement's batches in Processada state for the batch date. After the
            // increment below, this count becomes the upper bound of the file sequences tried when
            // naming the file.
            var quantidadeDeremessasProcessadasNoDia = _todasAsAdminCreditoRemessa.ObterPor(convenioAdmCredito.Codigo,  RemessaCobrancaStatusEnum.Processada, remessa.DataRemessa).Count();

            // Checked before the layout counter is advanced, so a missing directory leaves the
            // counter untouched.
            if (string.IsNullOrEmpty(layout.DiretorioParaRemessa)) 
                throw new Exception(
                    $"Não foi encontrado o diretório para salvar {$"a remessa na configuração do contrato [{convenioAdmCredito.Codigo} - {convenioAdmCredito.Descricao}]"}");


            quantidadeDeremessasProcessadasNoDia++;

            // The layout counter is advanced here and saved in the transaction, so each processed
            // batch of the layout receives the next number.
            layout.SequenciaRemessa++;
            remessa.SequenciaRemessa = layout.SequenciaRemessa;

            // Uses the branch marked FilialPadrao among the agreement's branches. The agreement
            // needs one, because its FilialCodigo is read directly.
            var convenioFilial = convenioAdmCredito.FiliaisDoConvenio.FirstOrDefault(c => c.FilialPadrao);
            var filial = _servicoDeFilial.ObterPor(convenioFilial.FilialCodigo);

            // The account object returned here renders the file. It is chosen from the branch, the
            // batch layout and the agreement.
            var contaCorrente = _servicoDeContaCorrente.ObterContaCorrente(filial, remessa.LayoutRemessa, convenioAdmCredito);

            PreencherDataInicioEFimDoPeriodo(contaCorrente, remessa);

            // Cedente.CnpjCpf supplies the {RaizCnpj:} part of the name.
            var arquivoParaRemessaNome = ObterNomeDoArquivo(convenioAdmCredito, layout.NomeDoArquivoDeRemessa, remessa.SequenciaRemessa, 1, quantidadeDeremessasProcessadasNoDia, contaCorrente.Cedente.CnpjCpf);
            
            var arquivoParaRemessa = _servicoDeInfraArquivo.Combinar(layout.DiretorioParaRemessa, arquivoParaRemessaNome);

            remessa.Descricao = arquivoParaRemessaNome;
            contaCorrente.NumeroRemessa = remessa.SequenciaRemessa;
            contaCorrente.DataGeracao = remessa.DataRemessa;
            // Builds one transaction per batch line, each carrying partner data for the debtor
            // block.
            contaCorrente.TransacoesAnaliseCredito = ObterTransacaoAnaliseCredito(convenioAdmCredito, remessa);

            progressoArgs?.Invoke(blocoAtual, numeroDoBlocoCorrente, "Iniciando a geração do aquivo de remessa aguarde...");

            // The file is written to disk before the transaction opens. ObterRemessaArquivo then
            // reads it back whole, so the stored copy matches what was generated.
            contaCorrente.GeraArquivoDeRemessa(arquivoParaRemessa);

            var arquivo = ObterRemessaArquivo(remessa, arquivoParaRemessa);

            remessaArquivos2.Add(arquivo);

            progressoArgs?.Invoke(blocoAtual, numeroDoBlocoCorrente, "Finalizando a geração do aquivo de remessa aguarde...");

            using (var t = _controleDeTransacao.Crie())
            {
                // File rows are inserted first because each link row needs the id produced by the
                // file insert.
                IncluirRemessaArquivo(remessaArquivos2);
                _todasAsAdminCreditoRemessa.Atualizar(remessa);

                _todosOsAdminCreditoLayout.Atualizar(layout);
                
                // The status is picked from the movement of the argument, not of the reloaded
                // batch.
                var status = remessaAdminCredito.TipoMovimentoId == (int)EnumTipoDeMovimentoGenerico.Conciliacao
                    ? AdminCreditoStatusEnum.RemessaDeConcilacao
                    : AdminCreditoStatusEnum.EmRemessa;

                // Records linked to the batch are found by the Nosso Número of each line. They are
                // moved to the chosen status with a history text naming the batch.
                var contasReceberVinculados = _servicoDeAdminCredito.ObterPorNossoNumero(remessa.Linhas.Select(c => c.NossoNumero).ToList());
                _servicoDeAdminCredito.AtualizarStatusAdminCredito(contasReceberVinculados, status, true, $"Processamento da remessa [{remessa.Codigo}]");

                t.Complete();
            }

            // remessaArquivos works as an output list. When supplied, it is cleared and refilled
            // with the file records just created, which by then carry their ArquivoId.
            if (remessaArquivos == null) return true;

            remessaArquivos.Clear();
            remessaArquivos2.ForEach(re => remessaArquivos.Add(re));
            return true;
        }

        /// <summary>
        /// Copies the batch's period bounds to the account object, converting each with
        /// To&lt;DateTime&gt;.
        /// </summary>
        private void PreencherDataInicioEFimDoPeriodo(IAdministracaoCredito contaCorrente, AdminCreditoRemessa remessa)
        {
            contaCorrente.DataInicioPeriodo = remessa.DataPeridoIncio.To<DateTime>();
            contaCorrente.DataFimPeriodo =  remessa.DataPeridoFinal.To<DateTime>();
        }

        private void IncluirRemessaArquivo(List<AdminCreditoRemessaArquivo> listaDeArquivos)
        {
            listaDeArquivos.ForEach(re =>
            {
                var arquivoId = _todosOsArquivo.Incluir(re.ArquivoAdminCredito);
                re.ArquivoId = arquivoId;
                _todasAsAdminCreditoRemessaArquivo.Incluir(re);
            });
        }

        /// <summary>
        /// Builds the link row for a generated file. Content, extension and name are read from the
        /// path on disk, and the file date is the batch date rather than the file system time.
        /// ArquivoId is filled in later by IncluirRemessaArquivo.
        /// </summary>
        private AdminCreditoRemessaArquivo ObterRemessaArquivo(AdminCreditoRemessa remessa, string arquivoParaRemessa)
        {
            var remessaArquivo = new AdminCreditoRemessaArquivo { RemessaId = remessa.Codigo };

            var arquivo = _servicoDeInfraArquivo.LerArquivo(arquivoParaRemessa);
            var extensao = _servicoDeInfraArquivo.ObterExtensaoDoArquivo(arquivoParaRemessa);
            var nomeDoArquivo = _servicoDeInfraArquivo.ObterNomeDoArquivo(arquivoParaRemessa);

            var arquivoAdminCredito = new Arquivo
            {
                Nome = nomeDoArquivo,
                Data = remessa.DataRemessa,
                Conteudo = arquivo,
                Tipo = extensao
            };

            remessaArquivo.ArquivoAdminCredito = arquivoAdminCredito;

            return remessaArquivo;
        }

        /// <summary>
        /// Loads a batch and, by default, its file links and its lines for the batch's own movement
        /// type, ordered by CodigoRetorno. With comLinhas false, Linhas and Arquivos are left as
        /// the repository returns them.
        /// </summary>
        public AdminCreditoRemessa ObterPor(int remessaId, bool comLinhas = true)
        {
            var remessa = _todasAsAdminCreditoRemessa.ObterPor(remessaId);
            if (!comLinhas) return remessa;

            // A null line gives a null sort key, which OrderBy places first instead of throwing.
            remessa.Linhas = _todasAsAdminCreditoRemessaLinha.ObterPor(remessaId, remessa.TipoMovimentoId).OrderBy(x => x?.CodigoRetorno).ToList();
            remessa.Arquivos = _todasAsAdminCreditoRemessaArquivo.ObterPor(remessaId);
            return remessa;
        }

        public List<AdminCreditoRemessa> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum)
        {
            return _todasAsAdminCreditoRemessa.ObterPor(convenioId, statusEnum);
        }

        /// <summary>
        /// Exports every stored file of a batch to the chosen directory. The links hold only
        /// ArquivoId, so each file's content is fetched before Exportar. A batch with no file links
        /// raises an exception.
        /// </summary>
        public void SalvarArquivo(AdminCreditoRemessa remessaAdminCredito, string diretorioSelecionado)
        {
            var remessa = ObterPor(remessaAdminCredito.Codigo, true);

            if (remessa.Arquivos.IsEmpty()) 
                throw new Exception("Não foi encontrado arquivos de remessas no banco de dados para a remessa selecionada.");

            foreach (var remessaArquivo in remessa.Arquivos)
            {
                remessaArquivo.ArquivoAdminCredito = _todosOsArquivo.ObterPor(remessaArquivo.ArquivoId);
                _todosOsArquivo.Exportar(remessaArquivo.ArquivoAdminCredito, diretorioSelecionado, true, false);
            }
        }

        /// <summary>
        /// Deletes a batch together with its lines and admin-credit records in one transaction; the
        /// records are read before the transaction opens. For reconciliation batches, the return
        /// file taken from the first record's RetornoId is set back to RetornoSemRemessa. With no
        /// records, the id used is 0.
        /// </summary>
        public void Remover(AdminCreditoRemessa remessaAdminCredito)
        {
            var arquivosAdminCredito = _servicoDeAdminCredito.ObterPor(remessaAdminCredito.Codigo);

            using (var t = _controleDeTransacao.Crie())
            {
                _servicoDeAdminCredito.RemoverAdminCredito(arquivosAdminCredito);

                _todasAsAdminCreditoRemessa.Remover(remessaAdminCredito);
                _todasAsAdminCreditoRemessaLinha.Remover(remessaAdminCredito.Codigo);

                if (remessaAdminCredito.TipoMovimentoId == (int)EnumTipoDeMovimentoGenerico.Conciliacao)
                {
                    var retornoId = arquivosAdminCredito?.FirstOrDefault()?.RetornoId ?? decimal.Zero.To<int>();

                    _servicoAdminCreditoRetorno.AtualizarStatusDeVinculo(retornoId, (int)TipoVinculoRemCreditoEnum.RetornoSemRemessa);
                    
                    t.Complete();
                }

                t.Complete();
            }
        }

        /// <summary>
        /// Detaches lines from their batch in one transaction. It deletes the admin-credit records
        /// of those boletos for the first line's movement, then the lines by Codigo. All lines are
        /// expected to share that movement, and an empty list fails when the first line is read.
        /// </summary>
        public void RemoverRemessaLinhas(List<AdminCreditoRemessaLinha> remessaBoletos)
        {
            using (var t = _controleDeTransacao.Crie())
            {

                var boletosIds = remessaBoletos.Select(c => c.BoletoId).ToList();
                var tipoMovimento = remessaBoletos.FirstOrDefault().MovimentoId;

                var arquivosAdminCredito = _servicoDeAdminCredito.ObterPor(boletosIds,tipoMovimento);
                _servicoDeAdminCredito.RemoverAdminCredito(arquivosAdminCredito);

                _todasAsAdminCreditoRemessaLinha.Remover(remessaBoletos.Select(c => c.Codigo).ToList());

                t.Complete();
            }
        }

        /// <summary>
        /// Reopens a processed batch by setting it back to EmAberto. Every line must still be
        /// EmRemessa or RemessaDeConcilacao, or the call throws. One transaction removes the file
        /// links, rewrites the admin-credit records and adds a history entry; the lines stay in
        /// place.
        /// </summary>
        public bool Cancelar(ConvenioAdminCredito convenio, AdminCreditoRemessa remessaAdminCredito)
        {
            var remessa = ObterPor(remessaAdminCredito.Codigo, true);

            var statusPermitidos = new List<AdminCreditoStatusEnum>() { AdminCreditoStatusEnum.EmRemessa, AdminCreditoStatusEnum.RemessaDeConcilacao };
            // Exists stops at the first line outside the two allowed statuses, so a single such
            // line blocks the cancellation. A batch with no lines passes the check.
            if (remessa.Linhas.Exists(p => !(statusPermitidos.Contains((AdminCreditoStatusEnum)p.AdminCreditoStatus))))
                throw new Exception("Existem boletos com status diferente de remessa. Essa remessa não pode ser cancelada");

            remessa.StatusEnum = RemessaCobrancaStatusEnum.EmAberto;

            var arquivosAdminCredito = new List<ArquivosAdministracaoDeCredito>();

            // The agreement's Identificador decides how records are found: by document id for
            // IdDocumento, otherwise by invoice serial.
            switch (convenio.Identificador)
            {
                case (int)IdentificadorDoDocumentoEnum.IdDocumento:
                    {
                        var documentosIds = remessa.Linhas.Select(b => b.DocumentoId).ToList();
                        arquivosAdminCredito = _servicoDeAdminCredito.ObterPorNumeroDoDocumento(documentosIds);
                        break;
                    }
                default:
                    {
                        var documentosSeriais = remessa.Linhas.Select( b => b.SerialDaNf).ToList();
                        arquivosAdminCredito = _servicoDeAdminCredito.ObterPor(documentosSeriais);
                        break;
                    }

            }


            // Records with no line for their boleto are left as loaded. For the rest, the line's
            // due date is copied over unless it is DateTime.MinValue, the default value.
            foreach (var arquivosAdmin in arquivosAdminCredito)
            {
                var remessaLinha = remessa.Linhas.FirstOrDefault(p => p.BoletoId == arquivosAdmin.BoletoId);
                if (remessaLinha is null)
                    continue;

                if (remessaLinha.BoletoVencimento != DateTime.MinValue)
                    arquivosAdmin.BoletoVencimento = remessaLinha.BoletoVencimento;
            }

            using (var t = _controleDeTransacao.Crie())
            {
                _todasAsAdminCreditoRemessaArquivo.Remover(remessa.Codigo);
                _servicoDeAdminCredito.Atualizar(arquivosAdminCredito);
                _todasAsAdminCreditoRemessa.Atualizar(remessa);
                _servicoDeAdminCredito.GerarHistorico(arquivosAdminCredito, $"Cancelamento da remessa [{remessaAdminCredito.Codigo}]");

                t.Complete();
            }

            return true;
        }

        /// <summary>
        /// Entry point for candidate boletos: validates the filter, then dispatches on the movement
        /// type. Only Reciprocidade and PEFIN are handled; any other value throws, with the enum
        /// name in the message. Both paths overwrite status fields on the filter passed in.
        /// </summary>
        public List<AdminCreditoRemessaLinha> ObterBoletosDisponiveisParaRemessa(FiltroAdminCreditoRemessaLinha filtroRemessa, int tipoMovimento)
        {
            _validadorFiltroRemessa.ValidateAndThrow(filtroRemessa);

            switch (tipoMovimento)
            {
                case (int)EnumTipoDeMovimentoGenerico.Reciprocidade:
                    return ObterBoletosDeReciprocidade(filtroRemessa);

                case (int)EnumTipoDeMovimentoGenerico.PEFIN:
                    return ObterBoletosPefin(filtroRemessa);

                default:
                    throw new Exception($"Movimento [{(EnumTipoDeMovimentoGenerico)tipoMovimento}] Não Implementado");
            }
        }

        /// <summary>
        /// Keeps the boletos that may enter a new batch of this movement. Confirmed and written-off
        /// boletos are checked for every movement; cancelled ones are checked only for PEFIN. Each
        /// group is compared with lines already stored for the same boleto ids and movement.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosParaRemessa(int tipoMovimento, List<AdminCreditoRemessaLinha> boletos)
        {
            var remessaBoletos = ObterBoletosEmRemessa(tipoMovimento, boletos);

            var boletosElegiveis = new List<AdminCreditoRemessaLinha>();

            boletosElegiveis.AddRange(ObterBoletosConfirmadosElegiveis(boletos, remessaBoletos));

            boletosElegiveis.AddRange(ObterBoletosBaixadosElegiveis(boletos, remessaBoletos));

            if (tipoMovimento == (int)EnumTipoDeMovimentoGenerico.PEFIN)
                boletosElegiveis.AddRange(ObterBoletosCanceladosElegiveis(boletos, remessaBoletos));

            return boletosElegiveis;
        }

        /// <summary>
        /// Fetches stored lines for the given boletos and movement. Up to TamanhoPaginacaoBuscaId
        /// ids go in one query; larger lists are paged. For example, 7000 ids run three queries of
        /// 3000, 3000 and 1000 ids, and the results are concatenated.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosEmRemessa(int tipoMovimento, List<AdminCreditoRemessaLinha> boletos)
        {
            var boletosEmRemessa = new List<AdminCreditoRemessaLinha>();

            var boletosIds = boletos.Select(b => b.BoletoId).ToList();

            if (boletosIds.Count <= TamanhoPaginacaoBuscaId)
            {
                return _todasAsAdminCreditoRemessaLinha.ObterPor(boletosIds, tipoMovimento);
            }

            var totalDeBoletos = 0;
            var totalDeBoletosCount = boletosIds.Count;
            while (totalDeBoletos < totalDeBoletosCount)
            {
                var boletosIdsPaginados = boletosIds.Skip(totalDeBoletos).Take(TamanhoPaginacaoBuscaId).ToList();
                totalDeBoletos = totalDeBoletos + boletosIdsPaginados.Count();

                boletosEmRemessa.AddRange(_todasAsAdminCreditoRemessaLinha.ObterPor(boletosIdsPaginados, tipoMovimento));
            }

            return boletosEmRemessa;
        }

        /// <summary>
        /// A Liquidado, Descontado or Depositado boleto is eligible unless a stored line of the
        /// same boleto also has one of those statuses. Even then it stays eligible when its own
        /// admin-credit status is Negativado or EmAberto. For example, a Liquidado boleto already
        /// on a Liquidado line is dropped while it is EmRemessa, but kept once it is EmAberto
        /// again.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosConfirmadosElegiveis(List<AdminCreditoRemessaLinha> boletos, List<AdminCreditoRemessaLinha> remessaBoletos)
        {
            var listaDeStatusPermitidos = new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.Descontado, StatusDeBoletoEnum.Depositado };

            var boletosIdsConfimadosRemessaAberta = remessaBoletos.Where(c => listaDeStatusPermitidos.Contains(c.BoletoStatusEnum)).Select(b => b.BoletoId).ToList();

            var boletosConfirmadosElegiveis = boletos.Where(c => listaDeStatusPermitidos.Contains(c.BoletoStatusEnum) &&
                                                (!boletosIdsConfimadosRemessaAberta.Contains(c.BoletoId) || StatusQuePermitemNovaRemessa.Contains(c.AdminCreditoStatus))).ToList();

            return boletosConfirmadosElegiveis;
        }

        /// <summary>
        /// Same rule as the confirmed group, limited to Baixado. Only stored lines whose boleto is
        /// Baixado count as an earlier batch.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosBaixadosElegiveis(List<AdminCreditoRemessaLinha> boletos, List<AdminCreditoRemessaLinha> remessaBoletos)
        {
            var boletosIdsBaixadosRemessaAberta = remessaBoletos.Where(c => c.BoletoStatusEnum == StatusDeBoletoEnum.Baixado).Select(b => b.BoletoId).ToList();
            
            var boletosBaixadosElegiveis = boletos.Where(c => c.BoletoStatusEnum == StatusDeBoletoEnum.Baixado &&
                                                (!boletosIdsBaixadosRemessaAberta.Contains(c.BoletoId) || StatusQuePermitemNovaRemessa.Contains(c.AdminCreditoStatus))).ToList();

            return boletosBaixadosElegiveis;
        }


        /// <summary>
        /// Same rule for Cancelado boletos, used only for PEFIN.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosCanceladosElegiveis(List<AdminCreditoRemessaLinha> boletos, List<AdminCreditoRemessaLinha> remessaBoletos)
        {
            var boletosIdsCanceladosRemessaAberta = remessaBoletos.Where(c => c.BoletoStatusEnum == StatusDeBoletoEnum.Cancelado).Select(b => b.BoletoId).ToList();

            var boletosCanceladosElegiveis = boletos.Where(c => c.BoletoStatusEnum == StatusDeBoletoEnum.Cancelado &&
                                                (!boletosIdsCanceladosRemessaAberta.Contains(c.BoletoId) || StatusQuePermitemNovaRemessa.Contains(c.AdminCreditoStatus))).ToList();

            return boletosCanceladosElegiveis;
        }


        /// <summary>
        /// Builds PEFIN candidates. Rows whose admin-credit status is Negativado or Recebido are
        /// switched to the Exclusao operation in place. Inclusao rows are kept only when their
        /// parcel still has an open balance, and they are appended to the exclusion list with their
        /// Inclusao operation unchanged. Rows with any other operation are dropped. The combined
        /// list then goes through the eligibility rules and duplicate removal.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosPefin(FiltroAdminCreditoRemessaLinha filtroRemessa)
        {
            
            var remessaPefin = ObterRemessaPefin(filtroRemessa).ToList();

            var statusPermitido = new List<int> { (int)AdminCreditoStatusEnum.Negativado, (int)AdminCreditoStatusEnum.Recebido};

            // ForEach runs on a ToList copy but changes the row objects themselves, so
            // remessaPefin sees the new operation in the splits below.
            remessaPefin.Where(x => statusPermitido.Contains(x.AdminCreditoStatus)).ToList().ForEach(b => b.OperacaoId = EnumTipoDeOperacao.Exclusao.To<int>());

            var remessaPefinExclusao = remessaPefin.Where(x => x.OperacaoEnum == EnumTipoDeOperacao.Exclusao).ToList();
            var remessaPefinInclusao = remessaPefin.Where(x => x.OperacaoEnum == EnumTipoDeOperacao.Inclusao).ToList();

            remessaPefinExclusao.AddRange(ObterBoletosComSaldoEmAberto(remessaPefinInclusao));

            var boletosPefin = ObterBoletosParaRemessa(EnumTipoDeMovimentoGenerico.PEFIN.To<int>(), remessaPefinExclusao);

            return RemoverBoletosIguaisDeRemessasDiferentes(boletosPefin);
        }

        /// <summary>
        /// Collapses rows that share Codigo, BoletoId, ParcelaId and NossoNumero, keeping the one
        /// with the highest RemessaId. For example, two rows with the same key from batches 12 and
        /// 15 become the row from batch 15.
        /// </summary>
        private static List<AdminCreditoRemessaLinha> RemoverBoletosIguaisDeRemessasDiferentes(List<AdminCreditoRemessaLinha> boletosPefin)
        {
            return boletosPefin.GroupBy(b => new { b.Codigo, b.BoletoId, b.ParcelaId, b.NossoNumero})
                                               .Select(grupo => grupo.OrderByDescending(b => b.RemessaId).First())
                                               .ToList();
        }

        /// <summary>
        /// Returns only the inclusion rows whose parcel has a SaldoDaParcela above zero, setting
        /// that balance on the row. Documents other than manual accounting entries and standalone
        /// boletos are queried as invoice parcels; manual accounting entries go through
        /// ObterPorLcm. Both queries use the company of the first row, and an empty input returns
        /// an empty list.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosComSaldoEmAberto(List<AdminCreditoRemessaLinha> boletosInclusao)
        {
            if (!boletosInclusao.Any()) return new List<AdminCreditoRemessaLinha>();
            
            var empresa = _servicoDeEmpresaLocal.ObterPor(boletosInclusao.FirstOrDefault().EmpresaId);
            var tiposBoletoComNota = new List<int>
                {
                    TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>(),
                    TipoDeDocumentoDeBoletoEnum.BoletoAvulso.To<int>()
                };

            // Holds the rows whose type is neither LancamentoContabilManual nor BoletoAvulso.
            var boletosComNota = boletosInclusao.Where(x => !tiposBoletoComNota.Contains(x.TipoDeDocumentoId.To<int>())).ToList();

            // Tipos holds the distinct positive TipoDeDocumentoId values of those rows, and
            // DocumentoIds holds their DocumentoId strings converted to int.
            var filtroComparandoParcelas = new FiltroDocumentoImpressao()
            {
                ExibirParcelas = true,
                EhLancamentoLcm = false,
                Tipos = boletosComNota
                    .Where(x => x.TipoDeDocumentoId > 0)
                    .GroupBy(x => x.TipoDeDocumentoId)
                    .Select(x => x.Key.To<int>())
                    .ToList(),
                DocumentoIds = boletosComNota.Select(x => x.DocumentoId.To<int>()).ToList()
            };

            var parcelas = _servicoDeDocumentoImpressao.ObterPor(empresa, filtroComparandoParcelas);

            var tiposBoletoComLancamentos = new List<int> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>() };

            var boletosComLancamentos = boletosInclusao.Where(x => tiposBoletoComLancamentos.Contains(x.TipoDeDocumentoId.To<int>())).ToList();
            // The same filter object is reused after the first query has run. Only the flag, types
            // and ids are changed for the second query, so ExibirParcelas stays true.
            filtroComparandoParcelas.EhLancamentoLcm = true;

            filtroComparandoParcelas.Tipos = boletosComLancamentos
                                                .GroupBy(x => x.TipoDeDocumentoId)
                                                .Select(x => x.Key.To<int>())
                                                .ToList();

            filtroComparandoParcelas.DocumentoIds = boletosComLancamentos.Select(x => x.DocumentoId.To<int>()).ToList();

            var lancamentos = _servicoDeDocumentoImpressao.ObterPorLcm(empresa, filtroComparandoParcelas);

            parcelas.AddRange(lancamentos);

            var remessasSaldoAberto = new List<AdminCreditoRemessaLinha>();

            // A parcel is matched to a row by document id as text, document type and parcel id.
            // Parcels without a matching row are skipped.
            foreach (var parcela in parcelas.Where(x => x.SaldoDaParcela > 0))
            {
                var linhaDeRemessa = boletosInclusao.FirstOrDefault(x => x.DocumentoId == parcela.DocumentoId.ToString() && x.TipoDeDocumentoId == parcela.DocumentoTipo && x.ParcelaId == parcela.ParcelaId);
                if (linhaDeRemessa == null) continue;
                
                linhaDeRemessa.SaldoDaParcela = parcela.SaldoDaParcela;
                remessasSaldoAberto.Add(linhaDeRemessa);
            }

            return remessasSaldoAberto;
        }


        public List<AdminCreditoRemessaLinha> ObterRemessaLinhasPor(int remessaId, int movimentoId)
        {
            return _todasAsAdminCreditoRemessaLinha.ObterPor(remessaId, movimentoId);
        }

        /// <summary>
        /// Turns each batch line into the transaction the account object writes. Partners are
        /// loaded once for all lines, with delivery address and fiscal data. A line whose partner
        /// is missing gets DateTime.MinValue as registration date and false for ClienteAtivo.
        /// Emission and commitment dates both come from DataDocumento, the contract end from the
        /// agreement's DataInativacao, and the occurrence code from MotivoBaixa.
        /// </summary>
        private List<TransacaoAnaliseCredito> ObterTransacaoAnaliseCredito(ConvenioAdminCredito convenio, AdminCreditoRemessa remessa)
        {
            var codigosDeParceiros = remessa.Linhas.Select(c => c.ParceiroCodigo).ToList();
            var parceirosAdmin = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(TipoDeEnderecoEnum.Entrega, codigosDeParceiros);
            return remessa.Linhas.Select(l => new TransacaoAnaliseCredito
            {
                DataVencimento = l.BoletoVencimento,
                DataCompromisso = l.DataDocumento,
                DataEmissao = l.DataDocumento,
                ValorCompromisso = l.ValorBoleto,
                NossoNumero = l.NossoNumero,
                DataPagamento = l.DataPagamento,
                DocumentoId = l.DocumentoId,
                Parcela = l.ParcelaId,
                DataTerminoContrato = convenio.DataInativacao,
                Sacado = ObterSacado(parceirosAdmin, l),
                DataCadastroCliente = parceirosAdmin.FirstOrDefault(p => p.Codigo == l.ParceiroCodigo)?.DataInicio ?? DateTime.MinValue,
                ClienteAtivo = parceirosAdmin.FirstOrDefault(p => p.Codigo == l.ParceiroCodigo)?.Ativo ?? false,
                SerialDaNf = l.SerialDaNf,
                CodigoOperacao = l.OperacaoId,
                ReservadoSerasa1 = l.ReservadoSerasa1,
                ReservadoSerasa2 = l.ReservadoSerasa2,
                ReservadoSerasa3 = l.ReservadoSerasa3,
                IdentificadorDoDocumento = convenio.Identificador,
                OcorrenciaCodigo = l.MotivoBaixa
            }).ToList();
        }
        /// <summary>
        /// Builds the debtor for a line. When the line has its own InscricaoSacado, only the
        /// document number and its type are filled: CNPJ when it has 14 characters after
        /// RemovaSimbolos, CPF otherwise. Otherwise the partner's data is used: its CNPJ when
        /// non-blank, else its CPF, with the payment address stripped of accents and empty strings
        /// for missing fields. That path reads the partner directly, so the line's ParceiroCodigo
        /// must be among the loaded partners.
        /// </summary>
        private IEntidadeBancaria ObterSacado(List<Parceiro> parceiros, AdminCreditoRemessaLinha adminCreditoRemessaLinha)
        {
            var parceiro = parceiros.FirstOrDefault(p => p.Codigo == adminCreditoRemessaLinha.ParceiroCodigo);
            if (!string.IsNullOrEmpty(adminCreditoRemessaLinha.InscricaoSacado))
                return new EntidadeBancaria
                {
                    CnpjCpf = adminCreditoRemessaLinha.InscricaoSacado,
                    TipoDeInscricao = adminCreditoRemessaLinha.InscricaoSacado.RemovaSimbolos().Length == 14
                        ? EnumTipoDeInscricaoGenerico.Cnpj
                        : EnumTipoDeInscricaoGenerico.Cpf,
                };
            return new EntidadeBancaria()
            {
                CnpjCpf = !string.IsNullOrEmpty(parceiro.DadosFiscais?.Cnpj?.Trim()) ? parceiro.DadosFiscais?.Cnpj?.LimparCnpj() : parceiro.DadosFiscais?.Cpf?.LimparCpf(),
                TipoDeInscricao = !string.IsNullOrEmpty(parceiro.DadosFiscais?.Cnpj?.Trim()) ? EnumTipoDeInscricaoGenerico.Cnpj : EnumTipoDeInscricaoGenerico.Cpf,
                EhEstrangeiro = parceiro.DadosFiscais?.EhEstrangeiro == true,
                Nome = parceiro.RazaoSocial ?? " ",
                TipoDeEndereco = parceiro.EnderecoPadraoPagamento?.TipoDeLogradouro?.RemoverAcentos() ?? "",
                Endereco = parceiro.EnderecoPadraoPagamento?.Logradouro?.RemoverAcentos() ?? "",
                NumeroDoEndereco = parceiro.EnderecoPadraoPagamento?.Numero?.RemoverAcentos() ?? "", 
                ComplementoDoEndereco = parceiro.EnderecoPadraoPagamento?.Complemento?.RemoverAcentos() ?? "",
                BairroDoFavorecido = parceiro.EnderecoPadraoPagamento?.Bairro?.RemoverAcentos() ?? "",
                Cidade = parceiro.EnderecoPadraoPagamento?.Municipio?.Nome ?? "",
                Uf = parceiro.EnderecoPadraoPagamento?.Estado ?? "",
                Cep = parceiro.EnderecoPadraoPagamento?.Cep?.RemoveCharacter("-.", ""),
                Telefone = parceiro.Telefone1 ?? "",
                Telefone2 = parceiro.Telefone2 ?? "",
                Celular = parceiro.Celular ?? "",
                EnderecoDeEmail = parceiro.Email ?? ""
            };
        }

        /// <summary>
        /// Lists lines for a general query. Any StatusAdmEnum on the filter is replaced by this
        /// fixed set, which stays on the caller's object. Other fields become filter objects only
        /// when they are filled.
        /// </summary>
        public List<AdminCreditoRemessaLinha> ObterPor(FiltroAdminCreditoRemessaLinha filtro)
        {
            filtro.StatusAdmEnum = new List<AdminCreditoStatusEnum>
            {
                AdminCreditoStatusEnum.NaoInformado,
                AdminCreditoStatusEnum.EmAberto,
                AdminCreditoStatusEnum.Negativado,
                AdminCreditoStatusEnum.Devolvido,
                AdminCreditoStatusEnum.Rejeitado,
                AdminCreditoStatusEnum.Cancelado,
                AdminCreditoStatusEnum.Confirmado,
                AdminCreditoStatusEnum.EmRemessa,
            };

            var filtros = ObterListaDeFiltros(filtro);

            var boletos = _todasAsAdminCreditoRemessaLinha.ObterPor(filtros.ToArray());
            return boletos;
        }

        /// <summary>
        /// Candidate query for PEFIN. The admin-credit statuses are replaced by a set that includes
        /// Recebido and the reconciliation states, and boleto statuses are limited to Liquidado and
        /// Cancelado. Both lists are written onto the caller's filter.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterRemessaPefin(FiltroAdminCreditoRemessaLinha filtro)
        {
            filtro.StatusAdmEnum = new List<AdminCreditoStatusEnum>
            {
                AdminCreditoStatusEnum.EmAberto,
                AdminCreditoStatusEnum.Negativado,
                AdminCreditoStatusEnum.Recebido,
                AdminCreditoStatusEnum.EmRemessa,
                AdminCreditoStatusEnum.Rejeitado,
                AdminCreditoStatusEnum.RemessaDeConcilacao,
                AdminCreditoStatusEnum.RetornoDeConcilacao
            };
            filtro.StatusBoletoEnum = new List<StatusDeBoletoEnum>
            {
                StatusDeBoletoEnum.Liquidado, 
                StatusDeBoletoEnum.Cancelado
            };

            var filtros = ObterListaDeFiltros(filtro);

            return _todasAsAdminCreditoRemessaLinha.ObterPor(filtros.ToArray());
        }


        /// <summary>
        /// Candidate query for reciprocity, run as two queries on the same filter object. The first
        /// treats the emission range as document dates and asks for confirmed boletos. The second
        /// treats the same range as payment dates and asks for Baixado boletos. The results are
        /// merged and passed through the eligibility rules for the Reciprocidade movement.
        /// </summary>
        private List<AdminCreditoRemessaLinha> ObterBoletosDeReciprocidade(FiltroAdminCreditoRemessaLinha filtros)
        {
            filtros.StatusAdmEnum = new List<AdminCreditoStatusEnum>
            {
                AdminCreditoStatusEnum.NaoInformado,
                AdminCreditoStatusEnum.EmAberto,
                AdminCreditoStatusEnum.Negativado,
                AdminCreditoStatusEnum.Devolvido,
                AdminCreditoStatusEnum.Rejeitado,
                AdminCreditoStatusEnum.Cancelado,
                AdminCreditoStatusEnum.Confirmado,
                AdminCreditoStatusEnum.EmRemessa
            };
            //Confirmado
            var filtroComparadoAsParcelas = ObterNovaListaDeFiltrosConfirmado(filtros);

            // ToArray and the query run here, before the next list is built, because the second
            // build rewrites the shared filter instances this list points to.
            var boletosConfirmados = _todasAsAdminCreditoRemessaLinha.ObterPor(filtroComparadoAsParcelas.ToArray());

            //Baixado
            filtroComparadoAsParcelas = ObterNovaListaDeFiltrosBaixado(filtros);

            var boletosBaixados = _todasAsAdminCreditoRemessaLinha.ObterPor(filtroComparadoAsParcelas.ToArray());

            boletosConfirmados.AddRange(boletosBaixados);

            var boletos = ObterBoletosParaRemessa(EnumTipoDeMovimentoGenerico.Reciprocidade.To<int>(), boletosConfirmados);
            
            return boletos.ToList();
        }

        /// <summary>
        /// Rewrites the filter for the confirmed pass. Emission bounds become document-date bounds,
        /// and payment bounds are cleared so no payment filter is added. Boleto status becomes
        /// Liquidado, Descontado or Depositado.
        /// </summary>
        private List<IFiltraAdminCreditoRemessaLinha> ObterNovaListaDeFiltrosConfirmado(FiltroAdminCreditoRemessaLinha filtro)
        {
            filtro.DataDocumentoInicio = filtro.EmissaoInicio;
            filtro.DataDocumentoFinal = filtro.EmissaoFinal;
            filtro.PagamentoInicio = null;
            filtro.PagamentoFinal = null;
            filtro.StatusBoletoEnum = new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.Descontado, StatusDeBoletoEnum.Depositado};

            return ObterListaDeFiltrosReciprocidade(filtro);
        }
        /// <summary>
        /// Rewrites the filter for the written-off pass. Emission bounds move to payment bounds,
        /// document-date bounds are cleared, and boleto status becomes Baixado only.
        /// </summary>
        private List<IFiltraAdminCreditoRemessaLinha> ObterNovaListaDeFiltrosBaixado(FiltroAdminCreditoRemessaLinha filtro)
        {
            filtro.PagamentoInicio = filtro.EmissaoInicio;
            filtro.PagamentoFinal = filtro.EmissaoFinal;
            filtro.DataDocumentoInicio = null;
            filtro.DataDocumentoFinal = null;
            filtro.StatusBoletoEnum = new List<StatusDeBoletoEnum> { StatusDeBoletoEnum.Baixado };
            return ObterListaDeFiltrosReciprocidade(filtro);
        }
        /// <summary>
        /// Same as ObterListaDeFiltros, except that document dates feed the emission filter and no
        /// due-date filter is built. A null filter gives an empty list. OperacaoId, StatusAdmEnum
        /// and StatusBoletoEnum must not be null, since Any is called on them.
        /// </summary>
        private List<IFiltraAdminCreditoRemessaLinha> ObterListaDeFiltrosReciprocidade(FiltroAdminCreditoRemessaLinha filtro)
        {
            var filtros = new List<IFiltraAdminCreditoRemessaLinha>();

            if (filtro == null)
                return filtros;

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                _filtrosPorParceiro.ParceiroCodigo = filtro.ParceiroCodigo;
                filtros.Add(_filtrosPorParceiro);
            }

            // A range with only one bound still adds the filter, with the other bound left null.
            if (filtro.DataDocumentoInicio.HasValue || filtro.DataDocumentoFinal.HasValue)
            {
                _filtrosPorEmissao.DataDeInicio = filtro.DataDocumentoInicio;
                _filtrosPorEmissao.DataDeTermino = filtro.DataDocumentoFinal;
                filtros.Add(_filtrosPorEmissao);
            }

            if (filtro.PagamentoInicio.HasValue || filtro.PagamentoFinal.HasValue)
            {
                _filtrosPorPagamento.DataDeInicio = filtro.PagamentoInicio;
                _filtrosPorPagamento.DataDeTermino = filtro.PagamentoFinal;
                filtros.Add(_filtrosPorPagamento);
            }

            if (!string.IsNullOrEmpty(filtro.MeioDePagamento))
            {
                _filtrosPorMeioPagamento.MeioDePagamento = filtro.MeioDePagamento;
                filtros.Add(_filtrosPorMeioPagamento);
            }

            if (filtro.OperacaoId.Any())
            {
                _filtrosPorOperacao.OperacaoId = filtro.OperacaoId;
                filtros.Add(_filtrosPorOperacao);
            }

            if (filtro.StatusAdmEnum.Any())
            {
                _filtrosPorStatusAdmCredito.StatusEnum = filtro.StatusAdmEnum;
                filtros.Add(_filtrosPorStatusAdmCredito);
            }

            if (filtro.StatusBoletoEnum.Any())
            {
                _filtrosPorStatusBoleto.BoletoStatus = filtro.StatusBoletoEnum;
                filtros.Add(_filtrosPorStatusBoleto);
            }

            return filtros;
        }
        /// <summary>
        /// Turns the filter into the filter objects the repository applies, adding each object only
        /// when its fields are set. Because these objects are shared fields, any returned list
        /// reflects only the most recent call's values.
        /// </summary>
        private List<IFiltraAdminCreditoRemessaLinha> ObterListaDeFiltros(FiltroAdminCreditoRemessaLinha filtro)
        {
            var filtros = new List<IFiltraAdminCreditoRemessaLinha>();

            if (filtro == null)
                return filtros;

            if (!string.IsNullOrEmpty(filtro.ParceiroCodigo))
            {
                _filtrosPorParceiro.ParceiroCodigo = filtro.ParceiroCodigo;
                filtros.Add(_filtrosPorParceiro);
            }

            if (filtro.VencimentoInicio.HasValue || filtro.VencimentoFinal.HasValue)
            {
                _filtrosPorVencimento.DataDeInicio = filtro.VencimentoInicio;
                _filtrosPorVencimento.DataDeTermino = filtro.VencimentoFinal;
                filtros.Add(_filtrosPorVencimento);
            }

            if (filtro.EmissaoInicio.HasValue || filtro.EmissaoFinal.HasValue)
            {
                _filtrosPorEmissao.DataDeInicio = filtro.EmissaoInicio;
                _filtrosPorEmissao.DataDeTermino = filtro.EmissaoFinal;
                filtros.Add(_filtrosPorEmissao);
            }

            if (filtro.PagamentoInicio.HasValue || filtro.PagamentoFinal.HasValue)
            {
                _filtrosPorPagamento.DataDeInicio = filtro.PagamentoInicio;
                _filtrosPorPagamento.DataDeTermino = filtro.PagamentoFinal;
                filtros.Add(_filtrosPorPagamento);
            }

            if (!string.IsNullOrEmpty(filtro.MeioDePagamento))
            {
                _filtrosPorMeioPagamento.MeioDePagamento = filtro.MeioDePagamento;
                filtros.Add(_filtrosPorMeioPagamento);
            }

            if (filtro.OperacaoId.Any())
            {
                _filtrosPorOperacao.OperacaoId = filtro.OperacaoId;
                filtros.Add(_filtrosPorOperacao);
            }

            if (filtro.StatusAdmEnum.Any())
            {
                _filtrosPorStatusAdmCredito.StatusEnum = filtro.StatusAdmEnum;
                filtros.Add(_filtrosPorStatusAdmCredito);
            }

            if (filtro.StatusBoletoEnum.Any())
            {
                _filtrosPorStatusBoleto.BoletoStatus = filtro.StatusBoletoEnum;
                filtros.Add(_filtrosPorStatusBoleto);
            }

            return filtros;
        }

        /// <summary>
        /// Builds reconciliation lines from a return file. Occurrences sorted by due date give the
        /// range bounds, and the earliest one's ReservadoSerasa3, parsed as ddMMyyyy, gives the
        /// last payment date. Baixado boletos are fetched by document id or serial. Each occurrence
        /// is matched to at most one boleto and becomes a line even without a match, and the return
        /// file is then marked RemessaReciproca. At least one occurrence is required, since the
        /// first one is read directly.
        /// </summary>
        public List<AdminCreditoRemessaLinha> ObterAdminCreditoRemessaLinhaDe(ConvenioAdminCredito convenio, AdminCreditoRetorno adminCreditoRetorno)
        {
            var adminCreditoLinhas = new List<AdminCreditoRemessaLinha>();
            var boletosParaRemessa = new List<BoletoDeCobranca>();

            var ocorrencias = _servicoAdminCreditoRetorno.ObterOcorrencias(adminCreditoRetorno.Codigo);
            var ocorrenciasOrdenadas = ocorrencias.OrderBy(x => x.DataVencimento).ToList();

            var vencimentoInicio = ocorrenciasOrdenadas.FirstOrDefault().DataVencimento;
            var vencimentoFinal = ocorrenciasOrdenadas.LastOrDefault().DataVencimento;
            var dataDoPagamentoFinal = ocorrenciasOrdenadas.FirstOrDefault().ReservadoSerasa3?.ConverteStringParaData("ddMMyyyy");

            // Picks the matching key used below; it follows the same rule as the switch that picks
            // the query.
            var usarDocumentoId = convenio.Identificador == (int)IdentificadorDoDocumentoEnum.IdDocumento;

            switch (convenio.Identificador)
            {
                case (int)IdentificadorDoDocumentoEnum.IdDocumento:
                    {
                        // Only the part before the first '/' of each occurrence's DocumentoId is
                        // converted to int for the query.
                        boletosParaRemessa = _servicoDeBoletoDeCobranca.ObterPor(new FiltroBoletoCobranca
                        {
                            DocumentosIds = ocorrencias.Select(O => O.DocumentoId.Split('/')[0].To<int>()).ToList(),
                            VencimentoInicio = vencimentoInicio,
                            VencimentoFinal = vencimentoFinal,
                            DataDoPagamentoFinal = dataDoPagamentoFinal,
                            StatusIds = new List<int>() { StatusDeBoletoEnum.Baixado.To<int>() }
                        });
                        break;
                    }
                default:
                    {
                        // Serials are sent as the text before the first '/'.
                        boletosParaRemessa = _servicoDeBoletoDeCobranca.ObterPor(new FiltroBoletoCobranca()
                        {
                            NumerosSerial = ocorrencias.Select(O => O.SerialDaNf.Split('/')[0]).ToList(),
                            VencimentoInicio = vencimentoInicio,
                            VencimentoFinal = vencimentoFinal,
                            DataDoPagamentoFinal = dataDoPagamentoFinal,
                            StatusIds = new List<int>() { StatusDeBoletoEnum.Baixado.To<int>() }
                        });
                        break;
                    }
            }


            ocorrencias.ForEach(ocorrecnia =>
            {
                // A match needs the same key and parcel, the same due date, a commitment date
                // equal to the boleto's document date, and the same value after decimal.Round to
                // two places. That rounding is banker's rounding: 10.004 matches 10.00, 10.005
                // rounds to 10.00 and 10.015 rounds to 10.02.
                var boletoEncontrado = usarDocumentoId
                    ? boletosParaRemessa.FirstOrDefault(b => ocorrecnia.DocumentoId == b.DocumentoId.ToString()  && ocorrecnia.ParcelaId == b.ParcelaId
                                                             && ocorrecnia.DataVencimento == b.DataVencimento && ocorrecnia.DataCompromisso == b.DataDocumento
                                                             && decimal.Round(ocorrecnia.ValorCompromisso,2) == decimal.Round(b.ValorDocumento,2))
                    : boletosParaRemessa.FirstOrDefault(b => ocorrecnia.SerialDaNf == b.SerialDaNf && ocorrecnia.ParcelaId == b.ParcelaId
                                                             && ocorrecnia.DataVencimento == b.DataVencimento && ocorrecnia.DataCompromisso == b.DataDocumento
                                                             && decimal.Round(ocorrecnia.ValorCompromisso,2) == decimal.Round(b.ValorDocumento,2));

                adminCreditoLinhas.Add(ObterLinhaParaRemessaDe(boletoEncontrado, ocorrecnia));
            });

            // The lines are returned without being stored; only the return file's link status is
            // written here.
            _servicoAdminCreditoRetorno.AtualizarStatusDeVinculo(adminCreditoRetorno.Codigo, (int)TipoVinculoRemCreditoEnum.RemessaReciproca);

            return adminCreditoLinhas;
        }

        /// <summary>
        /// Maps an occurrence and its matched boleto, if any, to a reconciliation line.
        /// Identifiers, dates and partner data prefer the boleto and fall back to the occurrence.
        /// Values, the Serasa fields and the due date come first from the occurrence. Without a
        /// boleto, BoletoId, status, company and type are 0, the balance is zero and
        /// NaoIdentificado is true.
        /// </summary>
        private AdminCreditoRemessaLinha ObterLinhaParaRemessaDe(BoletoDeCobranca boletoEncontrado, AdminCreditoRetornoOcorrencia ocorrencia)
        {
            var adminCreditoRemessaLinha = new AdminCreditoRemessaLinha
            {
                CotasAReceberId = boletoEncontrado?.CodigoDoContasReceber ?? 0,
                BoletoId = boletoEncontrado?.Codigo ?? 0,
                BoletoStatus = boletoEncontrado?.Status ?? 0,
                AdminCreditoStatus = (int)AdminCreditoStatusEnum.RemessaDeConcilacao,
                ValorBoleto = ocorrencia.ValorCompromisso,
                ValorParcela = ocorrencia.ValorCompromisso,
                BoletoVencimento = ocorrencia.DataVencimento ?? boletoEncontrado.DataVencimento,
                EmpresaId = boletoEncontrado?.EmpresaId ?? 0,
                DataPagamento = boletoEncontrado?.DataDoPagamento ?? null,
                DataDocumento = boletoEncontrado?.DataDocumento ?? ocorrencia.DataEmissao.To<DateTime>(),
                MeioDePagamento = boletoEncontrado?.MeioDePagamento,
                NossoNumero = boletoEncontrado?.NossoNumero ?? ocorrencia.NossoNumero,
                TipoDeDocumentoId = boletoEncontrado?.TipoDeDocumento ?? 0,
                ParcelaId = boletoEncontrado?.ParcelaId ?? ocorrencia.ParcelaId,
                ParceiroCodigo = boletoEncontrado?.ParceiroCodigo ?? ocorrencia.ParceiroCodigo,
                ParceiroNome = boletoEncontrado?.ParceiroNome,
                MovimentoId = (int)EnumTipoDeMovimentoGenerico.Conciliacao,
                SerialDaNf = boletoEncontrado?.SerialDaNf ?? ocorrencia.SerialDaNf,
                InscricaoSacado = ocorrencia?.InscricaoSacado,
                ReservadoSerasa1 = ocorrencia?.ReservadoSerasa1,
                ReservadoSerasa2 = ocorrencia?.ReservadoSerasa2,
                ReservadoSerasa3 = ocorrencia?.ReservadoSerasa3,
                DocumentoId = boletoEncontrado?.DocumentoId.ToString() ?? ocorrencia.DocumentoId,
                CodigoRetorno = ocorrencia.RetornoId,
                SaldoDaParcela = boletoEncontrado?.ValorDaParcela ?? decimal.Zero,
                NaoIdentificado = boletoEncontrado == null
            };

            return adminCreditoRemessaLinha;
        }

        /// <summary>
        /// Admin-credit statuses that let a boleto enter a new batch even when a stored line for it
        /// already has a boleto status in the same group. The three eligibility methods use this
        /// list.
        /// </summary>
        private static readonly List<int> StatusQuePermitemNovaRemessa = new List<int> { (int)AdminCreditoStatusEnum.Negativado, (int)AdminCreditoStatusEnum.EmAberto };
    }
}
