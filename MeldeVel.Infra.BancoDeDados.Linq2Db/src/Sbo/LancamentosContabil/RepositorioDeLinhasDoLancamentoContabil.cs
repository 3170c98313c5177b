using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil
{
    /// <summary>
    /// Journal-entry lines (JDT1) read with linq2db, shared by the DI API and the Service Layer
    /// repositories: by entries, by account on reference dates (the DI API form leaving out reversed
    /// entries and the reversals themselves), and in an account period.
    /// </summary>
    public abstract class RepositorioDeLinhasDoLancamentoContabil : Repositorio<LancamentoContabilLinha>, ITodosOsLancamentoContabilLinhaDoSap
    {
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;

        protected RepositorioDeLinhasDoLancamentoContabil(IControleDeTransacao controleDeTransacao,
            ITodasAsTemplateDeString todasAsTemplateDeString, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, mapeamentoCache)
        {
            _todasAsTemplateDeString = todasAsTemplateDeString;
        }

        /// <summary>
        /// The company database the lines are read from when no local company is given.
        /// </summary>
        protected abstract string BancoDeDadosDaEmpresa { get; }

        /// <summary>
        /// Whether the reads by account and reference dates leave out reversed entries and the
        /// reversals themselves.
        /// </summary>
        protected virtual bool DeixaDeForaOsEstornos => true;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<LancamentoContabilLinha> ObterPor(List<int> transacaoIds, EmpresaLocal empresaLocal = null)
        {
            if (transacaoIds == null || !transacaoIds.Any()) return new List<LancamentoContabilLinha>();

            return ExecutarComTabela(empresaLocal?.BancoDeDados ?? BancoDeDadosDaEmpresa, tabela => tabela
                .Where(l => transacaoIds.Contains(l.TransacaoId))
                .OrderBy(l => l.TransacaoId).ThenBy(l => l.LinhaId)
                .ToList());
        }

        public List<LancamentoContabilLinha> ObterPor(string contaContabil, List<DateTime> datasContabeis, bool somenteNaoReconciliadas) =>
            ObterPor(contaContabil, datasContabeis, null, somenteNaoReconciliadas);

        /// <summary>
        /// With documents, only lines whose first reference is one of them.
        /// </summary>
        public List<LancamentoContabilLinha> ObterPor(string contaContabil, List<DateTime> datasContabeis, string[] documentos, bool somenteNaoReconciliadas)
        {
            var datas = datasContabeis.Select(d => d.Date).Distinct().ToList();
            var comDocumentos = documentos != null && documentos.Any();
            var documentosDeReferencia = documentos ?? new string[0];
            var semEstornos = DeixaDeForaOsEstornos;

            return Executar(BancoDeDadosDaEmpresa, db =>
            {
                var lancamentos = ObterTabela<LancamentoContabil>(db);
                var query =
                    from linha in ObterTabela(db)
                    join lancamento in lancamentos on linha.TransacaoId equals lancamento.TransacaoId
                    where linha.ContaContabil == contaContabil
                          && datas.Contains(linha.DataReferencia)
                          && (!semEstornos || (lancamento.TransacaoEstorno == 0
                              && !lancamentos.Any(estorno => estorno.TransacaoEstorno == lancamento.TransacaoId)))
                          && (!somenteNaoReconciliadas || linha.ExtratoCodigo == 0)
                          && (!comDocumentos || documentosDeReferencia.Contains(linha.Referencia1))
                    orderby linha.TransacaoId, linha.LinhaId
                    select linha;

                return query.ToList();
            });
        }

        /// <summary>
        /// Lines of the accounts posted after the start date, up to and including the end date.
        /// </summary>
        public List<LancamentoContabilLinha> ObterPor(List<string> contasContabeis, DateTime dataInicial, DateTime dataFinal)
        {
            return ExecutarComTabela(BancoDeDadosDaEmpresa, tabela => tabela
                .Where(l => contasContabeis.Contains(l.ContaContabil) && l.DataReferencia > dataInicial && l.DataReferencia <= dataFinal)
                .OrderBy(l => l.TransacaoId).ThenBy(l => l.LinhaId)
                .ToList());
        }

        public LancamentoContabilLinha ObterComCampoDeUsuario(EmpresaLocal empresaLocal, int transacaoId, int linhaId, params string[] camposDeUsuario)
        {
            return Executar(empresaLocal?.BancoDeDados ?? BancoDeDadosDaEmpresa, db =>
            {
                var linhas = ObterTabela(db).Where(l => l.TransacaoId == transacaoId && l.LinhaId == linhaId).ToList();
                return linhas.ComCamposDeUsuarios(db, new[] { "TransId", "Line_ID" }, camposDeUsuario, _todasAsTemplateDeString)
                    .FirstOrDefault();
            });
        }
    }
}
