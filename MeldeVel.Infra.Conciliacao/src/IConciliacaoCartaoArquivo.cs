namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	/// <summary>
	/// Reader behind ConciliacaoCartao for a fixed-layout text file.
	/// </summary>
	public interface IConciliacaoCartaoArquivo : IConciliacaoCartao
	{
	}
}
