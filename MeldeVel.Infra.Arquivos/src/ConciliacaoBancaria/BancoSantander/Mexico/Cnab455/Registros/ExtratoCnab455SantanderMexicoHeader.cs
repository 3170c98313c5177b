namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoSantander.Mexico.Cnab455.Registros
{
	using FileHelpers;

	/// <summary>
	/// Classe que utilizo para carregar a linha do Header que não existe no arquivo.
	/// Almeno que seja adicionado o Header ao arquivo invés de carregar a struct vazia
	/// </summary>
	[DelimitedRecord(",")]
	public class ExtratoCnab455SantanderMexicoHeader
	{
		/// <summary>
		/// This type is a placeholder for the header line. The file itself carries no header.
		/// </summary>
		public string LinhaEmBranco;
	}
}
