/*
 * Describes the Colombian Citibank payment layout to the rest of the program through
 * ILayoutDePagamento. It supplies a layout code, a display description, the bank codes and
 * countries it applies to, its type, and lookup tables for payment purposes and return
 * occurrences. Every property and method builds a new list or dictionary on each access, so no
 * state is shared, and a caller may change what it receives without affecting later calls. The
 * occurrence table and the situation table are keyed by the same codes and have to be kept in
 * step.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Colombia.PayLink1024
{
    /// <summary>
    /// Colombian Citibank layout for bank code 009 and country CO, covering both remittance and
    /// return files.
    /// </summary>
    public class CitiBankColombia1024Layout : ILayoutDePagamento
    {
        public string CodigoDoLayout => $"CO_009_CBPLP1024";

        public string DescricaoDoLayout => "Citibank CBPLP 1024 - Colômbia";

        /// <summary>
        /// The bank code is a three-digit string with leading zeros, the same 009 that appears
        /// inside CodigoDoLayout.
        /// </summary>
        public List<string> CodigosDeBanco => new List<string> { "009" };
        /// <summary>
        /// Countries are matched as two-letter text, here CO.
        /// </summary>
        public List<string> Paises => new List<string> { "CO" };
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>();

        /// <summary>
        /// Codes 31 to 45 repeat the purposes of 01 to 15 with validation added. Codes 16 to 30 are
        /// not defined.
        /// </summary>
        public Dictionary<string, string> ObterFinalidades()
        {
            // Keys are always two-digit strings with a leading zero, so a lookup by 1 instead of
            // 01 finds nothing; each code with validation is its counterpart plus 30, for example
            // 01 and 31.
            var valores = new Dictionary<string, string>
            {
                { "01", "fornecedores" },
                { "02", "Folha de pagamento" },
                { "03", "Seguros" },
                { "04", "Títulos de Capitalização" },
                { "05", "TV a Cabo" },
                { "06", "Medicamento Pré-Pago" },
                { "07", "Clubes" },
                { "08", "Faculdades" },
                { "09", "Cota de Empréstimo" },
                { "10", "Interesses" },
                { "11", "Comissões" },
                { "12", "Rendimentos" },
                { "13", "Contribuições" },
                { "14", "Cobrança de Taxas" },
                { "15", "Outros" },
                { "31", "Fornecedores (Com Validação) (Sugerido para Pagamentos do Fornecedor)" },
                { "32", "Folha de Pagamento (com validação) (sugerido para 'Folha de pagamento Pagamentos)" },
                { "33", "Seguro (Com Validação)" },
                { "34", "Certificados de capitalização (com validação)" },
                { "35", "TV Cable (Con Validación)" },
                { "36", "Medicamento Pré-Pago (Com Validação)" },
                { "37", "Clubes (Com Validação)" },
                { "38", "Escolas (Com Validação)" },
                { "39", "Taxa de empréstimo (com validação)" },
                { "40", "Interesses (com validação)" },
                { "41", "Comissões (com validação)" },
                { "42", "Rendimentos (com validação)" },
                { "43", "Contribuições (Com Validação)" },
                { "44", "Cobrança de taxas (com validação)" },
                { "45", "Outros (com validação)" }
            };

            return valores;
        }
        public bool PixImplementado => false;

        /// <summary>
        /// Only a single default occurrence code exists, and it maps to the Nenhuma situation.
        /// </summary>
        public Dictionary<string, string> ObterOcorrencias()
        {
            // Only code 00 exists, so any other occurrence code found in a return file has no
            // description here.
            var valores = new Dictionary<string, string>
            {
                { "00", "Ocorrência Padrão" }
            };

            return valores;
        }

        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // This must hold the same keys as ObterOcorrencias, because a code added there without
            // an entry here would have no situation to map to.
            var valores = new Dictionary<string, int>
            {
                { "00", SituacaoDaOcorrenciaEnum.Nenhuma.To<int>()}
            };

            return valores;
        }
    }
}
