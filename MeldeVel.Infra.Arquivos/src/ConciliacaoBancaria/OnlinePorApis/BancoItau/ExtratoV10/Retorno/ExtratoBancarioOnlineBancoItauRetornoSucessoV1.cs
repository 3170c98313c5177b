/*
 * Newtonsoft.Json classes that map the Itaú statement API's success response onto Portuguese-named
 * properties, with each JsonProperty holding the API's snake_case key. The root holds a list of
 * data blocks and a pagination block. Each data block carries events and balances. An event nests
 * its dates, description, amount, counterpart and origin, and a balance reuses the same date,
 * description and amount types. The statement processor reads only Dados, Eventos and
 * Paginacao.TotalDePaginas from this tree.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoItau.ExtratoV10.Retorno
{
    public class RetornoSucessoBancoItauExtratoV1
    {
        [JsonProperty("data")]
        public List<DadosDoExtratoItau> Dados { get; set; }

        /// <summary>
        /// When this block is absent, the page loop reads a total of 0 and stops after the page it
        /// just fetched.
        /// </summary>
        [JsonProperty("pagination")]
        public PaginacaoDoExtratoItau Paginacao { get; set; }
    }

    public class DadosDoExtratoItau
    {
        [JsonProperty("events")]
        public List<EventoDoExtratoItau> Eventos { get; set; }

        [JsonProperty("balances")]
        public List<SaldoDoExtratoItau> Saldos { get; set; }
    }

    public class EventoDoExtratoItau
    {
        [JsonProperty("id")]
        public string Identificador { get; set; }

        [JsonProperty("code")]
        public string Codigo { get; set; }

        [JsonProperty("type")]
        public string Tipo { get; set; }

        [JsonProperty("operation")]
        public string Operacao { get; set; }

        /// <summary>
        /// Absent from the JSON, this keeps bool's default of false.
        /// </summary>
        [JsonProperty("reversal")]
        public bool Estorno { get; set; }

        [JsonProperty("number_events")]
        public int QuantidadeDeEventos { get; set; }

        /// <summary>
        /// Dates stay as strings here; the accounting date is converted later with the yyyy-MM-dd
        /// format, so its shape is checked at mapping time, not during deserialization.
        /// </summary>
        [JsonProperty("date")]
        public DataDoEventoItau Data { get; set; }

        [JsonProperty("literal")]
        public DescricaoDoEventoItau Descricao { get; set; }

        /// <summary>
        /// Events whose amount object is null are filtered out before any transaction is built from
        /// them.
        /// </summary>
        [JsonProperty("amount")]
        public ValorDoEventoItau Valor { get; set; }

        [JsonProperty("counterpart")]
        public ContraparteDoEventoItau Contraparte { get; set; }

        [JsonProperty("origin")]
        public OrigemDoEventoItau Origem { get; set; }
    }

    public class DataDoEventoItau
    {
        [JsonProperty("event")]
        public string Evento { get; set; }

        [JsonProperty("accounting")]
        public string Contabil { get; set; }
    }

    public class DescricaoDoEventoItau
    {
        [JsonProperty("code")]
        public string Codigo { get; set; }

        [JsonProperty("shortened")]
        public string Abreviada { get; set; }

        [JsonProperty("complete")]
        public string Completa { get; set; }

        [JsonProperty("tip")]
        public string Dica { get; set; }
    }

    public class ValorDoEventoItau
    {
        /// <summary>
        /// May arrive signed; the transaction stores its absolute value, and the debit or credit
        /// direction comes from the event's Operacao instead.
        /// </summary>
        [JsonProperty("value")]
        public decimal Valor { get; set; }

        [JsonProperty("currency")]
        public string Moeda { get; set; }
    }

    public class ContraparteDoEventoItau
    {
        [JsonProperty("type")]
        public string Tipo { get; set; }

        /// <summary>
        /// An empty value or one equal to the processor's IspbNaoInformado constant yields an empty
        /// origin bank; any other value is looked up to get a bank code.
        /// </summary>
        [JsonProperty("ispb")]
        public string Ispb { get; set; }

        [JsonProperty("agency")]
        public string Agencia { get; set; }

        [JsonProperty("account")]
        public string Conta { get; set; }

        /// <summary>
        /// Appended directly to Conta to form the origin account, so a null digit adds nothing.
        /// </summary>
        [JsonProperty("digit")]
        public string Digito { get; set; }

        [JsonProperty("name")]
        public string Nome { get; set; }

        [JsonProperty("institution")]
        public string Instituicao { get; set; }

        [JsonProperty("document")]
        public string Documento { get; set; }

        [JsonProperty("person")]
        public string TipoDePessoa { get; set; }

        [JsonProperty("transfer_purpose")]
        public string FinalidadeDaTransferencia { get; set; }
    }

    public class OrigemDoEventoItau
    {
        [JsonProperty("identifier")]
        public string Identificador { get; set; }

        [JsonProperty("type")]
        public string Tipo { get; set; }

        [JsonProperty("operation")]
        public string Operacao { get; set; }

        [JsonProperty("channel")]
        public string Canal { get; set; }

        [JsonProperty("complement")]
        public string Complemento { get; set; }
    }

    public class SaldoDoExtratoItau
    {
        [JsonProperty("type")]
        public string Tipo { get; set; }

        /// <summary>
        /// Balances reuse the event date, description and amount classes, so both sections share
        /// one shape for these fields.
        /// </summary>
        [JsonProperty("date")]
        public DataDoEventoItau Data { get; set; }

        [JsonProperty("literal")]
        public DescricaoDoEventoItau Descricao { get; set; }

        [JsonProperty("amount")]
        public ValorDoEventoItau Valor { get; set; }
    }

    public class PaginacaoDoExtratoItau
    {
        [JsonProperty("page")]
        public int Pagina { get; set; }

        /// <summary>
        /// Drives the page loop: after each page, the processor keeps requesting until its page
        /// counter passes this value.
        /// </summary>
        [JsonProperty("total_pages")]
        public int TotalDePaginas { get; set; }

        [JsonProperty("total_elements")]
        public int TotalDeElementos { get; set; }

        [JsonProperty("page_size")]
        public int TamanhoDaPagina { get; set; }
    }
}
