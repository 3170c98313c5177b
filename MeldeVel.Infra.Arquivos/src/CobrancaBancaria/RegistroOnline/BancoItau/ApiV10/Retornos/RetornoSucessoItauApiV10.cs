namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.ApiV10.Retornos
{
    /// <summary>
    /// Registration reply; the bank's nosso_numero replaces the local one.
    /// </summary>
    public class RetornoSucessoItauApiV10
    {
        public string nosso_numero { get; set; }
    }
}
