/*
 * A plain name-value pair for an API parameter, with a flag for credentialing.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public class ParametroApi: IParametroApi
    {
        public string Nome { get; set; }
        public string Valor { get; set; }
        public bool EhCredenciar { get; set; }
    }
}
