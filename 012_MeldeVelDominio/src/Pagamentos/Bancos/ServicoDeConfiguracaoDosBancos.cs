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
            var configuracoes = _todasAsConfiguracaoesDeBancos.ObterTodosPorBancos(codigosDosBancos);
            var ocorrencias = _todasAsOcorrenciasDeRetorno.ObterPor(codigosDosBancos);
            var finalidades = _todasAsFinalidadesDeTedOuDoc.ObterPor(codigosDosBancos);
            configuracoes.ForEach(c =>
            {
                c.Ocorrencias = ocorrencias.Where(o => o.CodigoDoBanco == c.CodigoDoBanco).ToList();
                c.Finalidades = finalidades.Where(f => f.CodigoDoBanco == c.CodigoDoBanco).ToList();
            });
            return configuracoes;
        }

        public List<FinalidadeDocOuTed> ObterFinalidesDoBanco(string codigoDoBanco) => _todasAsFinalidadesDeTedOuDoc.ObterPor(codigoDoBanco);

        public List<OcorrenciaDeRetorno> ObterOcorrenciasDoBanco(string codigoDoBanco) => _todasAsOcorrenciasDeRetorno.ObterPor(codigoDoBanco);
    }
}
