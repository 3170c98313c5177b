/*
 * Service contract for Arquivo records and file paths: Exportar defaults to a null path with
 * removeSeExiste and usarIdAoCriar both true and returns a string, and Salvar returns an int.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Arquivos
{
    public interface IServicoDeArquivo
    {
        string Exportar(Arquivo arquivo, string caminho = null, bool removeSeExiste = true, bool usarIdAoCriar = true);

        Arquivo LerArquivo(string caminho);

        Arquivo ObterPor(int id);

        List<Arquivo> ObterTodosPor(List<int> ids);

        List<Arquivo> ObterTodos();

        void Remover(Arquivo arquivo);

        int Salvar(Arquivo arquivo);

        void DeletarArquivo(string caminho);
    }
}
