/*
 * File-system service contract for remittance and return files: finding, reading, writing, moving,
 * comparing, copying and removing files, plus path helpers.
 */
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.Arquivos.Arquivos
{
    public enum EnumTipoDeArquivo
    {
        /// <summary>
        /// Retorno takes 2 implicitly from Remessa = 1; inserting a member between them would shift
        /// its value.
        /// </summary>
        Remessa = 1,
        Retorno
    }
    public interface IServicoDeInfraArquivo
    {
        string[] BuscarArquivos(string caminho, string filtros = null, int limiteDeLinhas = 0);
        string[] BuscarArquivosPorPadrao(string caminho, string padrao);
        byte[] LerArquivo(string caminho);
        /// <summary>
        /// With a null second argument, the three overloads are ambiguous to the compiler, so
        /// callers must cast null to string, byte[] or List&lt;string&gt;.
        /// </summary>
        string EscreverArquivo(string arquivo, string conteudo);
        string EscreverArquivo(string arquivo, byte[] conteudo);
        string EscreverArquivo(string arquivo, List<string> linhasDoArquivo);
        string Combinar(string caminho1, string caminho2);
        string CombinarComAnoMesDia(string caminho);
        string CombinarComCaminhoTemporario(string nomeDoArquivo);
        string ObterNomeDoArquivo(string arquivo);
        string ObterExtensaoDoArquivo(string arquivo);
        string ObterDiretorioDoArquivo(string arquivo);
        void MoverPara(string arquivo, string destino);
        void MoverParaImportados(string arquivo);
        void MoverParaProcessados(string arquivo);
        void MoverParaErros(string arquivoOrigem);
        bool VerificaSeOArquivoExiste(string arquivo);
        bool VerificaSeOsArquivosSaoIguais(string arquivo1, string arquivo2);
        string ObterHashCodeDoArquivo(string arquivo);
        bool VerificaSeODiretorioExiste(string camimho);
        void Remover(string caminho);
        FileInfo ObterInformacaoArquivo(string caminho);
        /// <summary>
        /// The two CopiarArquivo overloads put the destination in different positions: first here,
        /// and second (after the source) in the overload below.
        /// </summary>
        void CopiarArquivo(string caminhoDestino, byte[] conteudo);
        string CopiarArquivo(string caminhoOrigem, string caminhoDestino, string novoNome = null);
    }
}
