/*
 * Loads cheque rows by code from one database and adds the requested user fields to them. The
 * database is the local company's BancoDeDados when it is non-empty, else the logged company's
 * CompanyDb. The single-code overload wraps its code in a list and takes the first result, so both
 * paths share one query and one user-field step.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Cheques;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Cheques;

/// <summary>
/// The cheques of the SAP incoming payments (RCT1) with the user fields asked for, in the database of
/// the local company when it has one, else in the logged-in company's.
/// </summary>
public class TodosOsSboCheque : Repositorio<SboCheque>, ITodosOsSboCheque
{
    private readonly IEmpresaLogada _empresaLogada;
    /// <summary>
    /// Passed on to ComCamposDeUsuarios together with the open connection.
    /// </summary>
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;

    public TodosOsSboCheque(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        ITodasAsTemplateDeString todasAsTemplateDeString, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _todasAsTemplateDeString = todasAsTemplateDeString;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// Returns null when no cheque has that code, through FirstOrDefault.
    /// </summary>
    public SboCheque ObterComCampoDeUsuario(IEmpresaLocal empresaLocal, int codigoCheque, params string[] camposDeUsuario) =>
        ObterComCampoDeUsuario(empresaLocal, new List<int> { codigoCheque }, camposDeUsuario).FirstOrDefault();

    public List<SboCheque> ObterComCampoDeUsuario(IEmpresaLocal empresaLocal, List<int> codigosCheque, params string[] camposDeUsuario)
    {
        // IsNullOrEmpty, unlike the ?? used by the other repositories, also sends an empty
        // BancoDeDados to the logged company.
        var bancoDeDados = string.IsNullOrEmpty(empresaLocal?.BancoDeDados) ? _empresaLogada.CompanyDb : empresaLocal.BancoDeDados;
        // ToList runs the code filter first; ComCamposDeUsuarios then works on the loaded list
        // inside the same Executar call and with the same db, given the column name CheckAbs and
        // the requested fields.
        return Executar(bancoDeDados, db =>
            ObterTabela(db).Where(c => codigosCheque.Contains(c.Codigo)).ToList()
                .ComCamposDeUsuarios(db, new[] { "CheckAbs" }, camposDeUsuario, _todasAsTemplateDeString));
    }
}
