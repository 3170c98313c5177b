using System;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Manipuladores;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    /// <summary>
    /// Base of every credit-bureau return layout: the file is parsed into its records by the
    /// FileHelpers engine, and the layout turns them into transactions of AdministracaoCredito.
    /// </summary>
    public abstract class BaseLeitorDeArquivosAdminCredito : BaseServicosFileHelpers
    {
        /// <summary>
        /// Receives the file name and the transactions read.
        /// </summary>
        public AdministracaoCredito AdministracaoCredito { get; set; }

        /// <summary>
        /// Reads the whole file; a malformed record stops the read with an exception. The progress
        /// callback may be null.
        /// </summary>
        public AdministracaoCredito LeiaArquivo(string nomeELocalDoArquivo, Action<int, int, string> progresso = null)
        {
            AdministracaoCredito.NomeArquivo = nomeELocalDoArquivo;

            EngineDeGeracaoDoArquivo.ErrorMode = ErrorMode.ThrowException;
            var listaDeRegistros = EngineDeGeracaoDoArquivo.ReadFile(nomeELocalDoArquivo);

            return ConvertaListaDeRegistrosEmTransacaoAdminCredito(listaDeRegistros, progresso);
        }

        protected abstract AdministracaoCredito ConvertaListaDeRegistrosEmTransacaoAdminCredito(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso);
    }
}
