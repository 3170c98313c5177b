/*
 * Repository contract for Arquivo with three Remover overloads, taking an entity, a single int or
 * a list of ids, and an Exportar that requires path and removeSeExiste, unlike the service's
 * defaults.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Arquivos
{
    public interface ITodosOsArquivo
    {
        Arquivo ObterPor(int id);

        List<Arquivo> ObterTodos();

        List<Arquivo> ObterTodosPor(List<int> ids);

        int Incluir(Arquivo arquivoCobranca);

        void Remover(Arquivo arquivoCobranca);

        void Remover(int arquivo);

        void Atualizar(Arquivo arquivoCobranca);

        string Exportar(Arquivo arquivo, string caminho, bool removeSeExiste, bool usarIdAoCriar = true);

        Arquivo LerArquivo(string caminho);

        void Remover(List<int> arquivosIds);

        void DeletarArquivo(string caminho);
    }
}
