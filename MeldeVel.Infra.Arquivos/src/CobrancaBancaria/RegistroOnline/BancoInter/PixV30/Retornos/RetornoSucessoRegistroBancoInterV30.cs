namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoInter.PixV30.Retornos
{
    /// <summary>
    /// Registration reply: only the request code, used as the key of later calls.
    /// </summary>
    public class RetornoSucessoRegistroBancoInterV30
    {
        public string codigoSolicitacao { get; set; }
    }
}
