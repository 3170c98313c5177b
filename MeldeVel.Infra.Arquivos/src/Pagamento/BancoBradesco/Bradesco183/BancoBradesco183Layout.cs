/*
 * Describes the Bradesco 183-position payment layout to the rest of the system: its code,
 * description, bank and country lists, and that it serves both remittance and return files without
 * Pix. Two dictionaries translate return occurrence codes: one gives the text shown to users, the
 * other the internal situation used to update each payment.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBradesco.Bradesco183
{
    /// <summary>
    /// Bradesco pagamento 183
    /// </summary>
    public class BancoBradesco183Layout : ILayoutDePagamento
    {
        public string CodigoDoLayout => "237_PagBradesco";

        public string DescricaoDoLayout => "Bradesco 183 Posições";

        /// <summary>
        /// Expression-bodied, so each read builds a new list and changes made by a caller are not
        /// kept.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string>() { "237" };

        public List<string> Paises => new List<string>() { "BR" };

        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();

        public bool PixImplementado => false;

        public Dictionary<string, string> ObterFinalidades()
        {
            var finalidades = new Dictionary<string, string>
                {
                    {"00","Finalidade Padrão"}
                };
            return finalidades;
        }

        public Dictionary<string, string> ObterOcorrencias()
        {
            // Keys here must stay in step with those in ObterSituacaoDasOcorrencias, since a code
            // missing from either has no text or no situation.
            var ocorrenciasDeRetorno = new Dictionary<string, string>
            {
                {"000", "Ocorrência Padrão"},
                {"002", "Rejeitado"},
                {"703", "Pendente"},
                {"706", "Liquidado"},
            };
            return ocorrenciasDeRetorno;
        }

        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // A pending return ("703") is treated as scheduled, not as settled; only "706" marks a
            // payment as liquidated.
            var situacaoOcorrencias = new Dictionary<string, int>
            {
                 { "000", SituacaoDaOcorrenciaEnum.Nenhuma.To<int>() },
                 { "002", SituacaoDaOcorrenciaEnum.Rejeitado.To<int>() },
                 { "703", SituacaoDaOcorrenciaEnum.Agendado.To<int>() },
                 { "706", SituacaoDaOcorrenciaEnum.Liquidado.To<int>() }
            };
            return situacaoOcorrencias;
        }
    }
}
