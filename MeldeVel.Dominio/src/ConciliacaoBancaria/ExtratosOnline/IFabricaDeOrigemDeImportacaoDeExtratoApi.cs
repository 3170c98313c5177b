using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline
{
    /// <summary>
    /// Representa a fábrica de origem de importação do 
    /// extrato API que fica na camada Comum.Negocio.Fabricas
    /// </summary>
    public interface IFabricaDeOrigemDeImportacaoDeExtratoApi
    {
        /// <summary>
        /// Import sources keyed by a string.
        /// </summary>
        Dictionary<string, OrigemDeImportacaoDeExtratoApi> OrigemDeImportacaoDeExtratoApi { get; }

        /// <summary>
        /// Faz a imporação dos dados sem
        /// retornar qualquer exception
        /// </summary>
        void MontaLista(ExtratoConfiguracao extratoConfiguracao = null);
    }
}
