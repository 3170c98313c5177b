/*
 * Service contract for billing files with the same Exportar defaults as the general file service,
 * a null path with removeSeExiste and usarIdAoCriar true; Remover works by entity or by id, and
 * Salvar returns an int.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Arquivos
{
    public interface IServicoDeArquivoCobranca
    {
        string Exportar(ArquivoCobranca arquivoCobranca, string caminho = null, bool removeSeExiste = true, bool usarIdAoCriar = true);

        ArquivoCobranca LerArquivo(string caminho);

        ArquivoCobranca ObterPor(int id);

        List<ArquivoCobranca> ObterTodos();

        void Remover(ArquivoCobranca arquivoCobranca);

        void Remover(int arquivoId);

        int Salvar(ArquivoCobranca arquivoCobranca);
    }
}
