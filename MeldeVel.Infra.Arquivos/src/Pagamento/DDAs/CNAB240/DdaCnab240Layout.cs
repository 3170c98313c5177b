/*
 * Describes the DDA layout in the CNAB 240 standard as an ILayoutDePagamento: which bank codes and
 * countries it serves, its code and description, its layout type and the table of occurrence
 * codes. Everything here is fixed data built in the constructor or inside getters and methods, so
 * the class keeps no state beyond the bank-code list and needs no call order.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;


namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240
{
    public class DdaCnab240Layout : ILayoutDePagamento
    {
        /// <summary>
        /// Filled once in the constructor and returned as is by CodigosDeBanco, so it stays the
        /// same instance for the object's lifetime.
        /// </summary>
        readonly List<string> _listaDeBanco = new List<string>();

        /// <summary>
        /// Adds seven three-digit bank codes as strings, keeping their leading zeros, such as
        /// "041".
        /// </summary>
        public DdaCnab240Layout()
        {
            _listaDeBanco.Add("341");
            _listaDeBanco.Add("041");
            _listaDeBanco.Add("084");
            _listaDeBanco.Add("422");
            _listaDeBanco.Add("745");
            _listaDeBanco.Add("756");
            _listaDeBanco.Add("456");
        }

        public string CodigoDoLayout {
            get { return "DDA_CNAB240"; }
        }

        public string DescricaoDoLayout { 
            get { return "DDA Padrão CNAB 240"; }
        }

        /// <summary>
        /// Hands out the internal list itself, not a copy, so a caller that adds or removes codes
        /// changes what this instance reports from then on.
        /// </summary>
        public List<string> CodigosDeBanco { 
            get { return _listaDeBanco; }
        }

        public List<string> Paises
        {
            // Builds a new single-item list on each read, so changes made by a caller do not carry
            // over to the next read.
            get { return new List<string>() { "BR" }; }
        }

        public int TipoLayout
        {
            // Takes the LayoutDda member of the generic layout-type enum and converts it to int
            // with the To extension.
            get { return EnumTipoLayoutGenerico.LayoutDda.To<int>(); }
        }

        public bool PixImplementado => false;

        public Dictionary<string, string> ObterFinalidades()
        {
            // Returns null rather than an empty dictionary, so callers must check for null before
            // using the result.
            return null;
        }

        public Dictionary<string, string> ObterOcorrencias()
        {
            // Builds a new dictionary on each call, keyed by two-digit occurrence codes. The codes
            // are not contiguous: 25 to 29, 32 and 36 to 39 are absent, so reading "25" with the
            // indexer throws KeyNotFoundException, while TryGetValue returns false. Descriptions
            // carry trailing spaces, which reach callers unless they trim them.
            return new Dictionary<string, string>
            {
                { "01", "Entrada de Títulos                                      " },
                { "02", "Pedido de Baixa                                         " },
                { "03", "Protesto para Fins Falimentares                         " },
                { "04", "Concessão de Abatimento                                 " },
                { "05", "Cancelamento de Abatimento                              " },
                { "06", "Alteração de Vencimento                                 " },
                { "07", "Concessão de Desconto                                   " },
                { "08", "Cancelamento de Desconto                                " },
                { "09", "Protestar                                               " },
                { "10", "Sustar Protesto e Baixar Título                         " },
                { "11", "Sustar Protesto e Manter em Carteira                    " },
                { "12", "Alteração de Juros de Mora                              " },
                { "13", "Dispensar Cobrança de Juros de Mora                     " },
                { "14", "Alteração de Valor/Percentual de Multa                  " },
                { "15", "Dispensar Cobrança de Multa                             " },
                { "16", "Alteração do Valor de Desconto                          " },
                { "17", "Não conceder Desconto                                   " },
                { "18", "Alteração do Valor de Abatimento                        " },
                { "19", "Prazo Limite de Recebimento – Alterar                   " },
                { "20", "Prazo Limite de Recebimento – Dispensar                 " },
                { "21", "Alterar número do título dado pelo cedente              " },
                { "22", "Alterar número controle do Participante                 " },
                { "23", "Alterar dados do Sacado                                 " },
                { "24", "Alterar dados do Sacador/Avalista                       " },
                { "30", "Recusa da Alegação do Sacado                            " },
                { "31", "Alteração de Outros Dados                               " },
                { "33", "Alteração dos Dados do Rateio de Crédito                " },
                { "34", "Pedido de Cancelamento dos Dados do Rateio de Crédito   " },
                { "35", "Pedido de Desagendamento do Débito Automático           " },
                { "40", "Alteração de Carteira                                   " },
                { "41", "Cancelar protesto                                       " },
                { "42", "Alteração de Espécie de Título                          " },
                { "43", "Transferência de carteira/modalidade de cobrança        " },
                { "44", "Alteração de contrato de cobrança                       " },
                { "45", "Negativação Sem Protesto                                " },
                { "46", "Solicitação de Baixa de Título Negativado Sem Protesto  " },
            };
        }

        public Dictionary<string, int> ObterSituacaoDasOcorrencias()
        {
            // Returns null like ObterFinalidades, so no occurrence code has a situation value
            // here.
            return null;
        }
    }
}
