/*
 * Same layout-detection contract as the text-file one, declared separately for JSON files, taking
 * a path or a name plus a stream.
 */
using System.IO;

namespace MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao
{
	public interface IConciliacaoDeCartaoIdentificaLayoutJson
	{
		ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeELocalDoArquivo);
		ILayoutDeConciliacaoDeCartao IdentiLayoutDeConciliacaoDeCartao(string nomeDoArquivo, Stream conteudo);

	}
}
