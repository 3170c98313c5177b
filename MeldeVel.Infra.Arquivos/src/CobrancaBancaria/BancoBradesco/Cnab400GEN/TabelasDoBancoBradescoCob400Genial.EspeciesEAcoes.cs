/*
 * Fills the shared TabelasDoBanco base with this bank's code tables by overriding three lookups:
 * document types with their full names, the same types with short abbreviations, and the
 * remittance actions. Every table is keyed by a two-digit string code. Each call builds a new
 * dictionary, so a caller may change the result without affecting later calls.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400GEN
{
    partial class TabelasDoBancoBradescoCob400Genial : TabelasDoBanco
    {

        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // Names are padded on the right with spaces to 20 characters, e.g. "Recibo" plus 14
            // spaces, so trim them if the bare name is needed; codes such as 04 and 06 are absent.
            return new Dictionary<string, string>
            {
                {"01","Duplicata Mercantil "},
                {"02","Nota Promissória    "},
                {"03","Nota de Seguro      "},
                {"05","Recibo              "},
                {"10","Letras de Câmbio    "},
                {"11","Nota de Débito      "},
                {"12","Duplicata de Serviço"},
                {"31","Cartão de Crédito   "},
                {"32","Boleto de Proposta  "},
                {"33","Depósito e Aporte   "},
                {"99","Outros              "}
            };
        }

        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Uses exactly the same eleven keys as ObterEspeciesDeDocumentos, so any code maps to
            // both a name and an abbreviation; most abbreviations have two letters, but 99 maps to
            // the three-letter OUT.
            return new Dictionary<string, string>
            {
                {"01","DM"},
                {"02","NP"},
                {"03","NS"},
                {"05","RC"},
                {"10","LC"},
                {"11","ND"},
                {"12","DS"},
                {"31","CC"},
                {"32","BP"},
                {"33","DA"},
                {"99","OUT"}
            };
        }

        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // The 26 codes are not contiguous (e.g. 10, 11 and 25 to 30 are absent), so a lookup
            // of any other code must handle absence; the trailing " *" on 20 and 21 is part of the
            // text.
            return new Dictionary<string, string>
            {
                {"01","Remessa"},
                {"02","Pedido de Baixa"},
                {"03","Pedido de Protesto Falimentar"},
                {"04","Concessão de Abatimento"},
                {"05","Cancelamento de Abatimento Concedido"},
                {"06","Alteração de Vencimento"},
                {"07","Alteração do Controle do Participante"},
                {"08","Alteração de seu Número"},
                {"09","Pedido de Protesto"},
                {"12","Ped.Exc.de Cadastro Pagador Débito"},
                {"13","Inclusão de Cadastro Pagador"},
                {"14","Alteração Cadastro Pagador"},
                {"18","Sustar Protesto e Baixar Título"},
                {"19","Sustar Protesto e Manter em Carteira"},
                {"20","Alteração de Valor *"},
                {"21","Alteração de Valor com Emissão de Boleto(quando a emissão é pelo Banco) *"},
                {"22","Transferência Cessão Crédito ID.Prod.10"},
                {"23","Transferência entre Carteiras"},
                {"24","Dev.Transferência entre Carteiras"},
                {"31","Alteração de Outros Dados"},
                {"32","Instrução de Negativação"},
                {"45","Pedido de Negativação"},
                {"46","Excluir Negativação com Baixa"},
                {"47","Excluir Negativação e Manter Pendente"},
                {"68","Acerto nos Dados do Rateio de Crédito"},
                {"69","Cancelamento do Rateio de Crédito"}
            };
        }
    }
}
