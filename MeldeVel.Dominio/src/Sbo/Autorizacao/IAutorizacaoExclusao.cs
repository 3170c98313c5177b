/*
 * Declares one void call with no arguments, so any condition it checks must come from the
 * implementation's own state.
 */
namespace MeldeVel.Dominio.Sbo.Autorizacao
{
    public interface IAutorizacaoExclusao
    {
        void ExcluirAutorizacaoSeNecessario();
    }
}
