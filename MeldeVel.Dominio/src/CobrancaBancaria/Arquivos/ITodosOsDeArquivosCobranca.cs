/*
 * Repository for ArquivoCobranca: lookups by code, for all records, or for a list of ids; Incluir
 * returns an int; Remover accepts an entity, a single int or a list of ids; Exportar requires path
 * and removeSeExiste.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Arquivos
{
    public interface ITodosOsDeArquivosCobranca
    {
        ArquivoCobranca ObterPor(int codigo);

        List<ArquivoCobranca> ObterTodos();

        List<ArquivoCobranca> ObterTodosPor(List<int> arquivosIds);

        int Incluir(ArquivoCobranca arquivoCobranca);

        void Remover(ArquivoCobranca arquivoCobranca);

        void Remover(int arquivo);

        void Atualizar(ArquivoCobranca arquivoCobranca);

        string Exportar(ArquivoCobranca arquivoCobranca, string caminho, bool removeSeExiste, bool usarIdAoCriar = true);

        ArquivoCobranca LerArquivo(string caminho);

        void Remover(List<int> arquivosIds);
    }
}
