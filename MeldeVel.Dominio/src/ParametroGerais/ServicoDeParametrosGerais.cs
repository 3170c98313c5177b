namespace MeldeVel.Dominio.ParametroGerais
{
    /// <summary>
    /// The single general settings record; with none stored, a record with the default values is
    /// handed out and the first save inserts it.
    /// </summary>
    public class ServicoDeParametrosGerais : IServicoDeParametrosGerais
    {
        private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;

        public ServicoDeParametrosGerais(ITodosOsParametrosGerais todosOsParametrosGerais)
        {
            _todosOsParametrosGerais = todosOsParametrosGerais;
        }

        public ParametroGeral Obter() => _todosOsParametrosGerais.Obter() ?? new ParametroGeral();

        public void Salvar(ParametroGeral parametroGeral)
        {
            if (_todosOsParametrosGerais.Obter() == null)
                _todosOsParametrosGerais.Incluir(parametroGeral);
            else
                _todosOsParametrosGerais.Atualizar(parametroGeral);
        }
    }
}
