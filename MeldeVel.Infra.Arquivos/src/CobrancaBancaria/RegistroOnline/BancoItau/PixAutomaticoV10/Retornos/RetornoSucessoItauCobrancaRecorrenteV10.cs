/*
 * Holds a deserialized recurring-charge response from the Pix automático API. It covers the
 * charge, its calendar, amount, debtor, receiver account, status history, collection attempts and
 * Pix entries. Property names match the JSON keys, and dates stay as strings. JsonDeRetorno
 * carries the raw response text alongside the parsed fields.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10.Retornos
{
    public class RetornoSucessoItauCobrancaRecorrenteV10
    {
        public string idRec { get; set; }

        public string txid { get; set; }

        public string infoAdicional { get; set; }

        public CalendarioCobrancaRecorrente calendario { get; set; }

        public string status { get; set; }

        public ValorCobrancaRecorrente valor { get; set; }

        public string politicaRetentativa { get; set; }

        public bool ajusteDiaUtil { get; set; }

        public DevedorCobrancaRecorrente devedor { get; set; }

        public RecebedorCobrancaRecorrente recebedor { get; set; }

        public List<AtualizacaoCobrancaRecorrente> atualizacao { get; set; }

        /// <summary>
        /// Each attempt has its own atualizacao status history, separate from the charge's, and may
        /// carry a Rejeicao with a code and description.
        /// </summary>
        public List<Tentativas> tentativas { get; set; }

        public string JsonDeRetorno { get; set; }

        public List<Pix> pix { get; set; }

    }

    public class Pix
    {
        public string horario { get; set; }

        public string endToEndId { get; set; }
            
    }

    public class Tentativas
    {
        public string dataLiquidacao { get; set; }

        public string tipo { get; set; }

        public string status { get; set; }

        public string endToEndId { get; set; }

        public List<AtualizacaoCobrancaRecorrente> atualizacao { get; set; }

        public Rejeicao rejeicao { get; set; }
    }

    public class Rejeicao
    {
        public string codigo { get; set; }

        public string descricao { get; set; }

    }
    public class ValorCobrancaRecorrente
    {
        /// <summary>
        /// Typed decimal, unlike Valor.original in the Pix automático return, which is a string, so
        /// this value must be numeric in the JSON.
        /// </summary>
        public decimal original { get; set; }
    }

    public class AtualizacaoCobrancaRecorrente
    {
        public string data { get; set; }

        public string status { get; set; }
    }

    public class CalendarioCobrancaRecorrente
    {
        public string criacao { get; set; }

        public string dataDeVencimento { get; set; }
    }


    public class DevedorCobrancaRecorrente
    {
        public string cep { get; set; }

        public string cidade { get; set; }

        public string email { get; set; }

        public string logradouro { get; set; }

        public string uf { get; set; }
    }

    public class RecebedorCobrancaRecorrente
    {
        public string agencia { get; set; }

        public string conta { get; set; }

        public string tipoConta { get; set; }
    }

}
