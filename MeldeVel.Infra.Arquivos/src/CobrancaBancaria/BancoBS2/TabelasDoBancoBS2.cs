/*
 * Holds BS2's code tables: return occurrences mapped to boleto statuses, remittance action codes,
 * and document species with their descriptions and abbreviations. Every key is a two-digit string,
 * and each method returns a newly built collection on every call.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBS2
{
    public class TabelasDoBancoBS2 : TabelasDoBanco
    {
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            // Several codes share one status. For example, 06 and 16 both mean Baixado (paid), 09,
            // 10 and 11 all mean Cancelado, and 03 and 99 both mean Rejeitado. Codes not listed
            // have no entry here.
            var tabela = new List<OcorrenciaBancaria>
            {
                new OcorrenciaBancaria {Codigo = "02", Descricao = "Entrada confirmada", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "03", Descricao = "Entrada rejeitada", StatusTitulo = ((int) StatusDeBoletoEnum.Rejeitado).To<int>()},
                new OcorrenciaBancaria {Codigo = "06", Descricao = " Liquidação normal", StatusTitulo = ((int) StatusDeBoletoEnum.Baixado).To<int>()},
                new OcorrenciaBancaria {Codigo = "09", Descricao = "Baixado automaticamente", StatusTitulo = ((int) StatusDeBoletoEnum.Cancelado).To<int>()},
                new OcorrenciaBancaria {Codigo = "10", Descricao = "Baixado Conforme Instrução da Agência", StatusTitulo = ((int) StatusDeBoletoEnum.Cancelado).To<int>()},
                new OcorrenciaBancaria {Codigo = "11", Descricao = "Baixado por ter sido protestado", StatusTitulo = ((int) StatusDeBoletoEnum.Cancelado).To<int>()},
                new OcorrenciaBancaria {Codigo = "12", Descricao = "Abatimento concedido", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "13", Descricao = "Abatimento cancelado", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "14", Descricao = "Vencimento alterado", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "15", Descricao = "Liquidação em cartório", StatusTitulo = ((int) StatusDeBoletoEnum.BaixaEmCartorio).To<int>()},
                new OcorrenciaBancaria {Codigo = "16", Descricao = " Liquidação por compensação (pago em outro banco)", StatusTitulo = ((int) StatusDeBoletoEnum.Baixado).To<int>()},
                new OcorrenciaBancaria {Codigo = "19", Descricao = "Confirmação de recebimento de instrução de protesto", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "20", Descricao = "Confirmação de recebimento de instrução de Sustar Protesto", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "21", Descricao = "Confirmação de recebimento de instrução Não Protestar", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "22", Descricao = "Alteração do campo Seu número", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "33", Descricao = "Confirmação de pedido de alteração de Outros Dados", StatusTitulo = ((int) StatusDeBoletoEnum.Confirmado).To<int>()},
                new OcorrenciaBancaria {Codigo = "99", Descricao = "Instrução rejeitada", StatusTitulo = ((int) StatusDeBoletoEnum.Rejeitado).To<int>()},

            };

            return tabela;
        }

        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            // Descriptions are padded with trailing spaces to a common width, so callers that show
            // them get aligned text. Code 01 is the new-title entry.
            return new Dictionary<string, string>
            {
                {"01", "Remessa, entrada de título                     "},
                {"02", "Pedido de Baixa                                "},
                {"04", "Concessão de Abatimento                        "},
                {"05", "Cancelamento de abatimento concedido           "},
                {"06", "Alteração de vencimento                        "},
                {"07", "Alteração de Seu número                        "},
                {"09", "Protestar                                      "},
                {"10", "Não protestar                                  "},
                {"18", "Sustar protesto e baixar título                "},
                {"19", "Sustar protesto e manter em carteira           "},
                {"31", "Alteração de outros dados                      "}
            };
        }

        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            // Key "06" is the service-duplicate species that the remittance forces for service
            // invoices. The remittance strips leading zeros, so it is written as "6".
            return new Dictionary<string, string>
            {
                {"00", "Duplicata mercantil"},
                {"02", "Nota promissória   "},
                {"03", "Recibo             "},
                {"04", "Apólice de seguro  "},
                {"05", "Cheque             "},
                {"06", "Duplicata de serviço"},
                {"09", "Outros             "}
            };
        }

        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            // Uses the same seven keys as ObterEspeciesDeDocumentos, so a species code finds both
            // its description and its abbreviation.
            return new Dictionary<string, string>
            {
                {"00", "DM"},
                {"02", "NP"},
                {"03", "RC"},
                {"04", "AP"},
                {"05", "CH"},
                {"06", "DS"},
                {"09", "OUT"}
            };
        }
    }
}
