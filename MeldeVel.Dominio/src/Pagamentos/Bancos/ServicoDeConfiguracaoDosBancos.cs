using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    /// <summary>
    /// Reads the payment settings of the banks with their return occurrences and DOC/TED
    /// purposes.
    /// </summary>
    public class ServicoDeConfiguracaoDosBancos
    {
        private readonly ITodasAsConfiguracaoesDeBancos _todasAsConfiguracaoesDeBancos;
        private readonly ITodasAsOcorrenciasDeRetorno _todasAsOcorrenciasDeRetorno;
        private readonly ITodasAsFinalidadesDeTedOuDoc _todasAsFinalidadesDeTedOuDoc;

        public ServicoDeConfiguracaoDosBancos(ITodasAsConfiguracaoesDeBancos todasAsConfiguracaoesDeBancos,
            ITodasAsOcorrenciasDeRetorno todasAsOcorrenciasDeRetorno,
            ITodasAsFinalidadesDeTedOuDoc todasAsFinalidadesDeTedOuDoc)
        {
            _todasAsConfiguracaoesDeBancos = todasAsConfiguracaoesDeBancos;
            _todasAsOcorrenciasDeRetorno = todasAsOcorrenciasDeRetorno;
            _todasAsFinalidadesDeTedOuDoc = todasAsFinalidadesDeTedOuDoc;
        }

        /// <summary>
        /// The settings of the given banks, each with its occurrences and purposes.
        /// </summary>
        public List<ConfiguracaoDeBanco> ObterPor(List<string> codigosDosBancos)
        {
            return ComOcorrenciasEFinalidades(_todasAsConfiguracaoesDeBancos.ObterTodosPorBancos(codigosDosBancos), codigosDosBancos);
        }

        private List<ConfiguracaoDeBanco> ComOcorrenciasEFinalidades(List<ConfiguracaoDeBanco> configuracoes, List<string> codigosDosBancos)
        {
            var ocorrencias = _todasAsOcorrenciasDeRetorno.ObterPor(codigosDosBancos);
            var finalidades = _todasAsFinalidadesDeTedOuDoc.ObterPor(codigosDosBancos);
            configuracoes.ForEach(c =>
            {
                c.Ocorrencias = ocorrencias.Where(o => o.CodigoDoBanco == c.CodigoDoBanco).ToList();
                c.Finalidades = finalidades.Where(f => f.CodigoDoBanco == c.CodigoDoBanco).ToList();
            });
            return configuracoes;
        }

        /// <summary>
        /// The stored settings of every bank; with configurados, each with its occurrences and
        /// purposes.
        /// </summary>
        public List<ConfiguracaoDeBanco> ObterConfigurados(bool configurados)
        {
            var configuracoes = _todasAsConfiguracaoesDeBancos.ObterTodos();
            return configurados ? ComOcorrenciasEFinalidades(configuracoes, configuracoes.Select(c => c.CodigoDoBanco).ToList()) : configuracoes;
        }

        /// <summary>
        /// The stored settings of one bank (null when it has none); with configurados, with its
        /// occurrences and purposes.
        /// </summary>
        public ConfiguracaoDeBanco ObterPor(string codigoDoBanco, bool configurados)
        {
            return configurados ? ObterPor(new List<string> { codigoDoBanco }).FirstOrDefault() : _todasAsConfiguracaoesDeBancos.ObterPor(codigoDoBanco);
        }

        /// <summary>
        /// Saves the edited settings (FoiEditado): adds or updates each bank's row and replaces its
        /// occurrences and purposes with the ones it carries.
        /// </summary>
        public void Salvar(List<ConfiguracaoDeBanco> configuracoesDeBancos)
        {
            foreach (var configuracao in configuracoesDeBancos.Where(c => c.FoiEditado))
            {
                if (_todasAsConfiguracaoesDeBancos.ObterPor(configuracao.CodigoDoBanco) == null)
                    _todasAsConfiguracaoesDeBancos.Incluir(configuracao);
                else
                    _todasAsConfiguracaoesDeBancos.Atualizar(configuracao);

                if (configuracao.Ocorrencias != null)
                {
                    _todasAsOcorrenciasDeRetorno.RemoverPor(configuracao.CodigoDoBanco);
                    configuracao.Ocorrencias.ForEach(o => o.CodigoDoBanco = configuracao.CodigoDoBanco);
                    _todasAsOcorrenciasDeRetorno.Incluir(configuracao.Ocorrencias);
                }

                if (configuracao.Finalidades != null)
                {
                    _todasAsFinalidadesDeTedOuDoc.RemoverPor(configuracao.CodigoDoBanco);
                    configuracao.Finalidades.ForEach(f => f.CodigoDoBanco = configuracao.CodigoDoBanco);
                    _todasAsFinalidadesDeTedOuDoc.Incluir(configuracao.Finalidades);
                }
            }
        }

        public List<FinalidadeDocOuTed> ObterFinalidesDoBanco(string codigoDoBanco) => _todasAsFinalidadesDeTedOuDoc.ObterPor(codigoDoBanco);

        public List<OcorrenciaDeRetorno> ObterOcorrenciasDoBanco(string codigoDoBanco) => _todasAsOcorrenciasDeRetorno.ObterPor(codigoDoBanco);
    }
}
