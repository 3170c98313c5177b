/*
 * Declares one read of ContaDeteminacaoRazaoSap for the last period, with an optional
 * bancoDeDados.
 */
namespace MeldeVel.Dominio.Sbo.ContasContabils
{
    public interface ITodasAsContaDeteminacaoRazaoSap
    {
        ContaDeteminacaoRazaoSap ObterUltimoPeriodo(string bancoDeDados = null);
    }
}
