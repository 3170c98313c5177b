/*
 * Describes the Safra 400-position payment layout to the rest of the program through
 * ILayoutDePagamento: an identifier, bank code 422, country BR, a remittance-and-return type, a
 * single purpose and six occurrence codes with their situations. Every property and method builds
 * a new string, list or dictionary on each call, so callers can change what they receive without
 * affecting later calls.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos
{
    /// <summary>
    /// Safra 400-position supplier payment layout, for remittance and return. The return carries the
    /// movement codes of EnumTiposMovimentosPagamentosCnab400 as its occurrence codes.
    /// </summary>
    public class SafraPagamentosCnab400Layout : ILayoutDePagamento
    {
        public string CodigoDoLayout => "422_PAG400";

        public string DescricaoDoLayout => "Safra Pagamentos CNAB 400";

        public List<string> CodigosDeBanco => new List<string> { "422" };

        public List<string> Paises => new List<string> { "BR" };

        /// <summary>
        /// Converts the enum member to its integer with the To&lt;int&gt; extension.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();

        public bool PixImplementado => true;

        public Dictionary<string, string> ObterFinalidades()
        {
            return new Dictionary<string, string> { { "00", "Finalidade Padrão" } };
        }

        public Dictionary<string, string> ObterOcorrencias()
        {
            return new Dictionary<string, string>
            {
                { "01", "Inclusão" },
                { "02", "Alteração" },
                { "03", "Exclusão" },
                { "04", "Autorização" },
                { "05", "Bloqueio" },
                { "06", "Desbloqueio" }
            };
        }

        /// <summary>
        /// Keys must match those of ObterOcorrencias. 03 (Exclusão) maps to Cancelado, 05
        /// (Bloqueio) maps to AguardandoLiberacao, and every other code maps to Agendado. A
        /// repeated key in either initializer throws when the method runs, because the collection
        /// initializer calls Add.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            return new Dictionary<string, int>
            {
                { "01", SituacaoDaOcorrenciaEnum.Agendado.To<int>() },
                { "02", SituacaoDaOcorrenciaEnum.Agendado.To<int>() },
                { "03", SituacaoDaOcorrenciaEnum.Cancelado.To<int>() },
                { "04", SituacaoDaOcorrenciaEnum.Agendado.To<int>() },
                { "05", SituacaoDaOcorrenciaEnum.AguardandoLiberacao.To<int>() },
                { "06", SituacaoDaOcorrenciaEnum.Agendado.To<int>() }
            };
        }
    }
}
