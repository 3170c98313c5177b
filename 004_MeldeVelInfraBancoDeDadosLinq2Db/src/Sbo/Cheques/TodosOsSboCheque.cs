using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Cheques;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Cheques;

/// <summary>
/// The cheques of the SAP incoming payments (RCT1) with the user fields asked for, in the given
/// company's database.
/// </summary>
public class TodosOsSboCheque : Repositorio<SboCheque>, ITodosOsSboCheque
{
    private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;

    public TodosOsSboCheque(IControleDeTransacao controleDeTransacao, ITodasAsTemplateDeString todasAsTemplateDeString, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _todasAsTemplateDeString = todasAsTemplateDeString;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public SboCheque ObterComCampoDeUsuario(IEmpresaLocal empresaDoSap, int codigoCheque, params string[] camposDeUsuario) =>
        ObterComCampoDeUsuario(empresaDoSap, new List<int> { codigoCheque }, camposDeUsuario).FirstOrDefault();

    public List<SboCheque> ObterComCampoDeUsuario(IEmpresaLocal empresaDoSap, List<int> codigosCheque, params string[] camposDeUsuario)
    {
        return Executar(empresaDoSap.BancoDeDados, db =>
            ObterTabela(db).Where(c => codigosCheque.Contains(c.Codigo)).ToList()
                .ComCamposDeUsuarios(db, new[] { "CheckAbs" }, camposDeUsuario, _todasAsTemplateDeString));
    }
}
