using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Filtros;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato
{
    /// <summary>
    /// Remittances to E-Extrato and their files. Generating a file stores it, links it to the
    /// remittance and marks it Gerado in memory; Atualizar saves that.
    /// </summary>
    public interface ITodasAsRemessaEExtrato
    {
        RemessaEExtrato ObterPor(int id);
        List<RemessaEExtrato> ObterPor(params IFiltroRemessaEExtrato[] filtros);
        int Incluir(RemessaEExtrato remessa);
        void Atualizar(RemessaEExtrato remessa);
        void Remover(int id);
        string GerarArquivo(RemessaEExtrato remessa, string caminhoDoArquivo);
        ArquivoCobranca GerarArquivoEmMemoria(RemessaEExtrato remessa, string nomeDoArquivo);
        string SalvarArquivo(RemessaEExtrato remessa, string caminhoDoArquivo);
    }
}
