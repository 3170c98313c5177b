/*
 * Carries an error code and its text description as two plain settable string properties.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BeldeLor.ExtratoV10.Retorno
{
    public class ErroTokenBeldeLorExtratoApiV1
    {
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
