using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBtg.ExtratoV14;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoBtg.ApiExtrato
{
    /// <summary>
    /// Statement layout of the BTG statement API (bank code "208"). Its categories are the ones the
    /// API itself declares, so the two stay the same.
    /// </summary>
    public class ApiExtratoBancoBtgLayout : ILayoutDeExtrato
    {
        public string CodigoDoLayout => "208_API_EXT";
        public string DescricaoDoLayout => "API Extrato Banco BTG";
        public List<string> CodigosDeBanco => new List<string> { "208" };
        public List<string> Paises => new List<string> { "BR" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

        public Dictionary<string, string> ObterCategorias() =>
            new ExtratoBancarioApiBancoBtgV14().ObterCategorias().ToDictionary(c => c.Codigo, c => c.Descricao);

        public Dictionary<string, int> ObterSituacaoDasCategorias() =>
            new ExtratoBancarioApiBancoBtgV14().ObterCategorias().ToDictionary(c => c.Codigo, c => c.Situacao);
    }
}
