using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// The remittances of card sales to E-Extrato: stored with their lines, and their file
    /// generated and kept.
    /// </summary>
    public interface IServicoRemessaEExtrato
    {
        RemessaEExtrato ObterPor(int id);
        List<RemessaEExtrato> ObterPor(params IFiltroRemessaEExtrato[] filtros);
        int Incluir(RemessaEExtrato remessa);
        void Remover(RemessaEExtrato remessa);

        /// <summary>
        /// Writes the remittance's file to the path, stores it with the remittance and marks the
        /// remittance Gerado; returns the path.
        /// </summary>
        string GerarArquivo(RemessaEExtrato remessa, string caminhoDoArquivo);
    }
}
