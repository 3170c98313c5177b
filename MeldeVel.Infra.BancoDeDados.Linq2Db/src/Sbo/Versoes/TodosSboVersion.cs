using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Versoes;

/// <summary>
/// The SAP Business One version of the logged-in company, read from CINF.Version (major, two
/// digits of minor and the build: 9.3 PL14 is 930240, 10.0 FP 2008 is 1000190), once per instance.
/// </summary>
public class TodosSboVersion : Repositorio<TodosSboVersion.VersaoDoSap>, ITodosSboVersion
{
    private const int Sap91Pl04 = 910140;
    private const int Sap92Pl04 = 920140;
    private const int Sap93 = 930000;
    private const int Sap10 = 1000000;

    private readonly IEmpresaLogada _empresaLogada;
    private int? _versao;

    public TodosSboVersion(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private int Versao => _versao ??= ObterSimplesPor(_empresaLogada.CompanyDb)?.Version ?? 0;

    public bool EhSap92Pl04OuSuperior() => Versao >= Sap92Pl04;

    public bool EhVersaoIniciadaCom(string sapVersao) => Versao.ToString().StartsWith(sapVersao ?? string.Empty);

    /// <summary>
    /// Compares with a version written the way CINF keeps it; text that is not a number is never
    /// reached.
    /// </summary>
    public bool EhVersaoIgualOuSuperior(string sapVersao) => int.TryParse(sapVersao, out var versao) && Versao >= versao;

    public bool EhSap93OuSuperior() => Versao >= Sap93;

    public bool EhSap10OuSuperior() => Versao >= Sap10;

    public bool EqualOrMoreThenSap91Pl04() => Versao >= Sap91Pl04;

    [Table("CINF")]
    public class VersaoDoSap
    {
        [Column] public int Version { get; set; }
    }
}
