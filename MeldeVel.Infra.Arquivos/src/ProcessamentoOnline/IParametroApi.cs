/*
 * A read-only name and value API parameter, plus an EhCredenciar flag.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public interface IParametroApi
    {
        string Nome { get; }
        string Valor { get; }
        bool EhCredenciar { get; }
    }
}
