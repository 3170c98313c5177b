namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	/// <summary>
	/// Reader behind ConciliacaoCartao for the acquirer's web service (SOAP or REST).
	/// </summary>
	public interface IConciliacaoCartaoWebService : IConciliacaoCartao
	{
	}
}
