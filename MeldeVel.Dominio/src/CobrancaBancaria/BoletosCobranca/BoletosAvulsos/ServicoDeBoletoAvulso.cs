/*
 * Keeps standalone slips and turns them into collection slips. Salvar validates every slip before
 * writing any, adds the new ones and updates the rest. Processar loads the batch's companies and
 * contracts once, builds one document per slip through ObterDocumentoOuParcelaDe and hands it to
 * the collection slip service, then writes every slip's status and log back in one update.
 * SalvarEProcessarIndividual chains both for a single slip, and ObterPor turns the set criteria of
 * a filter into the injected filter objects before querying.
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletoAvulsos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    /// <summary>
    /// Standalone slips: charges typed in or imported from a CSV file, with no SAP document
    /// behind them. Processing hands each one to the slip service as a document of the
    /// BoletoAvulso type (its id the standalone slip's code), which generates the collection slip
    /// through the slip's contract; a slip processed is not processed again.
    /// </summary>
    public class ServicoDeBoletoAvulso : IServicoDeBoletoAvulso
    {
        /// <summary>
        /// The header line of the import file: the columns the reader takes, in order.
        /// </summary>
        private const string CabecalhoDoCsv =
            "ParceiroCodigo;ContratoId;EmpresaId;FormaDePagamento;DataVencimento;ValorDaParcela;ValoMulta;JurosContratual;Desconto;Observacoes";

        private readonly ITodosOsBoletoAvulso _todosOsBoletoAvulso;
        private readonly ILeitorDeBoletoAvulsoImportacao _leitorDeBoletoAvulsoImportacao;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly IValidator<BoletoAvulso> _validadorBoletoAvulso;
        /// <summary>
        /// The filter objects are single injected instances: ObterPor overwrites their criteria on
        /// each call and passes on only those whose criterion is set, so a filter can still hold an
        /// old value while it is not in use.
        /// </summary>
        private readonly IFiltraBoletoAvulsoPorCodigoParceiro _filtroPorParceiro;
        private readonly IFiltraBoletoAvulsoPorDataBoleto _filtroPorData;
        private readonly IFiltraBoletoAvulsoPorEmpresa _filtroPorEmpresa;
        private readonly IFiltraBoletoAvulsoPorFormaDePagamento _filtroPorFormaDePagamento;
        private readonly IFiltraBoletoAvulsoPorIds _filtroPorIds;
        private readonly IFiltraBoletoAvulsoPorStatusIds _filtroPorStatus;

        public ServicoDeBoletoAvulso(ITodosOsBoletoAvulso todosOsBoletoAvulso, IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal, IServicoDeContratoBancario servicoDeContratoBancario,
            IValidator<BoletoAvulso> validadorBoletoAvulso, IFiltraBoletoAvulsoPorCodigoParceiro filtroPorParceiro,
            IFiltraBoletoAvulsoPorDataBoleto filtroPorData, IFiltraBoletoAvulsoPorEmpresa filtroPorEmpresa,
            IFiltraBoletoAvulsoPorFormaDePagamento filtroPorFormaDePagamento, IFiltraBoletoAvulsoPorIds filtroPorIds,
            IFiltraBoletoAvulsoPorStatusIds filtroPorStatus, ILeitorDeBoletoAvulsoImportacao leitorDeBoletoAvulsoImportacao)
        {
            _leitorDeBoletoAvulsoImportacao = leitorDeBoletoAvulsoImportacao;
            _todosOsBoletoAvulso = todosOsBoletoAvulso;
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _validadorBoletoAvulso = validadorBoletoAvulso;
            _filtroPorParceiro = filtroPorParceiro;
            _filtroPorData = filtroPorData;
            _filtroPorEmpresa = filtroPorEmpresa;
            _filtroPorFormaDePagamento = filtroPorFormaDePagamento;
            _filtroPorIds = filtroPorIds;
            _filtroPorStatus = filtroPorStatus;
        }

        /// <summary>
        /// Each line of the file is one slip of a single installment; every line must be valid,
        /// or nothing is saved.
        /// </summary>
        public void ImportarBoletoAvulsoArquivoCsv(string nomeELocalArquivo)
        {
            // LerArquivo must run first: it fills BoletosAvulsoImportacao, which the mapping below
            // then reads from the same reader.
            _leitorDeBoletoAvulsoImportacao.LerArquivo(nomeELocalArquivo);
            // Each imported line becomes a slip with installment 1; text fields are trimmed, and a
            // missing value stays null instead of failing on Trim.
            Salvar(_leitorDeBoletoAvulsoImportacao.BoletosAvulsoImportacao.Select(l => new BoletoAvulso
            {
                ParceiroCodigo = l.ParceiroCodigo?.Trim(),
                ParcelaId = 1,
                ContratoId = l.ContratoId,
                EmpresaId = l.EmpresaId,
                FormaDePagamento = l.FormaDePagamento?.Trim(),
                DataVencimento = l.DataVencimento,
                ValorDaParcela = l.ValorDaParcela,
                ValoMulta = l.ValoMulta,
                JurosContratual = l.JurosContratual,
                Desconto = l.Desconto,
                Observacoes = l.Observacoes?.Trim()
            }).ToList());
        }

        /// <summary>
        /// New slips (code 0) are added open and dated today; the others are updated.
        /// </summary>
        public void Salvar(List<BoletoAvulso> boletoAvulsos)
        {
            // All slips are validated before any is written, so one invalid slip throws
            // FluentValidation's ValidationException and leaves the whole list unsaved.
            boletoAvulsos.ForEach(b => _validadorBoletoAvulso.ValidateAndThrow(b));
            var novos = boletoAvulsos.Where(b => b.Codigo == 0).ToList();
            novos.ForEach(b =>
            {
                // A slip without a date takes today; one that already has a date keeps it.
                b.Data = b.Data ?? DateTime.Today;
                // Only an undefined status is replaced, so a new slip entered with another status
                // keeps that status.
                if (b.Status == StatusBoletoAvulsoEnum.NaoDefinido) b.Status = StatusBoletoAvulsoEnum.Aberto;
                // The code returned by Adicionar replaces the 0, so the slip object carries its
                // stored key into any processing that follows.
                b.Codigo = _todosOsBoletoAvulso.Adicionar(b);
            });
            // The existing slips are taken as those outside novos rather than those with code 0,
            // because the new slips no longer have code 0 once Adicionar has run.
            var existentes = boletoAvulsos.Where(b => !novos.Contains(b)).ToList();
            if (existentes.Any()) _todosOsBoletoAvulso.Atualizar(existentes);
        }

        public BoletoDeCobranca SalvarEProcessarIndividual(BoletoAvulso boletoAvulso)
        {
            // Saving first gives a new slip its code, which becomes the document id used during
            // processing.
            Salvar(new List<BoletoAvulso> { boletoAvulso });
            var resultado = Processar(new List<BoletoAvulso> { boletoAvulso });
            // Processar keeps a failing slip's error in its log and returns it in the second list;
            // here the first error is raised as an exception instead. A slip already processed is
            // skipped, so both lists come back empty and the method returns null.
            var erro = resultado.Item2.FirstOrDefault();
            if (erro != null) throw new Exception(erro.MensagemErro);
            return resultado.Item1.FirstOrDefault();
        }

        /// <summary>
        /// Slips are generated company by company and slip by slip, so one failing slip keeps
        /// its error in its log and does not stop the others.
        /// </summary>
        public Tuple<List<BoletoDeCobranca>, List<DocumentoExcessao>> Processar(List<BoletoAvulso> boletoAvulsos)
        {
            var gerados = new List<BoletoDeCobranca>();
            var excessoes = new List<DocumentoExcessao>();
            // Slips already processed are left out, so calling this twice never generates a second
            // collection slip for the same slip.
            var paraProcessar = boletoAvulsos.Where(b => b.Status != StatusBoletoAvulsoEnum.Processado).ToList();
            // With nothing to process, the repository is not touched and two empty lists are
            // returned.
            if (!paraProcessar.Any()) return Tuple.Create(gerados, excessoes);

            // Companies and contracts are loaded once for the distinct ids of the batch: ten slips
            // of one company spread over two contracts cost one company lookup for one id and one
            // contract lookup for two ids.
            var empresas = _servicoDeEmpresaLocal.ObterPor(paraProcessar.Select(b => b.EmpresaId).Distinct().ToList());
            var contratos = _servicoDeContratoBancario.ObterPor(paraProcessar.Select(b => b.ContratoId).Distinct().ToList(), true, true);

            foreach (var boletoAvulso in paraProcessar)
            {
                // A missing company is raised inside the try, so it is logged on that slip like
                // any other failure and the loop goes on.
                var empresaLocal = empresas.FirstOrDefault(e => e.Codigo == boletoAvulso.EmpresaId);
                try
                {
                    if (empresaLocal == null) throw new Exception($"Empresa [{boletoAvulso.EmpresaId}] do boleto avulso [{boletoAvulso.Codigo}] não encontrada.");
                    // The document is built for this slip alone, and the call throws when the
                    // slip's contract is not among those loaded.
                    var documentos = ObterDocumentoOuParcelaDe(new List<BoletoAvulso> { boletoAvulso }, empresaLocal, contratos);
                    var resultado = _servicoDeBoletoDeCobranca.GerarBoleto(documentos, empresaLocal, boletoAvulso.Desconto, boletoAvulso.ValoMulta,
                        boletoAvulso.JurosContratual, boletoAvulso.DataVencimento.GetValueOrDefault(), boletoAvulso.ContratoId);
                    var erro = resultado.Item2.FirstOrDefault();
                    // An error returned by GerarBoleto is turned into an exception, so it takes
                    // the same path as one that was thrown.
                    if (erro != null) throw new Exception(erro.MensagemErro);

                    var boleto = resultado.Item1.FirstOrDefault();
                    gerados.AddRange(resultado.Item1);
                    // Only the first generated slip's NossoNumero is kept on the standalone slip;
                    // when none was generated, it becomes null.
                    boletoAvulso.NossoNumero = boleto?.NossoNumero;
                    boletoAvulso.Status = StatusBoletoAvulsoEnum.Processado;
                    boletoAvulso.ErroProcessamento = false;
                    boletoAvulso.Log = null;
                }
                catch (Exception e)
                {
                    boletoAvulso.ErroProcessamento = true;
                    boletoAvulso.Log = e.Message;
                    // The exception entry carries the slip's partner, value and due date along
                    // with the message and stack trace.
                    excessoes.Add(new DocumentoExcessao
                    {
                        DocumentoId = boletoAvulso.Codigo,
                        DocumentoTipo = (int)TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                        Parcela = boletoAvulso.ParcelaId,
                        ParceiroCodigo = boletoAvulso.ParceiroCodigo,
                        ParceiroNome = boletoAvulso.ParceiroNome,
                        ValorDocumento = boletoAvulso.ValorDaParcela,
                        Vencimento = boletoAvulso.DataVencimento.GetValueOrDefault(),
                        MensagemErro = e.Message,
                        StackDoErro = e.StackTrace
                    });
                }
            }

            // Every slip handed to processing is written back, the failed ones included, so their
            // error flag and log reach the repository in the same update as the processed ones.
            _todosOsBoletoAvulso.Atualizar(paraProcessar);
            return Tuple.Create(gerados, excessoes);
        }

        /// <summary>
        /// A processed slip keeps its collection slip, so it stays.
        /// </summary>
        public void Remover(List<BoletoAvulso> boletoAvulsos)
        {
            // The check runs over the whole list before anything is removed, so one processed slip
            // blocks the removal of all of them; the message names the first one found.
            var processado = boletoAvulsos.FirstOrDefault(b => b.Status == StatusBoletoAvulsoEnum.Processado);
            if (processado != null)
                throw new Exception($"Boleto avulso [{processado.Codigo}] já processado não pode ser removido.");
            _todosOsBoletoAvulso.RemoverPor(boletoAvulsos.Select(b => b.Codigo).ToList());
        }

        public List<BoletoAvulso> ObterPor(FiltroBoletoAvulso filtroBoletoAvulso)
        {
            var filtros = new List<IFiltraBoletoAvulso>();
            // Each criterion is added only when it is set: an empty text, an unset date, or a null
            // or empty list means no filter.
            if (!string.IsNullOrEmpty(filtroBoletoAvulso.CodigoParceiro))
            {
                _filtroPorParceiro.CodigoParceiro = filtroBoletoAvulso.CodigoParceiro;
                filtros.Add(_filtroPorParceiro);
            }
            // A date left at its default counts as unset. With only DataBoletoDe set, say to the
            // first of a month, the date filter gets that start and a null end, so the range is
            // open at the top.
            if (filtroBoletoAvulso.DataBoletoDe != default || filtroBoletoAvulso.DataBoletoAte != default)
            {
                _filtroPorData.DataDeInicio = filtroBoletoAvulso.DataBoletoDe == default ? (DateTime?)null : filtroBoletoAvulso.DataBoletoDe;
                _filtroPorData.DataDeTermino = filtroBoletoAvulso.DataBoletoAte == default ? (DateTime?)null : filtroBoletoAvulso.DataBoletoAte;
                filtros.Add(_filtroPorData);
            }
            if (filtroBoletoAvulso.EmpresasId != null && filtroBoletoAvulso.EmpresasId.Any())
            {
                _filtroPorEmpresa.EmpresasId = filtroBoletoAvulso.EmpresasId;
                filtros.Add(_filtroPorEmpresa);
            }
            if (!string.IsNullOrEmpty(filtroBoletoAvulso.FormaDePagamento))
            {
                _filtroPorFormaDePagamento.FormaDePagamento = filtroBoletoAvulso.FormaDePagamento;
                filtros.Add(_filtroPorFormaDePagamento);
            }
            if (filtroBoletoAvulso.Ids != null && filtroBoletoAvulso.Ids.Any())
            {
                _filtroPorIds.Ids = filtroBoletoAvulso.Ids;
                filtros.Add(_filtroPorIds);
            }
            if (filtroBoletoAvulso.StatusIds != null && filtroBoletoAvulso.StatusIds.Any())
            {
                _filtroPorStatus.StatusIds = filtroBoletoAvulso.StatusIds;
                filtros.Add(_filtroPorStatus);
            }

            var boletos = _todosOsBoletoAvulso.ObterPor(filtros.ToArray());
            if (filtroBoletoAvulso.PreencherCombos) PreencherCombos(boletos);
            return boletos;
        }

        public List<DocumentoOuParcela> ObterDocumentoOuParcelaDe(List<BoletoAvulso> boletoAvulsos, EmpresaLocal empresaLocal, List<ContratoBancario> contratos)
        {
            // Every slip in the list is given the company passed in, whatever its own EmpresaId
            // is. The contract lookup throws inside the projection, so a single slip with an
            // unknown contract fails the whole list at ToList. Both dates fall back to today when
            // the slip has none, and ValorTotal is the installment value.
            return boletoAvulsos.Select(b => new DocumentoOuParcela
            {
                TipoDeDocumento = (int)TipoDeDocumentoDeBoletoEnum.BoletoAvulso,
                DocumentoId = b.Codigo,
                ParcelaId = b.ParcelaId,
                BancoDeDados = empresaLocal.BancoDeDados,
                EmpresaId = empresaLocal.Codigo,
                FilialId = empresaLocal.CodigoDaFilial,
                ParceiroCodigo = b.ParceiroCodigo,
                ParceiroNome = b.ParceiroNome,
                VencimentoDaParcela = b.DataVencimento.GetValueOrDefault(),
                ContratoBancario = contratos.FirstOrDefault(c => c.Codigo == b.ContratoId)
                                   ?? throw new Exception($"Contrato [{b.ContratoId}] do boleto avulso [{b.Codigo}] não encontrado."),
                FormaDePagamento = b.FormaDePagamento,
                ValorTotal = b.ValorDaParcela,
                DataDocumento = b.Data ?? DateTime.Today,
                DataLancamento = b.Data ?? DateTime.Today,
                Observacao = b.Observacoes,
                ValoDesconto = b.Desconto
            }).ToList();
        }

        /// <summary>
        /// Writes the header line of the import file to the temp folder and gives its path.
        /// </summary>
        public string ObterModeloCsvParaImportacao()
        {
            // The name is fixed, so each call overwrites the file left by the one before.
            var caminho = Path.Combine(Path.GetTempPath(), "ModeloBoletoAvulso.csv");
            File.WriteAllText(caminho, CabecalhoDoCsv + Environment.NewLine);
            return caminho;
        }

        private void PreencherCombos(List<BoletoAvulso> boletos)
        {
            var empresas = _servicoDeEmpresaLocal.ObterPor(boletos.Select(b => b.EmpresaId).Distinct().ToList());
            boletos.ForEach(b =>
            {
                var empresa = empresas.FirstOrDefault(e => e.Codigo == b.EmpresaId);
                b.StatusCombo = b.Status.GetDescription();
                // A slip whose company is not found gets an empty text; a found one reads as its
                // code, a dash and its name, such as "3 - Name".
                b.EmpresaCombo = empresa != null ? $"{empresa.Codigo} - {empresa.NomeDaEmpresa}" : string.Empty;
                b.FormaDePagamentoCombo = b.FormaDePagamento;
            });
        }
    }
}
