namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBradesco.LinkPagamentoPagarMeV5.Retornos
{
    public class RetornoErroPagarmeLinkPagamento
    {
    }
}
