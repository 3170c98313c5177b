namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	/// <summary>
	/// Reader behind ConciliacaoCartao for a JSON file.
	/// </summary>
	public interface IConciliacaoCartaoArquivoJson : IConciliacaoCartao
	{
	}
}
