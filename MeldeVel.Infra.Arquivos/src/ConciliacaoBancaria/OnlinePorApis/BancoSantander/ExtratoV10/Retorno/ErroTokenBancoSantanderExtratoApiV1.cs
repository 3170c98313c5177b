/*
 * Plain holder for a token error reply: two settable strings and no logic or checks.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoSantander.ExtratoV10.Retorno
{
    public class ErroTokenBancoSantanderExtratoApiV1
    {
        public string error { get; set; }
        public string error_description { get; set; }
    }
}
