/*
 * Domain service for stored billing files that passes each call to the ITodosOsDeArquivosCobranca
 * repository given in the constructor. Only two methods add logic of their own: Exportar fills in
 * the system temp folder when no path is given, and Salvar chooses between insert and update by
 * first looking the file up by its Codigo.
 */
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Dominio.CobrancaBancaria.Arquivos
{
    public class ServicoDeArquivoCobranca : IServicoDeArquivoCobranca
    {
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;

        public ServicoDeArquivoCobranca(ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca)
        {
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
        }

        public string Exportar(ArquivoCobranca arquivoCobranca, string caminho = null, bool removeSeExiste = true, bool usarIdAoCriar = true)
        {
            // Both null and empty paths fall back to Path.GetTempPath().
            if (string.IsNullOrEmpty(caminho))
                caminho = Path.GetTempPath();

            return _todosOsDeArquivosCobranca.Exportar(arquivoCobranca, caminho, removeSeExiste, usarIdAoCriar);
        }

        public ArquivoCobranca LerArquivo(string caminho)
        {
            return _todosOsDeArquivosCobranca.LerArquivo(caminho);
        }

        public ArquivoCobranca ObterPor(int id)
        {
            return _todosOsDeArquivosCobranca.ObterPor(id);
        }

        public List<ArquivoCobranca> ObterTodos()
        {
            return _todosOsDeArquivosCobranca.ObterTodos();
        }

        public void Remover(ArquivoCobranca arquivoCobranca)
        {
            _todosOsDeArquivosCobranca.Remover(arquivoCobranca);
        }

        public void Remover(int arquivoId)
        {
            _todosOsDeArquivosCobranca.Remover(arquivoId);
        }

        public int Salvar(ArquivoCobranca arquivoCobranca)
        {
            // A file not yet stored keeps Codigo 0 unless set, so it is inserted when ObterPor
            // returns null for that id; the insert path returns the id from Incluir, while the
            // update path returns the Codigo already on the object.
            ArquivoCobranca arquivoCobrancaReturn = ObterPor(arquivoCobranca.Codigo);

            if (arquivoCobrancaReturn == null)
            {
                int id = _todosOsDeArquivosCobranca.Incluir(arquivoCobranca);

                return id;
            }
            else
            {
                _todosOsDeArquivosCobranca.Atualizar(arquivoCobranca);

                return arquivoCobranca.Codigo;
            }           
        }
    }
}
