using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024
{
    /// <summary>
    /// Mexican Citibanamex PayLink layout of 1024 columns, bank code 002 and country MX. Only the
    /// return file is read; every payment it lists comes back with the single default occurrence.
    /// </summary>
    public class CitiBanamex1024Layout : ILayoutDePagamento
    {
        public string CodigoDoLayout => "MX_002_CBPLP1024";
        public string DescricaoDoLayout => "Citibanamex CBPLP 1024 - México";
        public List<string> CodigosDeBanco => new List<string> { "002" };
        public List<string> Paises => new List<string> { "MX" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRetorno.To<int>();
        public bool PixImplementado => false;

        /// <summary>
        /// No purposes: nothing is sent in this layout.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            return null;
        }

        public Dictionary<string, string> ObterOcorrencias()
        {
            return new Dictionary<string, string>
            {
                { "00", "Ocorrência Padrão" }
            };
        }

        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            return new Dictionary<string, int>
            {
                { "00", SituacaoDaOcorrenciaEnum.Nenhuma.To<int>() }
            };
        }
    }
}
