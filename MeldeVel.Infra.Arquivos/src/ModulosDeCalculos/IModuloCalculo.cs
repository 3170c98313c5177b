/*
 * Check-digit and due-date-factor calculations over digit strings. Optional arguments take
 * defaults when omitted: somaAlg becomes true and fatorMultiplicacaoResultado becomes 1, so a call
 * passing only a number uses those values.
 */
using System;

namespace MeldeVel.Infra.Arquivos.ModulosDeCalculos
{
	public interface IModuloCalculo
	{
		int CalculaDigitoModulo10(string numero, bool somaAlg = true);
		int CalculaDigitoModulo10FatorPesoMenos9(string numero);
		int CalculaDigitoModulo11(string numero);
		int ObterRestoDoCalculoModulo11(string numero, int fatorMultiplicacaoResultado = 1);
		int ObterRestoDoCalculoModulo11Base7(string numero, int fatorMultiplicacaoResultado = 1);
		int ObterRestoDoCalculoModulo11Reverso(string numero, int fatorMultiplicacaoResultado = 1);
		int CalculaFatorVencimento(DateTime dataVencto);
		int CalculaDigitoLinha1DoChequeModulo11(string numero);
	}
}
