/*
 * Detects which reconciliation layout a file uses, given either its full path or its name together
 * with a content stream.
 */
using System.IO;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public interface IConciliacaoDeCartaoIdentificaLayout
	{
		ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeELocalDoArquivo);
		ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeDoArquivo, Stream conteudo);
	}
}
