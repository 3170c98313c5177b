// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI.Helpers
{
    /// <summary>
    /// What a progress window shows of a step.
    /// </summary>
    public class ProgressoInfo
    {
        public ProgressoInfo(string titulo, string mensagem)
        {
            Titulo = titulo;
            Mensagem = mensagem;
        }

        public string Titulo { get; }
        public string Mensagem { get; }
    }
}
