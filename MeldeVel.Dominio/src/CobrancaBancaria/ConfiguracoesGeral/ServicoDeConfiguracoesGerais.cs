using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    /// <summary>
    /// The single billing settings record; with none stored, a record with the default values is
    /// handed out and the first save inserts it.
    /// </summary>
    public class ServicoDeConfiguracoesGerais : IServicoDeConfiguracoesGerais
    {
        private readonly ITodasConfiguracoesGerais _todasConfiguracoesGerais;
        private readonly IValidator<ConfiguracaoGeral> _validadorConfiguracaoGeral;

        public ServicoDeConfiguracoesGerais(ITodasConfiguracoesGerais todasConfiguracoesGerais, IValidator<ConfiguracaoGeral> validadorConfiguracaoGeral)
        {
            _todasConfiguracoesGerais = todasConfiguracoesGerais;
            _validadorConfiguracaoGeral = validadorConfiguracaoGeral;
        }

        public ConfiguracaoGeral Obter() => _todasConfiguracoesGerais.Obter() ?? new ConfiguracaoGeral();

        public void Salvar(ConfiguracaoGeral configuracaoGeral)
        {
            _validadorConfiguracaoGeral.ValidateAndThrow(configuracaoGeral);

            if (_todasConfiguracoesGerais.Obter() == null)
                _todasConfiguracoesGerais.Incluir(configuracaoGeral);
            else
                _todasConfiguracoesGerais.Atualizar(configuracaoGeral);
        }
    }
}
