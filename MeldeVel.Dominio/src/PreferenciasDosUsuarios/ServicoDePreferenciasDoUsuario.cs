namespace MeldeVel.Dominio.PreferenciasDosUsuarios
{
    /// <inheritdoc />
    public class ServicoDePreferenciasDoUsuario : IServicoDePreferenciasDoUsuario
    {
        /// <summary>
        /// The service only forwards calls to this repository and adds no checks of its own.
        /// </summary>
        private readonly ITodasAsPreferenciasDoUsuario _todasAsPreferenciasDoUsuario;

        public ServicoDePreferenciasDoUsuario(ITodasAsPreferenciasDoUsuario todasAsPreferenciasDoUsuario)
        {
            _todasAsPreferenciasDoUsuario = todasAsPreferenciasDoUsuario;
        }
        /// <summary>
        /// Metodo responsavel por inserir preferência no Banco de Dados
        /// </summary>
        /// <param name="preferenciasDoUsuario">O objeto com as preferências do usuario</param>
        public void Incluir(PreferenciasDoUsuario preferenciasDoUsuario)
        {
            _todasAsPreferenciasDoUsuario.Incluir(preferenciasDoUsuario);
        }

        /// <summary>
        /// Metodo responsavel por atualizar preferência no Banco de Dados
        /// </summary>
        /// <param name="preferenciasDoUsuario">O objeto com as preferência do usuario</param>
        public void Atualizar(PreferenciasDoUsuario preferenciasDoUsuario)
        {
            _todasAsPreferenciasDoUsuario.Atualizar(preferenciasDoUsuario);
        }

          /// <summary>
        /// Metodo resposanvel por obter as preferência do usuario no Banco
        /// </summary>
        /// <param name="nomeDoUsuario">Nome do usuario para buscar no Banco de dados</param>
        public PreferenciasDoUsuario ObterPreferencia(string nomeDoUsuario)
        {
            // When no preference is found, the repository's result, whether null or otherwise, is
            // returned as it is.
            return _todasAsPreferenciasDoUsuario.ObterPreferencia(nomeDoUsuario);
        }
    }
}
