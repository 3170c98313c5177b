/*
 * Protest instruction kinds numbered from 1, so the zero default names no member.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum TipoInstrucaoProtestoEnum
	{
		ProtestarDiasCorridos = 1,
		ProtestarDiasUteis = 2,
		NaoProtestar = 3
	}
}
