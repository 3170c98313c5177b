/*
 * Manages bank collection remittances (remessas). It builds them from boletos available for
 * sending, edits their boleto lines and discounts, cancels or removes them, and processes them
 * into remittance files. Processar is the central path: it checks the open remessa, then handles
 * each boleto modality in turn, advancing the contract sequence, naming and generating a file,
 * re-dating SAP installments and dropping boletos that fail. It then writes the results in one
 * transaction. ProcessarAutomatico runs the same path unattended, creating one remessa per
 * automatic action code. Transactions from IControleDeTransacao are created with Crie and
 * completed only after their writes have run.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Log;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    public class ServicoDeRemessaDeCobranca : IServicoDeRemessaDeCobranca
    {
        private readonly ITodasAsRemessaCobranca _todasAsRemessaCobranca;
        private readonly ITodasAsRemessaCobrancaBoleto _todasAsRemessaCobrancaBoleto;
        private readonly IControleDeTransacao _controleDeTransacao;
        private static readonly ILog Log = LogFactory.GetLog<ServicoDeRemessaDeCobranca>();
        private readonly ITodasAsRemessaCobrancaArquivo _todasAsRemessaCobrancaArquivo;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly ITodasAsParcelasDosDocumentosDoSap _todasAsParcelasDosDocumentosDoSap;
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;
        private readonly IServicoDeConfiguracoesGerais _servicoDeConfiguracoesGerais;
        private readonly ITodaValidacaoRemessaCobranca _todaValidacaoRemessaCobranca;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentoContabilDoSap;
        private readonly ITodosOsBoletoDeCobrancaParcela _todosOsBoletoDeCobrancaParcela;
        private readonly IServicoIntegracaoVanApi _servicoIntegracaoVanApi;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;
        private readonly IServicoDeContaCorrente _servicoDeContaCorrente;
        /// <summary>
        /// Set by ProcessarAutomatico and used there to report progress and errors. It keeps the
        /// last delegate passed in after that call returns.
        /// </summary>
        private Action<string, object> LogDeErroServico { get; set; }
        /// <summary>
        /// Action code that ObterAcoesRemessaProcessamentoAutomatico puts first whenever the
        /// contract defines it, even if that action is not flagged for automatic processing.
        /// </summary>
        private const string AcaoDaRemessa01Remessa = "01";
        /// <summary>
        /// EhLayoutDebito looks for this text, ignoring case, inside the contract's layout name to
        /// decide whether the debit-account client check applies.
        /// </summary>
        private const string SufixoLayoutDebito = "DEBITO";

        /// <summary>
        /// Largest id list sent in one ObterPorRemessaAberta query. With 7000 boletos the ids go in
        /// pages of 3000, 3000 and 1000.
        /// </summary>
        private const int TamanhoPaginacaoBuscaId = 3000;
        /// <summary>
        /// Searched as a substring of LogErros after the SAP due-date update. A document whose log
        /// contains it only drops its boletos from the remessa, while any other non-empty log makes
        /// Processar throw.
        /// </summary>
        private const string CodigoErroAlteracaoVencimento = "1029";
        /// <summary>
        /// Caps how many overdue Vendor titles are listed in the validation message. The message
        /// still states the full count.
        /// </summary>
        private const int QuantidadeMaximaDeTitulosVendorNaMensagem = 10;
        private static readonly List<string> EspeciesPermitidasNoVendor = new List<string>
        {
            "02", // Duplicata Mercantil
            "04"  // Duplicata de Prestação de Serviço
        };

        public ServicoDeRemessaDeCobranca(ITodasAsRemessaCobranca todasAsRemessaCobranca,
            ITodasAsRemessaCobrancaBoleto todasAsRemessaCobrancaBoleto,
            IControleDeTransacao controleDeTransacao,
            ITodasAsRemessaCobrancaArquivo todasAsRemessaCobrancaArquivo,
            IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
            IServicoDeContratoBancario servicoDeContratoBancario,
            IUsuarioConectado usuarioConectado,
            IServicoDeArquivoCobranca servicoDeArquivoCobranca,
            IServicoDeInfraArquivo servicoDeInfraArquivo,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodasAsParcelasDosDocumentosDoSap todasAsParcelasDosDocumentosDoSap,
            ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca,
            IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais,
            ITodaValidacaoRemessaCobranca todaValidacaoRemessaCobranca,
            ITodosOsLancamentoContabilDoSap todosOsLancamentoContabilDoSap,
            ITodosOsBoletoDeCobrancaParcela todosOsBoletoDeCobrancaParcela,
            IServicoIntegracaoVanApi servicoIntegracaoVanApi,
            IInformacoesAmbiente informacoesAmbiente,
            ITodosOsEnumeradores todosOsEnumeradores,
            ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
            IServicoDeContaCorrente servicoDeContaCorrente)
        {
            _todasAsRemessaCobranca = todasAsRemessaCobranca;
            _todasAsRemessaCobrancaBoleto = todasAsRemessaCobrancaBoleto;
            _controleDeTransacao = controleDeTransacao;
            _todasAsRemessaCobrancaArquivo = todasAsRemessaCobrancaArquivo;
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _usuarioConectado = usuarioConectado;
            _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todasAsParcelasDosDocumentosDoSap = todasAsParcelasDosDocumentosDoSap;
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
            _servicoDeConfiguracoesGerais = servicoDeConfiguracoesGerais;
            _todaValidacaoRemessaCobranca = todaValidacaoRemessaCobranca;
            _todosOsLancamentoContabilDoSap = todosOsLancamentoContabilDoSap;
            _todosOsBoletoDeCobrancaParcela = todosOsBoletoDeCobrancaParcela;
            _servicoIntegracaoVanApi = servicoIntegracaoVanApi;
            _informacoesAmbiente = informacoesAmbiente;
            _todosOsEnumeradores = todosOsEnumeradores;
            _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
            _servicoDeContaCorrente = servicoDeContaCorrente;
        }

        /// <summary>
        /// When true, new remessas record "SERVICO - " plus the machine name as their user instead
        /// of the connected user. Processar also copies this flag onto the boleto service before it
        /// computes collection documents.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }

        /// <summary>
        /// Replaces the first occurrence of each placeholder in the pattern, in a fixed order:
        /// {Date:fmt} with the current time formatted by fmt, {SeqFile:Nw} and {SeqRem:Nw} with the
        /// sequences zero-padded to width w, and {MesRem:...} with a month code. Each token needs a
        /// closing brace after it. Example: "CB{Date:ddMM}{SeqFile:N2}.REM" on 5 March with file
        /// sequence 3 gives "CB050303.REM". A null or empty pattern comes back unchanged.
        /// </summary>
        public string ObterNomeDoArquivo(string formatoDoArquivo, int sequenciaDoArquivo, int sequenciaDaRemessa)
        {
            if (String.IsNullOrEmpty(formatoDoArquivo)) return formatoDoArquivo;
            int firstIndex, lastIndex;

            if (formatoDoArquivo.Contains("{Date:"))
            {
                firstIndex = formatoDoArquivo.IndexOf("{Date:", StringComparison.Ordinal);
                lastIndex = formatoDoArquivo.IndexOf("}", firstIndex, StringComparison.Ordinal);
                // The format is the text between the "{Date:" prefix and the first brace after it.
                // The whole token, braces included, is then cut out and the formatted text is
                // inserted at the same index.
                var formatoData = formatoDoArquivo.Substring(firstIndex + "{Date:".Length, lastIndex - (firstIndex + "{Date:".Length));
                var textoFormatado = DateTime.Now.ToString(formatoData);
                formatoDoArquivo = formatoDoArquivo.Remove(firstIndex, lastIndex - firstIndex + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(firstIndex, textoFormatado);
            }

            if (formatoDoArquivo.Contains("{SeqFile:"))
            {
                firstIndex = formatoDoArquivo.IndexOf("{SeqFile:", StringComparison.Ordinal);
                lastIndex = formatoDoArquivo.IndexOf("}", firstIndex, StringComparison.Ordinal);
                var seqArquivo = formatoDoArquivo.Substring(firstIndex + "{SeqFile:".Length, lastIndex - (firstIndex + "{SeqFile:".Length));
                // The width is the token text with every "N" removed, so "N5" pads sequence 7 to
                // "00007". PadLeft does not shorten a sequence that is longer than the width.
                var textoFormatado = sequenciaDoArquivo.ToString().PadLeft(seqArquivo.Replace("N", "").To<int>(), '0');
                formatoDoArquivo = formatoDoArquivo.Remove(firstIndex, lastIndex - firstIndex + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(firstIndex, textoFormatado);
            }

            if (formatoDoArquivo.Contains("{SeqRem:"))
            {
                firstIndex = formatoDoArquivo.IndexOf("{SeqRem:", StringComparison.Ordinal);
                lastIndex = formatoDoArquivo.IndexOf("}", firstIndex, StringComparison.Ordinal);
                var seqArquivo = formatoDoArquivo.Substring(firstIndex + "{SeqRem:".Length, lastIndex - (firstIndex + "{SeqRem:".Length));
                var textoFormatado = sequenciaDaRemessa.ToString().PadLeft(seqArquivo.Replace("N", "").To<int>(), '0');
                formatoDoArquivo = formatoDoArquivo.Remove(firstIndex, lastIndex - firstIndex + 1);
                formatoDoArquivo = formatoDoArquivo.Insert(firstIndex, textoFormatado);
            }

            // Without a {MesRem:} token the name is finished here. The text inside that token is
            // ignored; only its span is replaced.
            if (!formatoDoArquivo.Contains("{MesRem:")) return formatoDoArquivo;
            string textToMesRem;
            firstIndex = formatoDoArquivo.IndexOf("{MesRem:", StringComparison.Ordinal);
            lastIndex = formatoDoArquivo.IndexOf("}", firstIndex, StringComparison.Ordinal);
            // Months 1 to 9 become one digit and 10, 11 and 12 become O, N and D, so the month
            // always takes one character. This step reads DateTime.Today, while the {Date:} token
            // used DateTime.Now.
            var mesRem = DateTime.Today.ToString("MM").To<int>();

            switch (mesRem)
            {
                case 10:
                    textToMesRem = "O";
                    break;
                case 11:
                    textToMesRem = "N";
                    break;
                case 12:
                    textToMesRem = "D";
                    break;
                default:
                    textToMesRem = mesRem.ToString();
                    break;
            }

            formatoDoArquivo = formatoDoArquivo.Remove(firstIndex, lastIndex - firstIndex + 1);
            formatoDoArquivo = formatoDoArquivo.Insert(firstIndex, textToMesRem);
            return formatoDoArquivo;
        }

        /// <summary>
        /// Loads only the header unless comLinhas is true, in which case the boleto lines and
        /// stored file links are attached. Processar, Cancelar and SalvarArquivo read those lists
        /// and so call it with true.
        /// </summary>
        public RemessaCobranca ObterPor(int remessaId, bool comLinhas = false)
        {
            var remessaCobranca = _todasAsRemessaCobranca.ObterPor(remessaId);
            if (!comLinhas) return remessaCobranca;
            remessaCobranca.Boletos = _todasAsRemessaCobrancaBoleto.ObterPor(remessaId);
            remessaCobranca.Arquivos = _todasAsRemessaCobrancaArquivo.ObterPor(remessaId);
            return remessaCobranca;
        }

        /// <summary>
        /// Lists a contract's remessas in one status and can fill their display descriptions
        /// through PreencherCombo.
        /// </summary>
        public List<RemessaCobranca> ObterPor(int contratoId, RemessaCobrancaStatusEnum statusEnum, bool preencherCombos = false)
        {
            var remessasCobranca = _todasAsRemessaCobranca.ObterPor(contratoId, statusEnum);
            PreencherCombo(preencherCombos, remessasCobranca);
            return remessasCobranca;
        }

        /// <summary>
        /// Fills display-only text and does nothing unless preencherCombos is true. Either list may
        /// be null or empty and is then skipped.
        /// </summary>
        private void PreencherCombo(bool preencherCombos, List<RemessaCobranca> remessasCobranca = null, List<RemessaCobrancaBoleto> remessaCobrancaBoletos = null)
        {
            if (!preencherCombos) return;

            if (remessasCobranca != null && remessasCobranca.Any())
            {
                // The contract of the first remessa is used for every remessa in the list.
                // ObterPor(contratoId, ...) always passes remessas of a single contract.
                var contrato = _servicoDeContratoBancario.ObterPor(remessasCobranca.FirstOrDefault().ContratoId, true, false);
                ContratoBancarioPropriedadeDaLicenca propriedadeDaLicenca =
                    _servicoDeContaCorrente.ObterPropriedadeDaLicenca(contrato);

                remessasCobranca.ForEach(remessa =>
                {
                    // Ocorrencia is overwritten with "code - description", so remessas returned
                    // with descriptions filled no longer hold the bare action code.
                    var remessaAcao = propriedadeDaLicenca.AcoesDeRemessa.FirstOrDefault(x => x.Key == remessa.Ocorrencia);
                    remessa.StatusDescricao = $"{remessa.Status} - {remessa.StatusEnum.GetDescription()}";
                    remessa.ContratoDescricao = $"{contrato.Codigo} - {contrato.Descricao}";
                    remessa.Ocorrencia = remessaAcao.Key + " - " + remessaAcao.Value;
                });
            }

            if (remessaCobrancaBoletos != null && remessaCobrancaBoletos.Any())
            {
                // The lookup tables are loaded once before the loop, not once per boleto. Status
                // and modality descriptions are read without a null check, while a missing
                // situation just leaves SituacaoDescricao unset.
                var statusBoleto = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
                var modalidadeCobranca = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
                var situacoesDoBoleto = _todasAsBoletoDeCobrancaSituacao.ObterTodos();

                remessaCobrancaBoletos.ForEach(remessaBoleto =>
                {
                    var status = statusBoleto.FirstOrDefault(x => (int)x.ID == remessaBoleto.BoletoStatus);
                    var modalidade = modalidadeCobranca.FirstOrDefault(x => (int)x.ID == remessaBoleto.ModalidadeId);
                    var situacao = situacoesDoBoleto.FirstOrDefault(x => x.Id == remessaBoleto.Situacao);

                    remessaBoleto.BoletoStatusDescricao = $"{remessaBoleto.BoletoStatus} - {status.Description}";
                    remessaBoleto.ModalidadeDescricao = $"{remessaBoleto.ModalidadeId} - {modalidade.Description}";
                    if (situacao != null)
                        remessaBoleto.SituacaoDescricao = $"{situacao.Id} - {situacao.Descricao}";
                });
            }
        }

        public List<RemessaCobrancaBoleto> ObterRemessaBoletosPor(int remessaId, bool preencherCombos = false)
        {
            var remessaCobrancaBoletos = _todasAsRemessaCobrancaBoleto.ObterPor(remessaId);
            PreencherCombo(preencherCombos, null, remessaCobrancaBoletos);
            return remessaCobrancaBoletos;
        }
        /// <summary>
        /// Saves edited lines inside one transaction.
        /// </summary>
        public void AtualizarRemessaBoleto(List<RemessaCobrancaBoleto> remessasBoletos)
        {
            using (var t = _controleDeTransacao.Crie())
            {
                _todasAsRemessaCobrancaBoleto.Atualizar(remessasBoletos);
                t.Complete();
            }
        }

        /// <summary>
        /// Deletes the boleto lines by remessa code before the header, both in one transaction.
        /// </summary>
        public void Remover(RemessaCobranca remessa)
        {
            using (var t = _controleDeTransacao.Crie())
            {
                _todasAsRemessaCobrancaBoleto.Remover(remessa.Codigo);
                _todasAsRemessaCobranca.Remover(remessa);
                t.Complete();
            }
        }

        /// <summary>
        /// Reopens a remessa. It first checks that every line still shows the Remessa status, then
        /// sets the remessa back to EmAberto. Each boleto gets back its status from
        /// CancelarBoletoStatus and, when one is set, its due date from BoletoVencimento, both
        /// captured when the line was created. The stored files are deleted but the lines stay, so
        /// the remessa can be processed again. Reads happen before the transaction and only the
        /// writes are grouped. Returns true or throws.
        /// </summary>
        public bool Cancelar(RemessaCobranca remessaCobranca)
        {
            var remessaDaBase = ObterPor(remessaCobranca.Codigo, true);
            if (remessaDaBase.Boletos.Exists(p => p.BoletoStatus != (int)StatusDeBoletoEnum.Remessa)) throw new Exception("Existem boletos com status diferente de remessa. Essa remessa não pode ser cancelada");
            remessaDaBase.StatusEnum = RemessaCobrancaStatusEnum.EmAberto;
            var idsBoletos = remessaDaBase.Boletos.Select(b => b.BoletoId).ToList();
            var boletosDeCobranca = _servicoDeBoletoDeCobranca.ObterPor(idsBoletos);
            foreach (var boletoDeCobranca in boletosDeCobranca)
            {
                // Single throws if a boleto matches no line or more than one line, so each boleto
                // id is expected once per remessa.
                var boleto = remessaDaBase.Boletos.Single(p => p.BoletoId == boletoDeCobranca.Codigo);
                boletoDeCobranca.Status = boleto.CancelarBoletoStatus;
                // DateTime.MinValue marks a line with no saved due date, and the boleto's current
                // date is then kept.
                if (boleto.BoletoVencimento != DateTime.MinValue) boletoDeCobranca.DataVencimento = boleto.BoletoVencimento;
            }

            using (var t = _controleDeTransacao.Crie())
            {
                _todasAsRemessaCobrancaArquivo.Remover(remessaCobranca.Codigo);
                _servicoDeBoletoDeCobranca.Atualizar(boletosDeCobranca);
                _todasAsRemessaCobranca.Atualizar(remessaDaBase);
                _servicoDeBoletoDeCobranca.GerarHistoricoBoleto(boletosDeCobranca, false, $"Cancelamento da remessa [{remessaCobranca.Codigo}]");
                t.Complete();
            }

            return true;
        }
        /// <summary>
        /// Deletes lines by their own ids inside one transaction.
        /// </summary>
        public void RemoverRemessaBoletos(List<int> remessaBoletosIds)
        {
            using (var t = _controleDeTransacao.Crie())
            {
                _todasAsRemessaCobrancaBoleto.Remover(remessaBoletosIds);
                t.Complete();
            }
        }

        /// <summary>
        /// Returns boletos that match the filter and are not already in an open remessa, as new
        /// unsaved lines with RemessaId unset. The filter object is changed in place to cap the
        /// search at 10000 rows.
        /// </summary>
        public List<RemessaCobrancaBoleto> ObterBoletoDisponivelParaRemessa(FiltroBoletoCobranca filtroBoleto)
        {
            filtroBoleto.LimitarLinha = 10000;
            var boletos = _servicoDeBoletoDeCobranca.ObterPor(filtroBoleto);
            var boletosIds = boletos.Select(b => b.Codigo).ToList();
            var remessasBoletos = new List<RemessaCobrancaBoleto>();

            // Ids are split into pages of TamanhoPaginacaoBuscaId, so one query carries at most
            // 3000 of them. With 3000 or fewer, a single call is made.
            if (boletosIds.Count > TamanhoPaginacaoBuscaId)
            {
                var index = 0;
                var total = boletosIds.Count;

                while (index < total)
                {
                    var listaDeIdsPaginados = boletosIds.Skip(index).Take(TamanhoPaginacaoBuscaId).ToList();

                    var remessaBoletosTempPaginado = _todasAsRemessaCobrancaBoleto.ObterPorRemessaAberta(listaDeIdsPaginados,
                        RemessaCobrancaStatusEnum.EmAberto.To<int>());

                    remessasBoletos.AddRange(remessaBoletosTempPaginado);

                    // The index moves on by the size of the page actually taken, so the last,
                    // shorter page ends the loop exactly at total.
                    index = index + listaDeIdsPaginados.Count();
                }
            }
            else
            {
                remessasBoletos = _todasAsRemessaCobrancaBoleto.ObterPorRemessaAberta(boletosIds,
                    RemessaCobrancaStatusEnum.EmAberto.To<int>());
            }
            
            var boletosIdsRemessaAberta = remessasBoletos.Select(b => b.BoletoId).ToList();

            var listaDeRemessaBoletos = new List<RemessaCobrancaBoleto>();

            // Boletos already in an open remessa are dropped here, so this path does not offer
            // them again.
            boletos = boletos.Where(b => !boletosIdsRemessaAberta.Contains(b.Codigo)).ToList();

            boletos.ForEach(b =>
            {
                // BoletoVencimento and CancelarBoletoStatus record the boleto's due date and
                // status at this moment. Cancelar restores them later, and
                // AtualizarBoletoEmProcessamento compares BoletoVencimento with the boleto's date
                // to detect a due date edited on the line.
                var rb = new RemessaCobrancaBoleto
                {
                    BoletoId = b.Codigo,
                    BoletoStatus = b.Status,
                    CancelarBoletoStatus = b.Status,
                    Situacao = b.Situacao,
                    DataCriacao = b.DataGeracaoBoleto,
                    BoletoVencimento = b.DataVencimento,
                    BoletoParcelaValor = b.ValorDaParcela,
                    NossoNumero = b.NossoNumero,
                    DataDocumento = b.DataDocumento,
                    DataVencimento = b.DataVencimento,
                    EmpresaId = b.EmpresaId,
                    TipoDeDocumento = b.TipoDeDocumento,
                    ValorParcela = b.ValorDaParcela,
                    DocumentoId = b.DocumentoId,
                    SerialNota = b.SerialDaNf,
                    ParcelaId = b.ParcelaId,
                    ParceiroCodigo = b.ParceiroCodigo,
                    ParceiroNome = b.ParceiroNome,
                    LinhaDigitavel = b.LinhaDigitavel,
                    DataEnvio = b.DataDeEnvio,
                    ModalidadeId = b.ModalidadeId,
                    ParcelasAgrupadas = b.ParcelasAgrupadas,
                    Uf = b.Uf,
                    Selecionado = false,
                    NumeroNfse = b.NumeroNfse
                };
                listaDeRemessaBoletos.Add(rb);
            });

            // Descriptions are filled only when the filter's PreencherCobos flag is set.
            PreencherCombo(filtroBoleto.PreencherCobos, null, listaDeRemessaBoletos);
            return listaDeRemessaBoletos;
        }

        /// <summary>
        /// Returns the lines that a debit-account remessa would reject: those whose partner has no
        /// client identification on the contract, or only an excluded one. The list is empty when
        /// the contract does not ask for this check or its layout is not a debit layout.
        /// </summary>
        public List<RemessaCobrancaBoleto> ValidaBoletoParaRemessaDeDebitoCc(List<RemessaCobrancaBoleto> remessaCobrancaBoletos, RemessaCobranca remessaCobranca)
        {
            var contratoBancario = _servicoDeContratoBancario.ObterPor(remessaCobranca.ContratoId, true, false);
            var listaDeBoletoInvalidosParaRemessa = new List<RemessaCobrancaBoleto>();

            if (!contratoBancario.ValidarCadastroNaRemessaDebitoCc || !EhLayoutDebito(contratoBancario.LayoutDeRemessa))
                return listaDeBoletoInvalidosParaRemessa;

            remessaCobrancaBoletos.ForEach(b =>
            {
                var cliente = contratoBancario.IdentificacoesClienteNoBanco.FirstOrDefault(x => x.ParceiroCodigo == b.ParceiroCodigo);
                if (cliente == null || cliente.Excluido)
                {
                    listaDeBoletoInvalidosParaRemessa.Add(b);
                }
            });


            return listaDeBoletoInvalidosParaRemessa;

        }

        private bool EhLayoutDebito(string layoutDeRemessa)
        {
            // A null or empty layout name is not a debit layout. Otherwise the match ignores case,
            // so "Cnab_Debito_150" qualifies.
            return !string.IsNullOrEmpty(layoutDeRemessa) && layoutDeRemessa.ToUpper().Contains(SufixoLayoutDebito);
        }

        /// <summary>
        /// Adds lines only to a remessa that is EmAberto in the database, not merely in the passed
        /// object, so an out-of-date screen gets the reload message. Each line gets the remessa id
        /// and its discount before the insert. The boletos are read beforehand only to write their
        /// history.
        /// </summary>
        public void AdicionarBoletosRemessa(RemessaCobranca remessaCobranca,
            List<RemessaCobrancaBoleto> boletosParaRemessa, DescontoAbatimentoEnum descontoAbatimentoEnum = DescontoAbatimentoEnum.EmPercentual)
        {
            var remessaDaBase = ObterPor(remessaCobranca.Codigo);
            if (remessaDaBase.StatusEnum != RemessaCobrancaStatusEnum.EmAberto) throw new Exception("Remessa com status diferente de [" + RemessaCobrancaStatusEnum.EmAberto.GetDescription() + "] não permitido para inclusão de novos boletos! Recarregue a tela para que seja mostrada as remessas atualizadas");
            List<BoletoDeCobranca> boletosDeCobrancas = _servicoDeBoletoDeCobranca.ObterPor(boletosParaRemessa.Select(c => c.BoletoId).ToList());

            using (var t = _controleDeTransacao.Crie())
            {
                boletosParaRemessa.ForEach(b =>
                {
                    b.RemessaId = remessaCobranca.Codigo;
                });

                // The remessa's DescontoEmValor flag overrides the enum argument, so a remessa
                // created with a value discount computes from the amount.
                if (remessaCobranca.DescontoEmValor)
                    descontoAbatimentoEnum = DescontoAbatimentoEnum.EmValor;

                // The remessa's single DescontoComissionado applies to every line being added.
                CalcularValoresEPercentualDescontoAbatimentoPara(boletosParaRemessa, remessaCobranca.DescontoComissionado,
                    descontoAbatimentoEnum);

                _todasAsRemessaCobrancaBoleto.Incluir(boletosParaRemessa);
                _servicoDeBoletoDeCobranca.GerarHistoricoBoleto(boletosDeCobrancas, false, $"Inclusão na remessa [{remessaCobranca.Codigo}]");

                t.Complete();
            }
        }

        /// <summary>
        /// Computes both forms of the commissioned discount from the one given. In value mode, 15
        /// on a parcel of 200 gives percent round(0.075, 6) * 100 = 7.5. In percent mode, 7.5 on
        /// 200 gives round(200 * 0.075, 2) = 15.00. In value mode, a zero ValorParcela makes the
        /// decimal division throw DivideByZeroException.
        /// </summary>
        public void CalcularValoresEPercentualDescontoAbatimentoPara(List<RemessaCobrancaBoleto> boletosParaRemessa,
            decimal descontoAbatimento, DescontoAbatimentoEnum descontoAbatimentoEnum)
        {
            boletosParaRemessa.ForEach(b =>
            {
                if (descontoAbatimentoEnum == DescontoAbatimentoEnum.EmValor)
                {
                    b.DescontoComissionadoValor = descontoAbatimento;
                    b.DescontoComissionadoPercentual = decimal.Round(descontoAbatimento / b.ValorParcela, 6) * 100;
                }
                else
                {
                    b.DescontoComissionadoPercentual = descontoAbatimento;
                    b.DescontoComissionadoValor = Math.Round(b.ValorParcela * (descontoAbatimento / 100), 2);
                }
            });
        }

        /// <summary>
        /// These predicates, like EhInclusaoDeVendor, return true when any action configured on the
        /// contract with the given occurrence code has the matching flag. An occurrence code the
        /// contract does not define gives false.
        /// </summary>
        public bool EhAlteracaoVencimento(ContratoBancario contratoBancario, string ocorrencia)
        {
            return contratoBancario.AcoesDaRemessa.Any(c => c.OcorrenciaCodigo == ocorrencia && c.AlteraVencimento);
        }

        public bool EhAlteracaoDescontoOuAbatimento(ContratoBancario contratoBancario, string ocorrencia)
        {
            return contratoBancario.AcoesDaRemessa.Any(c => c.OcorrenciaCodigo == ocorrencia && (c.AlteraDesconto || c.AlteraAbatimento));
        }

        public bool EhInclusaoDeProtestoNegativacao(ContratoBancario contratoBancario, string ocorrencia)
        {
            return contratoBancario.AcoesDaRemessa.Any(c => c.OcorrenciaCodigo == ocorrencia && c.InclusaoDeProtestoNegativacao);
        }

        /// <summary>
        /// Creates and inserts a header without lines and outside any transaction. The code
        /// returned by the insert is written back to the object.
        /// </summary>
        public RemessaCobranca AdicionarRemessa(string ocorrencia, ContratoBancario contratoBancario, DateTime dataDeVencimento,
            decimal desconto, TipoProtestoNegativacaoEnum protestoNegativacaoEnum,
            int diasProtestoNegativcao, DadosRemessaVendor dadosRemessaVendor = null, bool descontoEmValor = false)
        {
            var remessaCobranca = ObterNovaRemessaCobranca(ocorrencia, contratoBancario, dataDeVencimento, desconto, descontoEmValor,
                                                        protestoNegativacaoEnum, diasProtestoNegativcao, dadosRemessaVendor);

            var codigoRemessaAdicionada = _todasAsRemessaCobranca.Incluir(remessaCobranca);
            remessaCobranca.Codigo = codigoRemessaAdicionada;

            return remessaCobranca;
        }

        /// <summary>
        /// Inserts the header and its lines in one transaction. The header insert supplies the id,
        /// and every line receives it before the lines are inserted.
        /// </summary>
        public RemessaCobranca AdicionarRemessa(List<RemessaCobrancaBoleto> boletosRemessa, string ocorrencia, ContratoBancario contratoBancario,
            DateTime dataDeVencimento, decimal desconto)
        {
            var remessaCobranca = ObterNovaRemessaCobranca(ocorrencia, contratoBancario, dataDeVencimento, desconto);
            using (var t = _controleDeTransacao.Crie())
            {
                var remessaId = _todasAsRemessaCobranca.Incluir(remessaCobranca);
                remessaCobranca.Codigo = remessaId;
                boletosRemessa.ForEach(b=> b.RemessaId = remessaId);
                _todasAsRemessaCobrancaBoleto.Incluir(boletosRemessa);
                remessaCobranca.Boletos = boletosRemessa;

                t.Complete();
            }

            return remessaCobranca;
        }

        /// <summary>
        /// Builds an unsaved EmAberto header stamped with the current time. Marker values leave
        /// fields unset: DateTime.MinValue for the due date, zero for the discount and zero for the
        /// protest days. Processar later uses Vencimento.HasValue to tell whether a due-date change
        /// was requested.
        /// </summary>
        private RemessaCobranca ObterNovaRemessaCobranca(string ocorrencia, ContratoBancario contratoBancario, DateTime dataDeVencimento,
            decimal desconto, bool descontoEmValor = false, TipoProtestoNegativacaoEnum protestoNegativacaoEnum = default(TipoProtestoNegativacaoEnum),
            int diasProtestoNegativcao = 0, DadosRemessaVendor dadosRemessaVendor = null)
        {
            var remessaCobranca = new RemessaCobranca
            {
                Data = DateTime.Now,
                StatusEnum = RemessaCobrancaStatusEnum.EmAberto,
                ContratoId = contratoBancario.Codigo,
                Usuario = (ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName),
                Ocorrencia = ocorrencia
            };

            if (dataDeVencimento != DateTime.MinValue)
                remessaCobranca.Vencimento = dataDeVencimento;

            if (desconto != decimal.Zero)
                remessaCobranca.DescontoComissionado = desconto;

            remessaCobranca.DescontoEmValor = descontoEmValor;

            if (diasProtestoNegativcao != decimal.Zero)
                remessaCobranca.DiasProtestoNegativacao = diasProtestoNegativcao;

            remessaCobranca.TipoProtestoNegativacaoEnum = protestoNegativacaoEnum;

            PreencherDadosRemessaVendorSeNecessario(dadosRemessaVendor, remessaCobranca,
                contratoBancario, ocorrencia);
            return remessaCobranca;
        }

        /// <summary>
        /// Copies Vendor data only when data is given, the occurrence is a Vendor inclusion on the
        /// contract, and both the buyer and the seller rates are positive. Otherwise it returns
        /// without error and the header has no Vendor fields.
        /// </summary>
        private void PreencherDadosRemessaVendorSeNecessario(DadosRemessaVendor dadosRemessaVendor,
            RemessaCobranca remessaCobranca, ContratoBancario contratoBancario, string ocorrencia)
        {
            if (dadosRemessaVendor == null || !EhInclusaoDeVendor(contratoBancario, ocorrencia)) return;
            if (dadosRemessaVendor.TaxaVendedor <= decimal.Zero || dadosRemessaVendor.TaxaComprador <= decimal.Zero) return;

            remessaCobranca.NumeroDoContratoVendor = dadosRemessaVendor.Contrato;
            remessaCobranca.TaxaComprador = dadosRemessaVendor.TaxaComprador;
            remessaCobranca.TaxaVendedor = dadosRemessaVendor.TaxaVendedor;
            remessaCobranca.FormaPagamentoIofVendorEnum = dadosRemessaVendor.FormaPagamentoIof;
        }

        /// <summary>
        /// Turns an open remessa into one file per boleto modality and marks it Processada. Returns
        /// true or throws. remessaArquivos, when given, is cleared and refilled with the created
        /// files, and boletoExcecaos, when given, receives the boletos dropped as inconsistent.
        /// From the argument it reads only Codigo, ContratoId and the protest settings; everything
        /// else comes from the stored remessa.
        /// </summary>
        public bool Processar(RemessaCobranca remessaCobranca, List<RemessaCobrancaArquivo> remessaArquivos = null,
            List<BoletoExcecao> boletoExcecaos = null, Action<int, int, string> progressoArgs = null)
        {
            var quantidadeDeEtapasDoProcessamento = 0;
            var quantidadeDeEtapasDoProcessamentoProcessado = 0;

            progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado, quantidadeDeEtapasDoProcessamento, "Iniciando processamento da remessa aguarde...");

            var configGerais = _servicoDeConfiguracoesGerais.Obter();
            var contratoBancario = _servicoDeContratoBancario.ObterPor(remessaCobranca.ContratoId, true, false);

            var remessa = ObterPor(remessaCobranca.Codigo, true);
            // A remessa without lines is refused before any state changes.
            if (remessa.Boletos.Count == 0)
            {
                throw new Exception("O arquivo de remessa que está sendo processado não possui boletos.");
            }

            if (remessa.StatusEnum != RemessaCobrancaStatusEnum.EmAberto) throw new Exception("Remessa com status [" + remessa.StatusEnum.GetDescription() + "] não permitido para processamento");

            // The database-side validation returns a message. Any non-blank text aborts processing
            // with that text as the error.
            if (contratoBancario.ExecutarValidacaoRemessa)
            {
                var validarRemessa = _todaValidacaoRemessaCobranca.ObterValidacaoRemessa(contratoBancario.EmpresaLocal.BancoDeDados, remessa.Codigo);

                if (!string.IsNullOrEmpty(validarRemessa?.Trim()))
                {
                    throw new Exception(validarRemessa);
                }
            }

            // Date and status change only in memory here and are written in the final transaction.
            // The new date is also passed to the count of processed remessas below.
            remessa.Data = DateTime.Now;
            remessa.StatusEnum = RemessaCobrancaStatusEnum.Processada;

            // Incremented once per modality and used as the highest file sequence that
            // ObterNomeDoArquivo tries. If the query returns 2 remessas, the first group tries
            // file sequences 1 to 3.
            var remessasQueJaFoiProcessada = _todasAsRemessaCobranca.ObterPor(contratoBancario.Codigo, RemessaCobrancaStatusEnum.Processada, remessa.Data).Count();

            var idsBoletos = remessa.Boletos.Select(b => b.BoletoId).ToList();
            var boletos = _servicoDeBoletoDeCobranca.ObterPor(idsBoletos);
            var boletosAgrupadosComParcelas = _servicoDeBoletoDeCobranca.ObterBoletosAgrupadosComParcelas(boletos);

            // Vendor rules are checked against today before any sequence is advanced or any file
            // is written.
            ValidarRemessaVendor(contratoBancario, remessa.Ocorrencia, boletos, DateTime.Today);

            // These lists build up across all modality groups and are written together at the end.
            // boletosParaAtualizar holds the stored boletos, and boletosParaRemessa holds copies
            // that carry the line's parcel value for the file. The last two split the boletos
            // whose SAP due date must also change into journal entries and document installments.
            var boletosParaAtualizar = new List<BoletoDeCobranca>();
            var boletosParaRemessa = new List<BoletoDeCobranca>();
            var boletosParaAtualizarLancamento = new List<BoletoDeCobranca>();
            var boletosParaAtualizarParcela = new List<BoletoDeCobranca>();
            var boletosParaCalcularLinhaDigitavel = new List<BoletoDeCobranca>();

            var empresaLocal = _servicoDeEmpresaLocal.ObterPor(contratoBancario.EmpresaId);
            var listaDeArquivosParaCriar = new List<RemessaCobrancaArquivo>();
            var boletosANaoIncluirNaRemessa = new List<RemessaCobrancaBoleto>();
            quantidadeDeEtapasDoProcessamento = 5;

            progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado++, quantidadeDeEtapasDoProcessamento, "Processando os boletos aguarde...");
            // Each modality gets its own file, remessa sequence number and bank account settings.
            foreach (var grupoBoleto in boletos.GroupBy(p => p.ModalidadeId))
            {
                remessasQueJaFoiProcessada++;
                // The contract sequence is saved through AtualizarSequenciaDeRemessa right away,
                // before the final transaction opens. remessa.SequenciaRemessa ends with the value
                // given to the last group.
                contratoBancario.SequenciaDeRemessa++;
                remessa.SequenciaRemessa = contratoBancario.SequenciaDeRemessa;

                _servicoDeContratoBancario.AtualizarSequenciaDeRemessa(contratoBancario);

                var nomeDoArquivo = ObterNomeDoArquivo(contratoBancario, remessa.SequenciaRemessa, 1,
                    remessasQueJaFoiProcessada, remessa.Data.Year);

                remessa.Descricao = nomeDoArquivo;

                // An empty name means every file sequence tried was already used by a processed
                // remessa of this contract and year.
                if (string.IsNullOrEmpty(remessa.Descricao)) throw new Exception("Não foi possível recuperar o nome arquivo da remessa, talvez o mesmo já foi processado!");

                // The account depends on the modality and the remessa action. It carries the
                // sequence number and action into file generation.
                var contaCorrenteCobranca = _servicoDeBoletoDeCobranca.ObterContaCorrente(contratoBancario, grupoBoleto.Key,
                    ehRemessa: true, acaoDaRemessa: remessa.Ocorrencia);

                var arquivoParaRemessa = _servicoDeInfraArquivo.Combinar(contratoBancario.DiretorioParaRemessa, nomeDoArquivo);
                contaCorrenteCobranca.NumeroRemessa = remessa.SequenciaRemessa;
                contaCorrenteCobranca.AcaoRemessa = remessa.Ocorrencia;

                var acaoDaRemessa = contratoBancario.AcoesDaRemessa.FirstOrDefault(x => x.OcorrenciaCodigo == remessa.Ocorrencia);
                PreencherDadosVendorSeNecessario(remessa, contaCorrenteCobranca, acaoDaRemessa);

                progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado++, quantidadeDeEtapasDoProcessamento, "Processando os boletos da modalidade [" + ((ModalidadeDeBoletoEnum)grupoBoleto.Key).GetDescription() + "], aguarde...");
                var totalDeBoletos = grupoBoleto.Count();
                AtualizarBoletoEmProcessamento(grupoBoleto, remessa, acaoDaRemessa, boletosParaAtualizar, boletosParaRemessa,
                    boletosParaAtualizarLancamento, boletosParaAtualizarParcela, progressoArgs);

                progressoArgs?.Invoke(totalDeBoletos, totalDeBoletos, "Processamento dos boletos da modalidade [" + ((ModalidadeDeBoletoEnum)grupoBoleto.Key).GetDescription() + "], Finalizado...");
                // Protest settings go onto the object returned by Copy2, not onto
                // contratoBancario, which is saved at the end. The values come from the
                // remessaCobranca argument, not from the reloaded remessa.
                var contratoBancarioParaBuscarDocumentos = contratoBancario.Copy2();
                if (acaoDaRemessa != null && acaoDaRemessa.InclusaoDeProtestoNegativacao)
                {
                    contratoBancarioParaBuscarDocumentos.MensagemDeProtesto = true;
                    contratoBancarioParaBuscarDocumentos.ProtestarEmDias = remessaCobranca.DiasProtestoNegativacao;
                    contratoBancarioParaBuscarDocumentos.TipoProtestoNegativacao = remessaCobranca.TipoProtestoNegativacao;
                }
                progressoArgs?.Invoke(1, totalDeBoletos, "Calculando os documentos de cobrança, aguarde...");

                _servicoDeBoletoDeCobranca.ChamadoPeloServico = ChamadoPeloServico;
                // Only this modality's copies are sent, although boletosParaRemessa also holds the
                // copies from earlier groups.
                var documentosDeCobrancas =
                    _servicoDeBoletoDeCobranca.ObterDocumentosDeCobranca(contratoBancarioParaBuscarDocumentos, contaCorrenteCobranca,
                        boletosParaRemessa.Where(b => b.ModalidadeId == grupoBoleto.Key).ToList(),
                        empresaLocal, true);

                progressoArgs?.Invoke(totalDeBoletos, totalDeBoletos, "Calculo dos documentos de cobrança finalizado...");
                List<BoletoDeCobranca> boletosParaRemover = new List<BoletoDeCobranca>();                
                // When the general setting allows it, boletos that the document calculation
                // flagged with ErroAoEnviarRemessa are dropped from this modality instead of
                // failing the remessa. Their lines are queued for deletion and their stored
                // boletos are not updated.
                bool desconsiderarBoletosInconsistentes = (configGerais != null && configGerais.DesconsiderarBoletosInconsistentesRemessa);
                if (desconsiderarBoletosInconsistentes)
                {
                    boletosParaRemover = boletosParaRemessa.Where(x => x.ErroAoEnviarRemessa).ToList();
                    boletosANaoIncluirNaRemessa.AddRange(remessa.Boletos.Where(c => boletosParaRemover.Select(x=>x.Codigo).Contains(c.BoletoId) && c.ModalidadeId == grupoBoleto.Key && !boletosANaoIncluirNaRemessa.Contains(c)).ToList());
                    boletosParaAtualizar = boletosParaAtualizar.Where(x=> !boletosParaRemover.Select(b=>b.Codigo).Contains(x.Codigo)).ToList();
                }

                // Documents are matched to dropped boletos by control number.
                var documentosParaRemessa = documentosDeCobrancas.Where(d => !boletosParaRemover.Select(x => x.NumeroDeControle).Contains(d.NumeroControle)).ToList();
                boletosParaAtualizarParcela = boletosParaAtualizarParcela.Where(x => !boletosParaRemover.Select(b => b.Codigo).Contains(x.Codigo)).ToList();

                // Installments to re-date come from every boleto collected so far that needs a
                // field change, expanded by ObterDocumentoOuParcela. A grouped boleto adds one
                // entry per parcel.
                var parcelasDosDocumentos = boletosParaAtualizarParcela.SelectMany(x => ObterDocumentoOuParcela(x, boletosAgrupadosComParcelas)).ToList();
                quantidadeDeEtapasDoProcessamentoProcessado++;

                if (parcelasDosDocumentos.Any())
                {
                    progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado, quantidadeDeEtapasDoProcessamento, "Atualizando a data de vencimento das parcelas aguarde...");

                    // Errors that carry CodigoErroAlteracaoVencimento turn their boletos into
                    // removals. Any other non-empty error log throws the first such message and
                    // stops processing.
                    List<DocumentoOuParcela> documentosComErros = _todasAsParcelasDosDocumentosDoSap.AtualizarVencimentoDasParcelas(empresaLocal, parcelasDosDocumentos, desconsiderarBoletosInconsistentes);

                    boletosParaRemover.AddRange(ObterBoletosParaRemover(documentosComErros, boletosParaRemessa));
                    
                    if(documentosComErros.Any() && documentosComErros.Exists(d=>!string.IsNullOrEmpty(d.LogErros) && !d.LogErros.Contains(CodigoErroAlteracaoVencimento)))
                        throw new Exception(documentosComErros.FirstOrDefault(d => !d.LogErros.Contains(CodigoErroAlteracaoVencimento))?.LogErros);
                    
                    // Added to without repeats, so every modality's exclusions are removed from
                    // the remessa at the end.
                    boletosANaoIncluirNaRemessa.AddRange(remessa.Boletos.Where(c => boletosParaRemover.Select(x => x.Codigo).Contains(c.BoletoId) && !boletosANaoIncluirNaRemessa.Contains(c)).ToList());
                    
                    // Documents and stored boletos are filtered again because the due-date update
                    // may have added removals.
                    documentosParaRemessa = documentosDeCobrancas.Where(d => !boletosParaRemover.Select(x => x.NumeroDeControle).Contains(d.NumeroControle)).ToList();
                    boletosParaAtualizar = boletosParaAtualizar.Where(x => !boletosParaRemover.Select(b => b.Codigo).Contains(x.Codigo)).ToList();
                }
                
                // The dropped copies are marked NaoRemessa, and PreencherBoletosExecao reports
                // that status when the caller passed a list.
                boletosParaRemover.ForEach(x => x.StatusEnum = StatusDeBoletoEnum.NaoRemessa);
                PreencherBoletosExecao(boletoExcecaos, boletosParaRemover);

                // The count covers lines queued for deletion across all groups so far, so
                // processing fails once no line would remain in the remessa.
                if (remessa.Boletos.Count == boletosANaoIncluirNaRemessa.Count)
                    throw new Exception("Remessa com todos os boletos inconsistentes.");

                progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado++, quantidadeDeEtapasDoProcessamento, "Gerando o arquivo de remessa aguarde...");

                contaCorrenteCobranca.DocumentosCobranca = documentosParaRemessa;
                // The file is written to the contract's remittance directory, and
                // ObterRemessaArquivo then reads it back into the record saved at the end.
                contaCorrenteCobranca.GeraArquivoDeRemessa(arquivoParaRemessa);

                var remessaArquivo = ObterRemessaArquivo(contratoBancario, remessa, grupoBoleto.Key, arquivoParaRemessa);
                listaDeArquivosParaCriar.Add(remessaArquivo);

                // Each stored boleto is copied into the recalculation list once. Copies start with
                // LinhaDigitavelRecalculada false, so after the loop only those the recalculation
                // marks are kept.
                foreach (var boleto in boletosParaAtualizar.Where(x => !boletosParaCalcularLinhaDigitavel.Select(b => b.Codigo).Contains(x.Codigo))
                                                            .Select(bolAtual => bolAtual.Copy<BoletoDeCobranca>()))
                {
                    boleto.LinhaDigitavelRecalculada = false;
                    boletosParaCalcularLinhaDigitavel.Add(boleto);
                }

                _servicoDeBoletoDeCobranca.RecalcularLinhaDigitavelBoleto(boletosParaCalcularLinhaDigitavel, null, false, true, contaCorrenteCobranca, contratoBancario, false, documentosDeCobrancas);

                // When the contract enables it, a CSV of client e-mails is written from the
                // documents that actually went into the file.
                if (contratoBancario.GerarArquivoCsvEmailClienteRemessa)
                    GerarArquivoCsvEmailClienteVan(documentosParaRemessa, arquivoParaRemessa, contratoBancario);
            }

            // Only boletos that the recalculation marked as recalculated are written back.
            boletosParaCalcularLinhaDigitavel = boletosParaCalcularLinhaDigitavel.Where(c => c.LinhaDigitavelRecalculada).ToList();

            // VAN failures do not stop processing. A reported error or a thrown exception is
            // stored on the remessa, trimmed with MaxLength(500), and the remessa is still saved
            // as Processada.
            if (contratoBancario.IntegracaoVanApi)
            {
                quantidadeDeEtapasDoProcessamentoProcessado++;
                progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado, quantidadeDeEtapasDoProcessamento, "Enviando a integração para a VAN...");
                try
                {
                    var erroDeProcessamento = _servicoIntegracaoVanApi.ProcessarEnvio(contratoBancario, ConverteArquivoRemessaEmArquivo(listaDeArquivosParaCriar), null, null, progressoArgs);
                    if (erroDeProcessamento.Item1)
                    {
                        remessa.ErroProcessoVan = true;
                        remessa.LogProcessoVan = erroDeProcessamento.Item2.MaxLength(500);
                    }
                }
                catch (Exception ex)
                {
                    remessa.ErroProcessoVan = true;
                    remessa.LogProcessoVan = ex.Message.MaxLength(500);
                }

            }

            quantidadeDeEtapasDoProcessamentoProcessado++;
            progressoArgs?.Invoke(quantidadeDeEtapasDoProcessamentoProcessado, quantidadeDeEtapasDoProcessamento, "Finalizando processamento aguarde...");
            // Writes in this order: the files before the remessa, then the contract, boletos,
            // recalculated copies, journal due dates, history, and finally the deletion of
            // excluded lines.
            using (var t = _controleDeTransacao.Crie())
            {
                IncluirRemessaArquivo(listaDeArquivosParaCriar);
                _todasAsRemessaCobranca.Atualizar(remessa);
                _servicoDeContratoBancario.AtualizarSemLinhas(contratoBancario);
                _servicoDeBoletoDeCobranca.Atualizar(boletosParaAtualizar);
                _servicoDeBoletoDeCobranca.Atualizar(boletosParaCalcularLinhaDigitavel);
                AtualizarVencimentoLancamentoContabil(empresaLocal, boletosParaAtualizarLancamento);
                // History is written for every boleto loaded at the start, including those
                // dropped.
                _servicoDeBoletoDeCobranca.GerarHistoricoBoleto(boletos, false, $"Processamento da remessa [{remessa.Codigo}]");

                _todasAsRemessaCobrancaBoleto.Remover(boletosANaoIncluirNaRemessa);
                t.Complete();
            }

            // The caller's list is refilled only after the transaction, so the files already carry
            // the ids set by IncluirRemessaArquivo.
            if (remessaArquivos != null)
            {
                remessaArquivos.Clear();
                listaDeArquivosParaCriar.ForEach(remessaArquivos.Add);
            }

            return true;
        }

        /// <summary>
        /// For one modality group, sets each boleto to Remessa, applies the due date and discount
        /// edited on its line, and sorts it into the shared lists. The lists are appended to, never
        /// cleared. A boleto with no line keeps the new status but is added to no list.
        /// </summary>
        private static void AtualizarBoletoEmProcessamento(IGrouping<int, BoletoDeCobranca> grupoBoleto, RemessaCobranca remessa,
            ContratoBancarioAcoesDaRemessa acaoDaRemessa,
            List<BoletoDeCobranca> boletosParaAtualizar, List<BoletoDeCobranca> boletosParaRemessa,
            List<BoletoDeCobranca> boletosParaAtualizarLancamento, List<BoletoDeCobranca> boletosParaAtualizarParcela,
            Action<int, int, string> progressoArgs = null)
        {
            var quantidadeAtualizada = 0;
            // Above the limit, progress is reported at every multiple of the limit; with a limit
            // of 100 and 250 boletos, that is at 100 and 200. Otherwise each boleto is reported
            // with its Nosso Número.
            var limiteDeAtualizacaoDeProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();
            var quantidadeTotalDeBoletos = grupoBoleto.Count();

            foreach (var boleto in grupoBoleto)
            {
                // The status before this run decides below whether a remessa with no due date
                // still needs the SAP update.
                var statusAnterior = boleto.StatusEnum.Copy2();

                quantidadeAtualizada++;

                if (quantidadeTotalDeBoletos > limiteDeAtualizacaoDeProgresso)
                {
                    if (quantidadeAtualizada % limiteDeAtualizacaoDeProgresso == 0)
                    {
                        var textoBoletoEmProcessamento = $"Processando boletos {quantidadeAtualizada} de {quantidadeTotalDeBoletos}";
                        progressoArgs?.Invoke(quantidadeAtualizada, quantidadeTotalDeBoletos, textoBoletoEmProcessamento);
                    }
                }
                else
                {
                    var textoBoletoEmProcessamento = "Processando boleto do Nosso Número [" + boleto.NossoNumero + "]";
                    progressoArgs?.Invoke(quantidadeAtualizada, quantidadeTotalDeBoletos, textoBoletoEmProcessamento);

                }

                boleto.StatusEnum = StatusDeBoletoEnum.Remessa;
                var remessaBoleto = remessa.Boletos.FirstOrDefault(x => x.BoletoId == boleto.Codigo);
                if (remessaBoleto == null)
                {
                    continue;
                }

                // With a remessa due date, a line whose BoletoVencimento differs from the boleto
                // keeps its own edited date; otherwise the remessa date applies. Example: boleto
                // due 10/05 and remessa due 20/05. A line at 10/05 gives 20/05, and a line at
                // 15/05 gives 15/05.
                if(remessa.Vencimento.HasValue)
                {
                    boleto.DataVencimento = remessaBoleto.BoletoVencimento != boleto.DataVencimento ?
                        remessaBoleto.BoletoVencimento : Convert.ToDateTime(remessa.Vencimento);
                }
                
                // The line's discount value goes to Desconto, ValorDeAbatimento or both, depending
                // on the action flags. With no action, neither field changes.
                if(remessa.DescontoComissionado != 0 || remessaBoleto.DescontoComissionadoValor != 0)
                {
                    if (acaoDaRemessa != null && acaoDaRemessa.AlteraDesconto)
                        boleto.Desconto = remessaBoleto.DescontoComissionadoValor;
                    if (acaoDaRemessa != null && acaoDaRemessa.AlteraAbatimento)
                        boleto.ValorDeAbatimento = remessaBoleto.DescontoComissionadoValor;
                }
                
                boletosParaAtualizar.Add(boleto);

                // The file uses a copy whose parcel value comes from the line when that value is
                // nonzero, so the stored boleto keeps its own ValorDaParcela.
                var boletoRemessaParaClonar = remessa.Boletos
                    .FirstOrDefault(c => c.BoletoId == boleto.Codigo && c.BoletoParcelaValor != 0);
                var boletoCobrancaClonado = boleto.Copy<BoletoDeCobranca>();
                if (boletoRemessaParaClonar != null)
                    boletoCobrancaClonado.ValorDaParcela = boletoRemessaParaClonar.BoletoParcelaValor;
                boletosParaRemessa.Add(boletoCobrancaClonado);

                // SAP due dates change only for actions that alter a field, and then only when the
                // remessa sets a due date or the boleto was LancadoCartorio before this run.
                // Manual journal entries and document installments go to separate lists.
                var naoEhAlteracaoDeCampo = acaoDaRemessa == null || !acaoDaRemessa.AlteraCampo ||
                    (!remessa.Vencimento.HasValue && statusAnterior != StatusDeBoletoEnum.LancadoCartorio);
                if (naoEhAlteracaoDeCampo)
                {
                    continue;
                }

                if (boleto.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
                {
                    boletosParaAtualizarLancamento.Add(boleto);
                }

                else
                    boletosParaAtualizarParcela.Add(boleto);
            }
        }

        /// <summary>
        /// Copies the remessa's Vendor contract and rates to the account unless a matching action
        /// exists and is not a Vendor inclusion. With no matching action the values are copied as
        /// they stand, even if unset.
        /// </summary>
        private static void PreencherDadosVendorSeNecessario(RemessaCobranca remessa,
            IContaCorrenteCobranca contaCorrente, ContratoBancarioAcoesDaRemessa acaoDaRemessa)
        {
            if (acaoDaRemessa != null && !acaoDaRemessa.InclusaoDeVendor)
                return;

            contaCorrente.NumeroDoContratoVendor = remessa.NumeroDoContratoVendor;
            contaCorrente.TaxaComprador = remessa.TaxaComprador;
            contaCorrente.TaxaVendedor = remessa.TaxaVendedor;
            contaCorrente.FormaPagamentoIofVendor = remessa.FormaPagamentoIofVendorEnum;
        }

        /// <summary>
        /// Writes one semicolon-separated line per distinct client registration (Inscricao): the
        /// name through MaxLength(40), the registration without symbols, its type, the e-mail, and
        /// the registration again. Duplicates are found on the raw Inscricao, before symbols are
        /// removed. Nothing is written when no document carries e-mail data.
        /// </summary>
        private void GerarArquivoCsvEmailClienteVan(List<DocumentoCobranca> listaDeDocumentosParaRemessa,
            string arquivoParaRemessa, ContratoBancario contratoBancario)
        {
            var clientesEmails = listaDeDocumentosParaRemessa.Where(d => d.EmailCliente != null).Select(x => x.EmailCliente).ToList();

            var linhas = new List<string>();
            var inscricaoMemoria = new List<string>();

            foreach (var clienteEmail in clientesEmails)
            {
                if (inscricaoMemoria.Contains(clienteEmail.Inscricao))
                    continue;

                var inscricaoFormatada = clienteEmail.Inscricao.RemovaSimbolos();
                var linhaPreenchida = $"{clienteEmail.Nome.MaxLength(40)};{inscricaoFormatada};{clienteEmail.TipoInscricao};{clienteEmail.Email};{inscricaoFormatada}";

                linhas.Add(linhaPreenchida);
                inscricaoMemoria.Add(clienteEmail.Inscricao);
            }

            if (linhas.Count <= decimal.Zero)
                return;

            // The CSV name comes from the remittance file name. With name "CB0501.REM", extension
            // ".REM" and contract 12, it becomes "VAN_12_CB0501.csv" in the contract's CSV
            // directory. Replace affects every occurrence of the extension text in the name.
            var arquivo = _servicoDeInfraArquivo.ObterNomeDoArquivo(arquivoParaRemessa);
            arquivo = arquivo.Replace(_servicoDeInfraArquivo.ObterExtensaoDoArquivo(arquivoParaRemessa), ".csv");
            arquivo = $"VAN_{contratoBancario.Codigo}_{arquivo}";
            arquivo = _servicoDeInfraArquivo.Combinar(contratoBancario.DiretorioParaArquivoCsvEmailClienteRemessa, arquivo);

            _servicoDeInfraArquivo.EscreverArquivo(arquivo, linhas);
        }

        /// <summary>
        /// Maps the stored file records to the Arquivo type that the VAN integration takes, copying
        /// name, content, date and type.
        /// </summary>
        private List<Arquivo> ConverteArquivoRemessaEmArquivo(List<RemessaCobrancaArquivo> listaDeArquivos)
        {
            var listArquivos = new List<Arquivo>();
            listaDeArquivos.ForEach(f =>
            {
                var arquivo = new Arquivo
                {
                    Nome = f.ArquivoCobranca.Nome,
                    Conteudo = f.ArquivoCobranca.Conteudo,
                    Data = f.ArquivoCobranca.Data,
                    Tipo = f.ArquivoCobranca.Tipo
                };

                listArquivos.Add(arquivo);
            });

            return listArquivos;
        }

        /// <summary>
        /// Only error entries whose log contains CodigoErroAlteracaoVencimento are used, and
        /// identical entries merge in the grouping. Each group matches boletos by document,
        /// document type and parcel, stores the log as their error message, and returns them for
        /// removal.
        /// </summary>
        private IEnumerable<BoletoDeCobranca> ObterBoletosParaRemover(List<DocumentoOuParcela> documentoComErros, List<BoletoDeCobranca> boletosParaRemessa)
        {
            var boletosParaRemover = new List<BoletoDeCobranca>();

            foreach (var grupDocumentosComErros in documentoComErros.Where(c=>!string.IsNullOrEmpty(c.LogErros) && c.LogErros.Contains(CodigoErroAlteracaoVencimento))
                .GroupBy(c => new { c.DocumentoId, c.ParcelaId, c.TipoDeDocumentoEnum, c.EmpresaId, c.LogErros }))
            {
                var boleto = boletosParaRemessa.Where(c => c.DocumentoId == grupDocumentosComErros.Key.DocumentoId && c.TipoDeDocumentoEnum == grupDocumentosComErros.Key.TipoDeDocumentoEnum && c.ParcelaId == grupDocumentosComErros.Key.ParcelaId).ToList();
                boleto.ForEach(b => b.MensagemErroRemessa = grupDocumentosComErros.Key.LogErros);
                boletosParaRemover.AddRange(boleto);
            }
            
            return boletosParaRemover;
        }

        /// <summary>
        /// Journal-entry due dates are updated in two passes, standalone boletos first and grouped
        /// ones second. ParcelasAgrupadas places each boleto in exactly one pass.
        /// </summary>
        private void AtualizarVencimentoLancamentoContabil(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosParaAtualizarLancamento)
        {
            if (!boletosParaAtualizarLancamento.Any())
                return;

            AtualizarVencimentoLancamentoParcelasNaoAgrupadas(empresaLocal, boletosParaAtualizarLancamento);

            AtualizarVencimentoLancamentoParcelasAgrupadas(empresaLocal, boletosParaAtualizarLancamento);
        }

        private void AtualizarVencimentoLancamentoParcelasNaoAgrupadas(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosParaAtualizarLancamento)
        {
            var boletosDeLancamento = boletosParaAtualizarLancamento.Where(c => !c.ParcelasAgrupadas && c.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();

            if (!boletosDeLancamento.Any())
                return;

            boletosDeLancamento.ForEach(boleto =>
            {
                // Copy() yields lancamentoDaVez, which is edited and passed to Atualizar together
                // with the loaded lancamentos. Only lines whose LinhaId equals the boleto's
                // ParcelaId get the new date, and a MinValue due date skips the update.
                var lancamentos = _todosOsLancamentoContabilDoSap.ObterPor(boleto.DocumentoId, true, empresaLocal);
                var lancamentoDaVez = lancamentos.Copy();
                if (lancamentoDaVez != null && boleto.DataVencimento != DateTime.MinValue)
                {
                    lancamentoDaVez.Linhas
                        .Where(c => c.LinhaId == boleto.ParcelaId).ToList()
                        .ForEach(ln => ln.DataVencimento = boleto.DataVencimento);

                    _todosOsLancamentoContabilDoSap.Atualizar(lancamentoDaVez, lancamentos, empresaLocal);
                }
            });
        }

        private void AtualizarVencimentoLancamentoParcelasAgrupadas(EmpresaLocal empresaLocal, List<BoletoDeCobranca> boletosParaAtualizarLancamento)
        {
            var boletosDeLancamento = boletosParaAtualizarLancamento.Where(c => c.ParcelasAgrupadas && c.TipoDeDocumentoEnum == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual).ToList();

            if (!boletosDeLancamento.Any())
                return;

            // A grouped boleto can span several journal entries. Its parcels are grouped by
            // document, and each entry is loaded and updated once with all its matching lines.
            boletosDeLancamento.ForEach(boleto =>
            {
                CarregarParcelasSeNecessario(boleto);
                boleto.Parcelas.ToList().GroupBy(c => c.DocumentoId).ToList().ForEach(parcelas =>
                {
                    var lancamentos = _todosOsLancamentoContabilDoSap.ObterPor(parcelas.Key, true, empresaLocal);
                    var lancamentoDaVez = lancamentos.Copy();
                    var parcelasIds = parcelas.ToList().Select(p => p.Parcela);
                    if (lancamentoDaVez != null && boleto.DataVencimento != DateTime.MinValue)
                    {
                        lancamentoDaVez.Linhas
                            .Where(c => parcelasIds.Contains(c.LinhaId)).ToList()
                            .ForEach(ln => ln.DataVencimento = boleto.DataVencimento);

                        _todosOsLancamentoContabilDoSap.Atualizar(lancamentoDaVez, lancamentos, empresaLocal);
                    }
                });
            });
        }

        /// <summary>
        /// Loads parcels only for a grouped boleto whose Parcelas list is still empty.
        /// </summary>
        private void CarregarParcelasSeNecessario(BoletoDeCobranca boleto)
        {
            if (boleto.Parcelas.Any() || !boleto.ParcelasAgrupadas) return;
            boleto.Parcelas = _todosOsBoletoDeCobrancaParcela.ObterPor(boleto.Codigo);
        }

        /// <summary>
        /// A null boletoExcecaos makes this a no-op.
        /// </summary>
        private void PreencherBoletosExecao(List<BoletoExcecao> boletoExcecaos, List<BoletoDeCobranca> boletos)
        {
            boletos.ForEach(boleto =>
            {
                boletoExcecaos?.Add(new BoletoExcecao
                {
                    DocumentoId = boleto.DocumentoId,
                    NossoNumero = boleto.NossoNumero,
                    NumeroDeControle = boleto.NumeroDeControle,
                    ParceiroCodigo = boleto.ParceiroCodigo,
                    ParceiroNome = boleto.ParceiroNome,
                    StatusDoBoleto = boleto.Status,
                    TipoDeDocumento = boleto.TipoDeDocumento,
                    ValorDocumento = boleto.ValorDocumento,
                    Vencimento = boleto.DataVencimento,
                    MensagemErro = boleto.MensagemErroRemessa
                });
            });
        }

        /// <summary>
        /// Each file is inserted first, so its new id can be set on the link record before that
        /// record is inserted.
        /// </summary>
        private void IncluirRemessaArquivo(List<RemessaCobrancaArquivo> listaDeArquivos)
        {
            listaDeArquivos.ForEach(ra =>
            {
                var arquivoId = _todosOsDeArquivosCobranca.Incluir(ra.ArquivoCobranca);
                ra.ArquivoId = arquivoId;
                _todasAsRemessaCobrancaArquivo.Incluir(ra);
            });
        }

        /// <summary>
        /// Reads the generated file's bytes, name and extension into a record for this modality.
        /// For VAN API contracts that do not keep remittance files, the file on disk is deleted
        /// after it has been read.
        /// </summary>
        private RemessaCobrancaArquivo ObterRemessaArquivo(ContratoBancario contratoBancario, RemessaCobranca remessa,
            int modalidadeId, string arquivoParaRemessa)
        {
            var remessaArquivo = new RemessaCobrancaArquivo { ModalidadeId = modalidadeId, RemessaId = remessa.Codigo };

            byte[] file = _servicoDeInfraArquivo.LerArquivo(arquivoParaRemessa);
            string tipoArquivo = _servicoDeInfraArquivo.ObterExtensaoDoArquivo(arquivoParaRemessa);
            string nomeDoArquivo = _servicoDeInfraArquivo.ObterNomeDoArquivo(arquivoParaRemessa);

            var arquivoCobranca = new ArquivoCobranca
            {
                Nome = nomeDoArquivo,
                Data = remessa.Data,
                Conteudo = file,
                Tipo = tipoArquivo
            };

            remessaArquivo.ArquivoCobranca = arquivoCobranca;

            if (contratoBancario.IntegracaoVanApi && contratoBancario.VanApiNaoSalvarArquivoRemessaDiretorio)
            {
                _servicoDeInfraArquivo.Remover(arquivoParaRemessa);
            }

            return remessaArquivo;
        }

        /// <summary>
        /// Lists the SAP installments whose due date must follow the boleto. A standalone boleto of
        /// type BoletoAvulso, Boleto or LancamentoContabilManual yields nothing, and any other
        /// standalone boleto yields one entry. A grouped boleto is looked up in
        /// boletosAgrupadosComParcelas and yields one entry per parcel, all with the boleto's due
        /// date and company. A grouped boleto missing from that list yields nothing.
        /// </summary>
        private List<DocumentoOuParcela> ObterDocumentoOuParcela(BoletoDeCobranca boleto, List<BoletoDeCobranca> boletosAgrupadosComParcelas)
        {
            var listaDeDocumentoOuParcela = new List<DocumentoOuParcela>();
            var tiposNotasNaoAtualizaveis = new List<TipoDeDocumentoDeBoletoEnum>
            {
                TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                TipoDeDocumentoDeBoletoEnum.Boleto,
                TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual
            };

            if (!boleto.ParcelasAgrupadas)
            {
                if (tiposNotasNaoAtualizaveis.Contains(boleto.TipoDeDocumentoEnum))
                    return listaDeDocumentoOuParcela;

                listaDeDocumentoOuParcela.Add(new DocumentoOuParcela
                {
                    EmpresaId = boleto.EmpresaId,
                    DocumentoId = boleto.DocumentoId,
                    TipoDeDocumentoEnum = boleto.TipoDeDocumentoEnum,
                    ParcelaId = boleto.ParcelaId,
                    VencimentoDaParcela = boleto.DataVencimento
                });

                return listaDeDocumentoOuParcela;
            }

            var boletoAgrupado = boletosAgrupadosComParcelas.FirstOrDefault(b => b.Codigo == boleto.Codigo);

            if (boletoAgrupado == null)
                return listaDeDocumentoOuParcela;

            // For grouped boletos, the parcels whose type is in tiposNotasNaoAtualizaveis are
            // skipped, as in the standalone branch.
            foreach (var parcela in boletoAgrupado.Parcelas.Where(x => !tiposNotasNaoAtualizaveis.Contains(x.TipoDeDocumentoEnum)))
            {
                listaDeDocumentoOuParcela.Add(new DocumentoOuParcela
                {
                    EmpresaId = boleto.EmpresaId,
                    DocumentoId = parcela.DocumentoId,
                    TipoDeDocumentoEnum = (TipoDeDocumentoDeBoletoEnum)parcela.TipoDocumento,
                    ParcelaId = parcela.Parcela,
                    VencimentoDaParcela = boleto.DataVencimento
                });
            }

            return listaDeDocumentoOuParcela;
        }

        /// <summary>
        /// Tries file sequences from arquivoSequenciaInicial to arquivoSequenciaInicialFinal and
        /// returns the first name not used by a processed remessa of this contract in anoRemessa,
        /// or empty when all are used. Example: trying 1 to 3 with sequence 1 taken returns the
        /// name built with 2. Without a {SeqFile:} token every try builds the same name.
        /// </summary>
        private string ObterNomeDoArquivo(ContratoBancario contratoBancario, int sequenciaRemessa,
            int arquivoSequenciaInicial, int arquivoSequenciaInicialFinal, int anoRemessa = 0)
        {
            for (int arqSeq = arquivoSequenciaInicial; arqSeq <= arquivoSequenciaInicialFinal; arqSeq++)
            {
                var nomeDoArquivo = ObterNomeDoArquivo(contratoBancario.NomeDoArquivoDeRemessa, arqSeq, sequenciaRemessa);
                var arquivoJaProcessado = ExisteArquivoProcessado(nomeDoArquivo, contratoBancario.Codigo, anoRemessa);

                if (!arquivoJaProcessado) return nomeDoArquivo;
            }

            return string.Empty;
        }

        private bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId, int anoRemessa)
        {
            return _todasAsRemessaCobranca.ExisteArquivoProcessado(nomeDoArquivo, contratoId, anoRemessa);
        }

        /// <summary>
        /// Exports each stored file of the remessa to the directory, loading its content by
        /// ArquivoId first. Throws when the remessa has no stored file.
        /// </summary>
        public void SalvarArquivo(RemessaCobranca remessaCobranca, string diretorioSelecionado)
        {
            var remessa = ObterPor(remessaCobranca.Codigo, true);

            if (remessa.Arquivos.IsEmpty())
                throw new Exception("Não foi encontrado arquivos de remessas no banco de dados para a remessa selecionada.");

            foreach (var item in remessa.Arquivos)
            {
                item.ArquivoCobranca = _todosOsDeArquivosCobranca.ObterPor(item.ArquivoId);

                _servicoDeArquivoCobranca.Exportar(item.ArquivoCobranca, diretorioSelecionado, true);
            }
        }

        /// <summary>
        /// Runs unattended processing for one contract. For each code from
        /// ObterAcoesRemessaProcessamentoAutomatico it builds a remessa from the available boletos
        /// and processes it, reporting through logDeErroServico. Codes are handled in order and the
        /// first exception stops the rest. That exception goes to the log delegate, and a new
        /// exception carrying only the message is thrown.
        /// </summary>
        public void ProcessarAutomatico(ContratoBancario contratoBancario, EmpresaLocal empresaDoContrato,
            Action<string, object> logDeErroServico = null)
        {
            RemessaCobranca remessa = null;
            LogDeErroServico = logDeErroServico;
            var remessaCodigo = 0;
            try
            {
                List<string> acoesRemessa = ObterAcoesRemessaProcessamentoAutomatico(contratoBancario);

                foreach (var acao in acoesRemessa)
                {
                    remessa = ObterRemessa(empresaDoContrato, contratoBancario, acao);

                    if (remessa == null)
                    {
                        LogDeErroServico?.Invoke(
                            $"Nenhuma remessa do tipo [{acao}] gerada para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]", null);
                        continue;
                    }

                    List<RemessaCobrancaArquivo> remessaArquivos = new List<RemessaCobrancaArquivo>();
                    remessaCodigo = remessa.Codigo;

                    // No exception list is passed, so dropped boletos are not reported here. The
                    // remessa is reloaded with its lines afterwards to log the count that
                    // remained.
                    Processar(remessa, remessaArquivos);
                    remessa = ObterPor(remessa.Codigo, true);

                    LogDeErroServico?.Invoke($"Remessa nº [{remessa.SequenciaRemessa}] com um total de boletos [{remessa.Boletos.Count}] gerada para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}] ", null);

                    // Only the first created file is logged, even when several modalities produced
                    // files.
                    if (!remessa.Arquivos.Any())
                        continue;

                    var remessaCobrancaArquivo = remessaArquivos.FirstOrDefault();

                    if (remessaCobrancaArquivo == null)
                        continue;

                    LogDeErroServico?.Invoke($"Arquivo [{remessaCobrancaArquivo.ArquivoCobranca.Nome}] da remessa nº [{remessa.SequenciaRemessa}] salvo com sucesso", null);
                }
            }
            catch (Exception ex)
            {
                // A nonzero remessaCodigo means a remessa had already been created, so the message
                // names it. Otherwise the failure is reported as happening while building a
                // remessa.
                var mensagemDeErro = remessaCodigo > decimal.Zero
                    ? $"Erro: [{ex.Message}] ao processar a remessa nº [{remessaCodigo}] para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]"
                    : $"Erro: [{ex.Message}] ao gerar remessa para o contrato [{contratoBancario.Codigo} - {contratoBancario.Descricao}]";

                LogDeErroServico?.Invoke(mensagemDeErro, ex);

                throw new Exception(mensagemDeErro);
            }
        }

        /// <summary>
        /// Returns the distinct occurrence codes of actions flagged for automatic processing, with
        /// code 01 first whenever the contract defines it. Example: automatic codes 06 and 02 plus
        /// a non-automatic 01 give 01, 06, 02. If 01 is already automatic, the list keeps its
        /// grouping order.
        /// </summary>
        private static List<string> ObterAcoesRemessaProcessamentoAutomatico(ContratoBancario contratoBancario)
        {
            var acoesDeRemessa = contratoBancario.AcoesDaRemessa.Where(x => x.ProcessamentoAutomatico)
                                                            .GroupBy(a => a.OcorrenciaCodigo)
                                                            .Select(x => x.Key).ToList();

            if (acoesDeRemessa.Exists(x => x == AcaoDaRemessa01Remessa))
                return acoesDeRemessa;

            var acaoDeRemessa01 = contratoBancario.AcoesDaRemessa.FirstOrDefault(x => x.OcorrenciaCodigo == AcaoDaRemessa01Remessa);

            if (acaoDeRemessa01 != null)
                acoesDeRemessa.Insert(0, acaoDeRemessa01.OcorrenciaCodigo);

            return acoesDeRemessa;
        }

        /// <summary>
        /// Builds and saves a remessa for one action code, from contract boletos in the statuses of
        /// every action with that code. Returns null when no boleto is available.
        /// </summary>
        private RemessaCobranca ObterRemessa(EmpresaLocal empresaDoContrato, ContratoBancario contratoBancario, string codigoAcaoDaRemessa)
        {
            var acoesDaRemessaFiltradas = contratoBancario.AcoesDaRemessa
                                                        .Where(x => x.OcorrenciaCodigo == codigoAcaoDaRemessa)
                                                        .ToList();

            var statusBoleto = new List<int>();
            acoesDaRemessaFiltradas.ForEach(acaoStatus => statusBoleto.Add(acaoStatus.Status));

            // By default the search takes boletos due from today onward and issued from
            // DiaBuscaDocumento days back. With DiaBuscaDocumento 5 the issue start is today minus
            // 5 days; with 0 it is today.
            var filtroBoleto = new FiltroBoletoCobranca
            {
                StatusIds = statusBoleto,
                ContratoId = contratoBancario.Codigo,
                VencimentoInicio = DateTime.Today,
                VencimentoFinal = null,
                EmissaoInicio = Math.Abs(empresaDoContrato.DiaBuscaDocumento) > decimal.Zero ?
                    DateTime.Today.AddDays(-empresaDoContrato.DiaBuscaDocumento) : DateTime.Today,
                EmissaoFinal = null
            };

            // When Vencido is among the statuses, the due-date limits and the issue start are
            // cleared.
            if (statusBoleto.Contains(StatusDeBoletoEnum.Vencido.To<int>()))
            {
                filtroBoleto.VencimentoInicio = null;
                filtroBoleto.VencimentoFinal = null;
                filtroBoleto.EmissaoInicio = null;
                filtroBoleto.EmissaoInicio = null;
            }

            // For LancadoCartorio the issue start is cleared, while the due-date start stays at
            // today.
            if (statusBoleto.Contains(StatusDeBoletoEnum.LancadoCartorio.To<int>()))
            {
                filtroBoleto.EmissaoInicio = null;
                filtroBoleto.EmissaoInicio = null;
            }

            var boletosParaGerarRemessa = ObterBoletoDisponivelParaRemessa(filtroBoleto);
            if (boletosParaGerarRemessa.Count == 0) return null;
            // Created with no due date and no discount, so those header fields stay unset.
            var remessa = AdicionarRemessa(boletosParaGerarRemessa, codigoAcaoDaRemessa, contratoBancario, DateTime.MinValue, decimal.Zero);

            return remessa;
        }

        public bool EhInclusaoDeVendor(ContratoBancario contratoBancario, string ocorrencia)
        {
            return contratoBancario.AcoesDaRemessa.Any(c => c.OcorrenciaCodigo == ocorrencia && c.InclusaoDeVendor);
        }

        /// <summary>
        /// Applies only to Vendor inclusion actions and only to boletos of the Vendor modality. The
        /// contract's document species is checked first, then any Vendor boleto due before
        /// dataDeReferencia fails the whole remessa.
        /// </summary>
        public void ValidarRemessaVendor(ContratoBancario contratoBancario, string ocorrencia,
            List<BoletoDeCobranca> boletos, DateTime dataDeReferencia)
        {
            if (!EhInclusaoDeVendor(contratoBancario, ocorrencia))
                return;

            var boletosVendor = boletos.Where(boleto =>
                boleto.ModalidadeEnum == ModalidadeDeBoletoEnum.Vendor).ToList();

            if (!boletosVendor.Any())
                return;

            ValidarEspecieDoTituloVendor(contratoBancario);
            ValidarTitulosVendorVencidos(boletosVendor, dataDeReferencia);
        }

        private static void ValidarEspecieDoTituloVendor(ContratoBancario contratoBancario)
        {
            // The species is trimmed before the comparison, and a null species is refused.
            if (EspeciesPermitidasNoVendor.Contains(contratoBancario.EspecieDeDocumento?.Trim()))
                return;

            throw new Exception(
                $"A espécie de documento [{contratoBancario.EspecieDeDocumento}] do contrato [{contratoBancario.Codigo}] " +
                "não é permitida na modalidade Vendor. " +
                "Utilize Duplicata Mercantil (02) ou Duplicata de Prestação de Serviço (04).");
        }

        private static void ValidarTitulosVendorVencidos(List<BoletoDeCobranca> boletosVendor, DateTime dataDeReferencia)
        {
            // Only dates are compared, so a boleto due today is not overdue at any hour.
            var dataReferenciaSemHora = dataDeReferencia.Date;

            var boletosVencidos = boletosVendor.Where(boleto =>
                boleto.DataVencimento.Date < dataReferenciaSemHora).ToList();

            if (!boletosVencidos.Any())
                return;

            // Example: 12 overdue titles give a message that states 12 and lists the first 10 by
            // control number and due date.
            var quantidadeMaximaEmMensagem = Math.Min(
                boletosVencidos.Count,
                QuantidadeMaximaDeTitulosVendorNaMensagem);

            var listaDocumentos = boletosVencidos
                .Take(quantidadeMaximaEmMensagem)
                .Select(boleto =>
                    $"[{boleto.NumeroDeControle} - Venc. {boleto.DataVencimento:dd/MM/yyyy}]");

            throw new Exception(
                "Não é permitido registrar título vencido na modalidade Vendor. " +
                $"{boletosVencidos.Count} título(s) vencido(s): {string.Join(", ", listaDocumentos)}");
        }
    }
}
