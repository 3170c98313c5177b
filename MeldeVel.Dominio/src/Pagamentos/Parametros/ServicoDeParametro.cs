using FluentValidation;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace MeldeVel.Dominio.Pagamentos.Parametros;

/// <summary>
/// The single payment settings record: saved through the "SALVAR" rule set of its validator,
/// inserted the first time and updated afterwards; then the user fields that its options ask for are created,
/// and the purchase documents' cost-centre fields, which the payables query always reads.
/// </summary>
public class ServicoDeParametro : IServicoDeParametro
{
    private const string RegraSalvar = "SALVAR";

    private readonly ITodosOsParametros _todosOsParametros;
    private readonly IValidator<Parametro> _validadorDeParametro;
    private readonly ITodosOsParametrosCriacaoDeCampoDeUsuario _todosOsParametrosCriacaoDeCampoDeUsuario;
    private readonly ICriarCampoCentrosDeCustoSbo _criarCampoCentrosDeCustoSbo;

    public ServicoDeParametro(ITodosOsParametros todosOsParametros, IValidator<Parametro> validadorDeParametro,
        ITodosOsParametrosCriacaoDeCampoDeUsuario todosOsParametrosCriacaoDeCampoDeUsuario, ICriarCampoCentrosDeCustoSbo criarCampoCentrosDeCustoSbo)
    {
        _todosOsParametros = todosOsParametros;
        _validadorDeParametro = validadorDeParametro;
        _todosOsParametrosCriacaoDeCampoDeUsuario = todosOsParametrosCriacaoDeCampoDeUsuario;
        _criarCampoCentrosDeCustoSbo = criarCampoCentrosDeCustoSbo;
    }

    public Parametro Obter() => _todosOsParametros.Obter();

    public void Salvar(Parametro parametro)
    {
        _validadorDeParametro.Validate(parametro, opcoes => opcoes.IncludeRuleSets(RegraSalvar).ThrowOnFailures());

        if (parametro.Id == 0)
            _todosOsParametros.Incluir(parametro);
        else
            _todosOsParametros.Atualizar(parametro);
        _todosOsParametrosCriacaoDeCampoDeUsuario.CriarCamposDeUsuario(parametro);
        _criarCampoCentrosDeCustoSbo.CriarCampoComConusltaCentrosDeCustoSbo();
    }

    public void Remover(Parametro parametro) => _todosOsParametros.Remover(parametro);
}
