using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil
{
    /// <summary>
    /// Journal-entry lines for the programs that reach SAP through the Service Layer: every read,
    /// the lines of one entry too, goes to the logged company's database (or the local company's).
    /// </summary>
    public class TodosOsLancamentoContabilLinhaDoSapSl : RepositorioDeLinhasDoLancamentoContabil
    {
        private readonly IEmpresaLogada _empresaLogada;

        public TodosOsLancamentoContabilLinhaDoSapSl(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            ITodasAsTemplateDeString todasAsTemplateDeString, MapeamentoCache mapeamentoCache)
            : base(controleDeTransacao, todasAsTemplateDeString, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }

        protected override string BancoDeDadosDaEmpresa => _empresaLogada.CompanyDb;

        // The reads by account bring reversed entries and their reversals too.
        protected override bool DeixaDeForaOsEstornos => false;

        public List<LancamentoContabilLinha> ObterPor(int transacaoId, EmpresaLocal empresaLocal = null) =>
            ExecutarComTabela(empresaLocal?.BancoDeDados ?? BancoDeDadosDaEmpresa, tabela => tabela
                .Where(l => l.TransacaoId == transacaoId)
                .OrderBy(l => l.LinhaId)
                .ToList());
    }
}
