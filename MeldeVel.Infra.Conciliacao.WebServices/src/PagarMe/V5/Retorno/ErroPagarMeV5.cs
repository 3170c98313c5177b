namespace MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao.PagarMe.V5.Retorno
{
    /// <summary>
    /// One error of an error answer.
    /// </summary>
    public class ErroPagarMeV5
    {
        public string message { get; set; }
    }
}
