/*
 * Extension helpers for CPF/CNPJ text and Pix links. The formatting methods pick the CNPJ or CPF
 * cleaner by inscription type, and ObterTipoInscricao infers that type from the digit count.
 * ObterChavePix finds a fixed marker in a link and cuts out the key using a two-digit length that
 * follows the marker.
 */
using System;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Extensoes
{
	/// <summary>
	/// Classe de extensões do projeto arquivos
	/// </summary>
	/// <remarks>
	/// Veja as novas extensões da classe <see cref="string"/> no projeto: <see cref="MeldeVel.Infra.Tipos.Extensoes.ExtensoesDeString"/>
	/// </remarks>
	public static class Extensoes
	{
		public static string FormatarInscricaoCnpjCpf(this int tipoInscricao, string inscricaoCnpjCpf)
		{
			// The int is cast without a range check, so any value other than Cnpj's takes the CPF
			// path.
			EnumTipoDeInscricaoGenerico tipo = (EnumTipoDeInscricaoGenerico)tipoInscricao;

			return FormatarInscricaoCnpjCpf(tipo, inscricaoCnpjCpf);
		}

		public static string FormatarInscricaoCnpjCpf(this EnumTipoDeInscricaoGenerico tipoInscricao, string inscricaoCnpjCpf)
		{
			return tipoInscricao == EnumTipoDeInscricaoGenerico.Cnpj
				? inscricaoCnpjCpf?.Trim().LimparCnpj()
				: inscricaoCnpjCpf?.Trim().LimparCpf();
		}

		public static EnumTipoDeInscricaoGenerico ObterTipoInscricao(this string cnpjCpf)
		{
			// Eleven or fewer digits, including null or empty text, count as CPF; a value with 14
			// digits counts as CNPJ.
			return (cnpjCpf?.Trim().RemovaSimbolos().SomenteNumeros().Length ?? 0) <= 11
				   ? EnumTipoDeInscricaoGenerico.Cpf
				   : EnumTipoDeInscricaoGenerico.Cnpj;
		}

		public static string ObterChavePix(this string linkUrlPix)
		{
			var indicePrefixoPagadorPix = linkUrlPix.EmMaiusculo().IndexOf("BR.GOV.BCB.PIX");

			if (indicePrefixoPagadorPix < 0)
				return linkUrlPix;

			// Four characters follow the marker: the last two give the key length, and the key
			// starts right after them. For example, if they are 0115, the key is the next 15
			// characters.
			var comprimentoDaChavePix = ObterTamanhoChavePix(linkUrlPix, "BR.GOV.BCB.PIX", 4,
				indicePrefixoPagadorPix);
			var indiceDaChavePix = indicePrefixoPagadorPix + "BR.GOV.BCB.PIX".Length + 4;
			var chavePix = linkUrlPix.Substring(indiceDaChavePix, comprimentoDaChavePix.To<int>());

			return chavePix;
		}

		private static string ObterTamanhoChavePix(string linkUrlPix, string prefixoUrlPix, int segmentoCampoPix,
										int indicePrefixo)
		{
			var strTamanhoChavePix = linkUrlPix.Substring(indicePrefixo + prefixoUrlPix.Length, segmentoCampoPix);
			var tamanhoChavePix = strTamanhoChavePix.Substring(2, 2);

			if (!tamanhoChavePix.EhSomenteNumeros())
				throw new Exception("Não foi possível localizar a posição da chave Pix na URL informada.");

			return tamanhoChavePix;
		}
	}
}
