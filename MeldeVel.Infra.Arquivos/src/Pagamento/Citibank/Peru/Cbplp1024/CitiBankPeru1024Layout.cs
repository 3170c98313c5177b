/*
 * Describes the Citibank Peru CBPLP 1024 payment layout: its layout code, bank code 007, country
 * PE, a layout type that covers both remittance and return, the purpose codes offered for
 * payments, and one default occurrence. The occurrence code 00 appears in both occurrence
 * dictionaries, which ties its description to the situation Nenhuma.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Peru.Cbplp1024
{
    /// <summary>
    /// Classe que representa o layout de pagamento do Citibank Peru em CBPLP 1024.
    /// </summary>
    public class CitiBankPeru1024Layout : ILayoutDePagamento, ILayoutBancario
    {
        public string CodigoDoLayout => "PE_007_CBPLP1024";
        public string DescricaoDoLayout => "Citibank CBPLP 1024 - Peru";
        /// <summary>
        /// Each access builds a new list, so changes a caller makes to it are not kept; the same
        /// holds for Paises.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "007" };
        public List<string> Paises => new List<string> { "PE" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();

        /// <summary>
        /// Finalidades relacionadas aos produtos do Citibank Peru.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            // A new dictionary is built on every call; keys are the purpose codes and values are
            // their descriptions.
            return new Dictionary<string, string>()
            {
                { "20", "Transferir Pedido. Outro Título." },
                { "21", "Quinta Categoria De Ativos" },
                { "22", "Fornecedores" },
                { "23", "CTS" },
                { "30", "Transferir Pedido. Mesmo Título" },
                { "31", "Quarta Categoria De Ativos" },
                { "41", "Ativos Tributados-Outros" },
                { "51", "Ativos Não Tributados-Outros" }
            };
        }

        public bool PixImplementado => false;

        public Dictionary<string, string> ObterOcorrencias()
        {
            var ocorrencias = new Dictionary<string, string>()
            {
                {"00","Ocorrência Padrão"}
            };
           
            return ocorrencias;
        }

        /// <summary>
        /// The keys must match those of ObterOcorrencias; the only code here, 00, maps to no
        /// situation.
        /// </summary>
        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            var situacaoDasOcorrencias = new Dictionary<string, int>()
            {
                {"00",SituacaoDaOcorrenciaEnum.Nenhuma.To<int>()}
             
            };

            return situacaoDasOcorrencias;
        }
    }
}
