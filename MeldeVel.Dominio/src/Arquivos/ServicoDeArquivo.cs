using System.Collections.Generic;

namespace MeldeVel.Dominio.Arquivos
{
    /// <summary>
    /// Stored files, handed on to their repository, which also writes them to and reads them from
    /// disk.
    /// </summary>
    public class ServicoDeArquivo : IServicoDeArquivo
    {
        private readonly ITodosOsArquivo _todosOsArquivo;

        public ServicoDeArquivo(ITodosOsArquivo todosOsArquivo)
        {
            _todosOsArquivo = todosOsArquivo;
        }

        public string Exportar(Arquivo arquivo, string caminho = null, bool removeSeExiste = true, bool usarIdAoCriar = true) =>
            _todosOsArquivo.Exportar(arquivo, caminho, removeSeExiste, usarIdAoCriar);

        public Arquivo LerArquivo(string caminho) => _todosOsArquivo.LerArquivo(caminho);

        public Arquivo ObterPor(int id) => _todosOsArquivo.ObterPor(id);

        public List<Arquivo> ObterTodosPor(List<int> ids) => _todosOsArquivo.ObterTodosPor(ids);

        public List<Arquivo> ObterTodos() => _todosOsArquivo.ObterTodos();

        public void Remover(Arquivo arquivo) => _todosOsArquivo.Remover(arquivo);

        /// <summary>
        /// Inserts a new file (id 0) and returns its id; an existing one is updated.
        /// </summary>
        public int Salvar(Arquivo arquivo)
        {
            if (arquivo.Id == 0)
                arquivo.Id = _todosOsArquivo.Incluir(arquivo);
            else
                _todosOsArquivo.Atualizar(arquivo);

            return arquivo.Id;
        }

        public void DeletarArquivo(string caminho) => _todosOsArquivo.DeletarArquivo(caminho);
    }
}
