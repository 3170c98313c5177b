/*
 * Describes one payment-file layout through the ILayoutDePagamento contract: fixed identifiers,
 * one bank code, the country "BR", the generic DDA layout type and a table of two-digit occurrence
 * codes with their Portuguese descriptions. Only the constructor changes state, filling the bank
 * list once. Every other member reads constants or builds a fresh collection.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoUnicred
{
    public class DdaUnicredCnab240Layout : ILayoutDePagamento
    {
        
        /// <summary>
        /// Backing list for CodigosDeBanco. readonly fixes only the reference, not the contents.
        /// The property hands out this same instance, so anything a caller adds or removes shows up
        /// in later reads on this object.
        /// </summary>
        private readonly List<string> _listaDeBanco = new List<string>();

        public DdaUnicredCnab240Layout()
        {
            // This is the only bank code registered, so CodigosDeBanco holds exactly one entry.
            _listaDeBanco.Add("136");
        }
        public string CodigoDoLayout => "DDA_UNICRED240";
        public string DescricaoDoLayout => "DDA Banco Unicred CNAB 240";
        public List<string> CodigosDeBanco => _listaDeBanco;
        /// <summary>
        /// Unlike CodigosDeBanco, this builds a new list on every read, so callers may change it
        /// freely.
        /// </summary>
        public List<string> Paises => new List<string> { "BR" };
        /// <summary>
        /// Converts the LayoutDda member of EnumTipoLayoutGenerico through the To extension, so the
        /// interface can expose it as an int.
        /// </summary>
        public int TipoLayout => EnumTipoLayoutGenerico.LayoutDda.To<int>();
        public bool PixImplementado => false;

        public Dictionary<string, string> ObterFinalidades()
        {
            // Returns null rather than an empty dictionary, so callers must test for null before
            // enumerating it.
            return null;
        }

        public Dictionary<string, string> ObterOcorrencias()
        {
            // Builds a new dictionary on each call. The keys are two-digit strings with gaps (25
            // to 29, 32 and 36 to 39 are absent), so indexing with one of those codes throws
            // KeyNotFoundException, while TryGetValue does not. The descriptions keep their
            // trailing space padding and should be trimmed if width does not matter.
            return new Dictionary<string, string>
            {
                {"01", "Entrada de Títulos                                      "},
                {"02", "Pedido de Baixa                                         "},
                {"03", "Protesto para Fins Falimentares                         "},
                {"04", "Concessão de Abatimento                                 "},
                {"05", "Cancelamento de Abatimento                              "},
                {"06", "Alteração de Vencimento                                 "},
                {"07", "Concessão de Desconto                                   "},
                {"08", "Cancelamento de Desconto                                "},
                {"09", "Protestar                                               "},
                {"10", "Sustar Protesto e Baixar Título                         "},
                {"11", "Sustar Protesto e Manter em Carteira                    "},
                {"12", "Alteração de Juros de Mora                              "},
                {"13", "Dispensar Cobrança de Juros de Mora                     "},
                {"14", "Alteração de Valor/Percentual de Multa                  "},
                {"15", "Dispensar Cobrança de Multa                             "},
                {"16", "Alteração do Valor de Desconto                          "},
                {"17", "Não conceder Desconto                                   "},
                {"18", "Alteração do Valor de Abatimento                        "},
                {"19", "Prazo Limite de Recebimento – Alterar                   "},
                {"20", "Prazo Limite de Recebimento – Dispensar                 "},
                {"21", "Alterar número do título dado pelo cedente              "},
                {"22", "Alterar número controle do Participante                 "},
                {"23", "Alterar dados do Sacado                                 "},
                {"24", "Alterar dados do Sacador/Avalista                       "},
                {"30", "Recusa da Alegação do Sacado                            "},
                {"31", "Alteração de Outros Dados                               "},
                {"33", "Alteração dos Dados do Rateio de Crédito                "},
                {"34", "Pedido de Cancelamento dos Dados do Rateio de Crédito   "},
                {"35", "Pedido de Desagendamento do Débito Automático           "},
                {"40", "Alteração de Carteira                                   "},
                {"41", "Cancelar protesto                                       "},
                {"42", "Alteração de Espécie de Título                          "},
                {"43", "Transferência de carteira/modalidade de cobrança        "},
                {"44", "Alteração de contrato de cobrança                       "},
                {"45", "Negativação Sem Protesto                                "},
                {"46", "Solicitação de Baixa de Título Negativado Sem Protesto  "}
            };
        }

        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // Like ObterFinalidades, this yields null instead of a map from occurrence code to
            // situation.
            return null;
        }
    }
}
