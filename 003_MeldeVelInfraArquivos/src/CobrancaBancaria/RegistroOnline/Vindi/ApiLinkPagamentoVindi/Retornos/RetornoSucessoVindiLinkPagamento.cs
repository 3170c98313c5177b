namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Vindi.ApiLinkPagamentoVindi.Retornos
{
    public class RetornoSucessoVindiLinkPagamento
    {
    }
}
