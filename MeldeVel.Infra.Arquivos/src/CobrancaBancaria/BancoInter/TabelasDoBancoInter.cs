/*
 * Supplies Banco Inter's code tables: remittance actions, document species with their names and
 * two-letter siglas, and return occurrences mapped to boleto statuses. Each method builds a new
 * collection on every call, so a caller can alter what it gets without affecting later calls.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoInter
{
    public class TabelasDoBancoInter : TabelasDoBanco
    {
        /// <summary>
        /// Five remittance action codes; each description is space-padded to the same width.
        /// </summary>
        public override Dictionary<string, string> ObterAcoesDaRemessa()
        {
            return new Dictionary<string, string>
            {
                {"01", "Remessa.                                  "},
                {"06", "Edição da data de vencimento.             "},
                {"07", "Solicitação de baixa.                     "},
                {"20", "Edição de valor.                          "},
                {"26", "Edição de data de vencimento e valor.     "},
            };
        }

        /// <summary>
        /// Eight species codes with fixed-width names; the codes are not contiguous and skip values
        /// such as 05 and 09.
        /// </summary>
        public override Dictionary<string, string> ObterEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                {"01", "Duplicata mercantil     "},
                {"02", "Nota promissória        "},
                {"03", "Nota de seguro          "},
                {"04", "Recibo                  "},
                {"08", "Letra de cambio         "},
                {"10", "Cheque                  "},
                {"12", "Duplicata de serviço    "},
                {"13", "Nota de débito          "}
            };
        }

        /// <summary>
        /// Uses the same eight keys as ObterEspeciesDeDocumentos, so every listed species has a
        /// sigla; the processor swaps TipoDocumento for it when printing, e.g. '12' to 'DS'.
        /// </summary>
        public override Dictionary<string, string> ObterSiglaEspeciesDeDocumentos()
        {
            return new Dictionary<string, string>
            {
                {"01", "DM"},
                {"02", "NP"},
                {"03", "NS"},
                {"04", "RC"},
                {"08", "LC"},
                {"10", "CH"},
                {"12", "DS"},
                {"13", "ND"}
            };
        }

        /// <summary>
        /// Seven return codes: 02 and the change confirmations 14, 15 and 16 leave the status alone
        /// (NaoAlterar), 03 marks it Rejeitado, 06 marks it Baixado and 07 marks it Cancelado.
        /// </summary>
        public override List<OcorrenciaBancaria> OcorrenciaBancarias()
        {
            return new List<OcorrenciaBancaria>
            {
                new OcorrenciaBancaria
                    {Codigo = "02", Descricao = "Em aberto.                                                             ", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria
                    {Codigo = "03", Descricao = "Erro.                                                                  ", StatusTitulo = StatusDeBoletoEnum.Rejeitado.To<int>()},
                new OcorrenciaBancaria
                    {Codigo = "06", Descricao = "Pago.                                                                  ", StatusTitulo = StatusDeBoletoEnum.Baixado.To<int>()},
                new OcorrenciaBancaria
                    {Codigo = "07", Descricao = "Cancelado.                                                             ", StatusTitulo = StatusDeBoletoEnum.Cancelado.To<int>()},
                new OcorrenciaBancaria
                    {Codigo = "14", Descricao = "Alteração da data de vencimento realizada.                             ", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria
                    {Codigo = "15", Descricao = "Alteração do valor nominal do título realizada.                        ", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
                new OcorrenciaBancaria
                    {Codigo = "16", Descricao = "Alteração do valor nominal do título e da data de vencimento realizada.", StatusTitulo = StatusDeBoletoEnum.NaoAlterar.To<int>()},
            };
        }
    }
}
