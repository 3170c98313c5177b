using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Parametros;

/// <summary>
/// The single payment settings record: saved through the "SALVAR" rule set of its validator,
/// inserted the first time and updated afterwards; then the user fields that its options ask for are created.
/// </summary>
public class ServicoDeParametro : IServicoDeParametro
{
    private const string RegraSalvar = "SALVAR";

    private readonly ITodosOsParametros _todosOsParametros;
    private readonly IValidator<Parametro> _validadorDeParametro;
    private readonly ITodosOsParametrosCriacaoDeCampoDeUsuario _todosOsParametrosCriacaoDeCampoDeUsuario;

    public ServicoDeParametro(ITodosOsParametros todosOsParametros, IValidator<Parametro> validadorDeParametro,
        ITodosOsParametrosCriacaoDeCampoDeUsuario todosOsParametrosCriacaoDeCampoDeUsuario)
    {
        _todosOsParametros = todosOsParametros;
        _validadorDeParametro = validadorDeParametro;
        _todosOsParametrosCriacaoDeCampoDeUsuario = todosOsParametrosCriacaoDeCampoDeUsuario;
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
    }

    public void Remover(Parametro parametro) => _todosOsParametros.Remover(parametro);
}
