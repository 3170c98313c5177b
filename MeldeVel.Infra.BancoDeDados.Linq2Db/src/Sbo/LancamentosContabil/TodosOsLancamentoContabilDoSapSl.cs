/*
 * Journal-entry repository for the Service Layer path, overriding the base SAP repository's single
 * read and its writes. A single read takes the header from the base list read and the lines from
 * the Service Layer line repository. Incluir, Atualizar and Cancelar build dictionaries with
 * ObterCorpo and ObterLinha and send them as POST, PATCH or Cancel requests. Every request is
 * awaited with Wait. Inclusion bodies carry fixed defaults that update bodies leave out.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil
{
    /// <summary>
    /// Journal entries for the programs that reach SAP through the Service Layer: reads go to the
    /// company's database (or the local company's) through linq2db, writes to the Service Layer
    /// "JournalEntries" entity (POST to add, PATCH JournalEntries(id) to update, its Cancel action).
    /// </summary>
    public class TodosOsLancamentoContabilDoSapSl : TodosOsLancamentoContabilDoSap
    {
        /// <summary>
        /// Memo limit for SAP 10 or later; the older limit below applies otherwise.
        /// </summary>
        private const int LimiteDoHistoricoSap10 = 254;
        private const int LimiteDoHistoricoAnteriorAoSap10 = 50;
        /// <summary>
        /// SAP's false indicator, used for every switch that is sent fixed.
        /// </summary>
        private const string Nao = "tNO";
        private readonly IServiceLayerApi _serviceLayerApi;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly TodosOsLancamentoContabilLinhaDoSapSl _todosOsLancamentoContabilLinhaDoSapSl;

        public TodosOsLancamentoContabilDoSapSl(IEmpresaDoSapConectada empresaDoSapConectada, IControleDeTransacao controleDeTransacao,
            IUsuarioConectado usuarioConectado, ConversaoDeLancamentoContabilEmXml conversaoDeLancamentoContabilEmXml,
            ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, TodosOsLancamentoContabilLinhaDoSap todosOsLancamentoContabilLinhaDoSap,
            ITodasAsTemplateDeString todasAsTemplateDeString, ITodosSboVersion todasAsVersoesDoSap, MapeamentoCache mapeamentoCache,
            IServiceLayerApi serviceLayerApi, TodosOsLancamentoContabilLinhaDoSapSl todosOsLancamentoContabilLinhaDoSapSl)
            : base(empresaDoSapConectada, controleDeTransacao, usuarioConectado, conversaoDeLancamentoContabilEmXml, tiposDeConexaoComBancoDeDados,
                todosOsLancamentoContabilLinhaDoSap, todasAsTemplateDeString, todasAsVersoesDoSap, mapeamentoCache)
        {
            _serviceLayerApi = serviceLayerApi;
            _todosSboVersion = todasAsVersoesDoSap;
            _todosOsLancamentoContabilLinhaDoSapSl = todosOsLancamentoContabilLinhaDoSapSl;
        }

        /// <summary>
        /// When the entry is missing or comLinhas is false, the header is returned as read, with no
        /// lines loaded.
        /// </summary>
        public override LancamentoContabil ObterPor(int transacaoId, bool comLinhas = true, EmpresaLocal empresaLocal = null)
        {
            var lancamento = ObterPor(new List<int> { transacaoId }, empresaLocal).FirstOrDefault();
            if (lancamento == null || !comLinhas)
                return lancamento;
            lancamento.Linhas = _todosOsLancamentoContabilLinhaDoSapSl.ObterPor(transacaoId, empresaLocal);
            return lancamento;
        }

        /// <summary>
        /// Adds the entry and returns the JdtNum SAP gives it. The memo is cut to SAP's limit on the
        /// entry itself (254 characters from version 10 on, 50 before).
        /// </summary>
        public override int Incluir(LancamentoContabil lancamento, EmpresaLocal empresaLocal = null)
        {
            // The cut changes the caller's object, so after the call its Historico holds the
            // shortened text; for example, 80 characters become 50 before SAP 10.
            var limite = _todosSboVersion.EhSap10OuSuperior() ? LimiteDoHistoricoSap10 : LimiteDoHistoricoAnteriorAoSap10;
            if (lancamento.Historico?.Length > limite)
                lancamento.Historico = lancamento.Historico.Substring(0, limite);

            // The inclusion body carries the fixed defaults; the new number comes from the POST
            // answer's JdtNum.
            var corpo = ObterCorpo(lancamento, false);
            var resultado = _serviceLayerApi.ObterServiceLayer().Request("JournalEntries").PostAsync<LancamentoContabilSl>(corpo);
            resultado.Wait();
            return resultado.Result.JdtNum;
        }

        public override void Atualizar(LancamentoContabil lancamento, LancamentoContabil lancamentoDoBanco, EmpresaLocal empresaLocal = null)
        {
            // The PATCH body omits the inclusion-only fields, so they are never sent on an update.
            _serviceLayerApi.ObterServiceLayer().Request($"JournalEntries({lancamento.TransacaoId})").PatchAsync(ObterCorpo(lancamento, true)).Wait();
        }

        public override void Cancelar(LancamentoContabil lancamento, EmpresaLocal empresaLocal = null)
        {
            // The Cancel action is POSTed with no body; the entry is addressed only by its
            // transaction id.
            _serviceLayerApi.ObterServiceLayer().Request($"JournalEntries({lancamento.TransacaoId})/Cancel").PostAsync().Wait();
        }

        /// <summary>
        /// The fields of ConversaoDeLancamentoContabilEmXml: the fixed ones of an inclusion
        /// (StampTax, ECDPostingType, ...) are left out of an update; the lines go only when the
        /// entry has some, and a line's cash-flow item only when it names one.
        /// </summary>
        private static Dictionary<string, object> ObterCorpo(LancamentoContabil lancamento, bool ehAtualizacao)
        {
            // JdtNum and every listed field go in both kinds of body; dates are sent as day-only
            // text and AutoVAT is always tNO.
            var corpo = new Dictionary<string, object>
            {
                ["JdtNum"] = lancamento.TransacaoId,
                ["ReferenceDate"] = lancamento.DataReferencia.ToString("yyyy-MM-dd"),
                ["Memo"] = lancamento.Historico,
                ["TaxDate"] = lancamento.DataDocumento.ToString("yyyy-MM-dd"),
                ["DueDate"] = lancamento.DataVencimento.ToString("yyyy-MM-dd"),
                ["ProjectCode"] = lancamento.Projeto,
                ["Reference"] = lancamento.Ref1Lancamento,
                ["TransactionCode"] = lancamento.CodigoTransacao,
                ["AutoVAT"] = Nao
            };
            // Only a positive attachment id is sent.
            if (lancamento.AnexoId > 0)
                corpo["AttachmentEntry"] = lancamento.AnexoId;
            // User fields are copied after the fixed fields, so a user field with the same key
            // overwrites one of them.
            AdicionarCamposDeUsuario(corpo, lancamento.CamposDeUsuario);

            // Inclusion defaults are written after the user fields, so they win over a user field
            // of the same name.
            if (!ehAtualizacao)
            {
                corpo["StampTax"] = Nao;
                corpo["UseAutoStorno"] = Nao;
                corpo["ReportEU"] = Nao;
                corpo["Report347"] = Nao;
                corpo["BlockDunningLetter"] = Nao;
                corpo["AutomaticWT"] = Nao;
                corpo["ECDPostingType"] = "edpt_Normal";
            }

            // A null line list counts as empty; lines are ordered by transaction then line id.
            // With no lines, the JournalEntryLines key is left out entirely.
            var linhas = (lancamento.Linhas ?? new List<LancamentoContabilLinha>())
                .OrderBy(l => l.TransacaoId).ThenBy(l => l.LinhaId).ToList();
            if (linhas.Any())
                corpo["JournalEntryLines"] = linhas.Select(linha => ObterLinha(linha, ehAtualizacao)).ToList();
            return corpo;
        }

        private static Dictionary<string, object> ObterLinha(LancamentoContabilLinha linha, bool ehAtualizacao)
        {
            var linhaSl = new Dictionary<string, object>
            {
                ["Line_ID"] = linha.LinhaId,
                ["AccountCode"] = linha.ContaContabil,
                ["ShortName"] = linha.ParceiroCodigo,
                ["ContraAccount"] = linha.ContaContrapartida,
                ["Debit"] = linha.ValorDebito,
                ["Credit"] = linha.ValorCredito,
                ["DueDate"] = linha.DataVencimento.ToString("yyyy-MM-dd"),
                ["ReferenceDate1"] = linha.DataReferencia.ToString("yyyy-MM-dd"),
                ["TaxDate"] = linha.DataLancamento.ToString("yyyy-MM-dd"),
                ["LineMemo"] = linha.Historico,
                ["ProjectCode"] = linha.Projeto,
                ["CostingCode"] = linha.CentroDeCusto,
                ["CostingCode2"] = linha.CentroDeCusto2,
                ["CostingCode3"] = linha.CentroDeCusto3,
                ["CostingCode4"] = linha.CentroDeCusto4,
                ["CostingCode5"] = linha.CentroDeCusto5
            };
            // The branch (BPLID) is sent only when FilialId is positive.
            if (linha.FilialId > 0)
                linhaSl["BPLID"] = linha.FilialId;
            // Copied after the fixed line fields, so a user field of the same name replaces the
            // value set above.
            AdicionarCamposDeUsuario(linhaSl, linha.CamposDeUsuario);
            // A positive cash-flow item becomes a single assignment naming that item.
            if (linha.ItemDeFormularioPadrao > 0)
                linhaSl["CashFlowAssignments"] = new List<object> { new { CashFlowLineItemID = linha.ItemDeFormularioPadrao } };

            // Inclusion-only line defaults, left out of updates so an update does not resend them.
            if (!ehAtualizacao)
            {
                linhaSl["WTLiable"] = Nao;
                linhaSl["VatLine"] = Nao;
                linhaSl["TaxPostAccount"] = "tpa_Default";
            }
            return linhaSl;
        }

        /// <summary>
        /// A null dictionary adds nothing; each key is set by assignment, so it replaces any field
        /// already in the body.
        /// </summary>
        private static void AdicionarCamposDeUsuario(Dictionary<string, object> corpo, Dictionary<string, object> camposDeUsuario)
        {
            foreach (var campo in camposDeUsuario ?? new Dictionary<string, object>())
                corpo[campo.Key] = campo.Value;
        }

        /// <summary>
        /// Only JdtNum is read from the POST answer.
        /// </summary>
        private sealed class LancamentoContabilSl
        {
            public int JdtNum { get; set; }
        }
    }
}
