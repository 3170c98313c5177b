/*
 * Describes one bank statement layout to the code that imports statements. It gives fixed
 * identifiers for the layout, the single bank code and country it applies to, and a numeric layout
 * kind. It also offers two lookup tables keyed by the same textual transaction type codes.
 * ObterCategorias turns a code into a Portuguese label, and ObterSituacaoDasCategorias turns the
 * same code into a debit, credit or not-informed marker, so a caller can take a line's type code
 * and query both tables with it. No state is kept between calls: each list property and both
 * methods build new objects on every access, so no call order is needed.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V20
{
  #region Usings
  using MeldeVel.Infra.Arquivos.Layouts;
  using MeldeVel.Infra.Tipos.Extensoes;
  using System.Collections.Generic;
  #endregion
  /// <summary>
  /// Holds no fields at all, so every instance answers identically and nothing a caller does to a
  /// returned list or dictionary can change what the next caller receives.
  /// </summary>
  public class ExtratoChaseBankLayout : ILayoutDeExtrato
  {
    /// <summary>
    /// The text before the first underscore is the same as the only entry in CodigosDeBanco
    /// ("10002"). If either value is changed, keep the other aligned so the layout code and the
    /// bank list still point at the same bank.
    /// </summary>
    public string CodigoDoLayout => "10002_EXT_CHASE_V2";

    /// <summary>
    /// Human-readable name for the layout; it carries no data that the lookups below depend on.
    /// </summary>
    public string DescricaoDoLayout => "Extrato Chase Bank V2.0";

    /// <summary>
    /// Expression-bodied, so a new one-element list is built on each read. Adding or removing items
    /// on the returned list is lost on the next read, and two reads never return the same list
    /// object.
    /// </summary>
    public List<string> CodigosDeBanco => new List<string> { "10002" };

    /// <summary>
    /// Built anew on each read, like CodigosDeBanco, and holds only "BR". A caller that adds a
    /// country to the returned list does not make the layout apply to that country.
    /// </summary>
    public List<string> Paises => new List<string> { "BR" };

    /// <summary>
    /// Recomputed on every read by converting the LayoutExtrato member of EnumTipoLayoutGenerico
    /// with the To&lt;int&gt; extension. The property therefore exposes the enum's underlying
    /// number rather than the enum itself, and comparisons must use an int converted the same way.
    /// </summary>
    public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>();

    #region Métodos Públicos

    #region Métodos que Retornam Listas

    /// <summary>
    /// Returns a new dictionary from transaction type code text to Portuguese label on every call.
    /// The codes fall into three bands: codes below 100 are balances, codes from 100 to 399 are
    /// credits, and codes from 400 to 699 are debits. Within the credit and debit bands the summary
    /// totals are listed first and the detail codes follow, so the keys are not in numeric order.
    /// Keys are exact strings compared by the default comparer, so "175" finds "Pacote de Depósitos
    /// de Cheques" but "0175" or " 175" find nothing. An unknown code read through the indexer
    /// throws KeyNotFoundException, so TryGetValue is the way to handle codes the table lacks.
    /// Labels are not unique: "Ajuste de Float" sits under 73, 397 and 408, so a label cannot be
    /// mapped back to a single code.
    /// </summary>
    public Dictionary<string, string> ObterCategorias()
    {
      // The collection initializer calls Add once per entry. A repeated key would throw
      // ArgumentException on every call to this method, so any new code must first be checked
      // against the whole list, including both credit sub-blocks and both debit sub-blocks. The
      // key set must also stay identical to the one in ObterSituacaoDasCategorias, or a code will
      // get a label but no debit or credit marker, or the reverse.
      Dictionary<string, string> categoria = new()
        {
            { "10", "Saldo Inicial" },
            { "15", "Saldo de Fechamento" },
            { "30", "Saldo Atual" },
            { "40", "Saldo Disponível Inicial" },
            { "43", "Saldo Médio Disponível – Mês Anterior" },
            { "45", "Saldo Disponível de Fechamento" },
            { "50", "Saldo Médio de Fechamento – MTD" },
            { "55", "Saldo Médio de Fechamento – YTD" },
            { "57", "Posição Total de Investimentos" },
            { "60", "Saldo Disponível Atual" },
            { "63", "Float Total" },
            { "72", "Float de 1 Dia" },
            { "73", "Ajuste de Float" },
            { "74", "Float de 2 ou Mais Dias" },
            { "75", "Float de 3 ou Mais Dias" },
            { "76", "Ajuste de Saldos" },
            { "100", "Total de Créditos" },
            { "110", "Total de Depósitos Lockbox" },
            { "131", "Total de Créditos DTC" },
            { "140", "Total de Créditos ACH" },
            { "167", "Créditos de Liquidação ACH" },
            { "170", "Total de Outros Depósitos de Cheques" },
            { "180", "Total de Provenientes de Empréstimos" },
            { "190", "Total de Transferências Recebidas" },
            { "210", "Total de Créditos Internacionais" },
            { "215", "Total de Cartas de Crédito" },
            { "230", "Total de Créditos de Títulos" },
            { "250", "Total de Cheques Compensados e Devolvidos" },
            { "251", "Total de Estornos de Débito" },
            { "260", "Total de Créditos Rejeitados" },
            { "270", "Total de Créditos ZBA" },
            { "307", "Total de Créditos FRB" },
            { "352", "Total de Créditos de Centro de Caixa" },
            { "356", "Total de Ajustes de Crédito" },
            { "370", "Total de Créditos Retroativos" },
            { "390", "Total de Créditos Diversos" },
            { "115", "Depósito Lockbox" },
            { "118", "Crédito de Ajuste Lockbox" },
            { "135", "Crédito de Concentração DTC" },
            { "165", "Crédito ACH Pré-Autorizado" },
            { "166", "Liquidação ACH" },
            { "171", "Depósito de Empréstimo Individual" },
            { "172", "Correção de Depósito" },
            { "174", "Outro Depósito" },
            { "175", "Pacote de Depósitos de Cheques" },
            { "184", "Depósito por Saque (Draft)" },
            { "187", "Crédito de Cash Letter" },
            { "195", "Transferência de Dinheiro Recebida" },
            { "196", "Ajuste de Transferência de Dinheiro" },
            { "201", "Créditos Automáticos Individuais" },
            { "213", "Carta de Crédito" },
            { "214", "Crédito de Câmbio Internacional" },
            { "218", "Crédito de Cobrança Internacional" },
            { "222", "Cheques Estrangeiros Depositados" },
            { "227", "Ordem Permanente (Standing Order)" },
            { "229", "Crédito Internacional Diverso" },
            { "249", "Crédito de Títulos Diversos" },
            { "252", "Estorno de Débito" },
            { "254", "Crédito por Erro de Lançamento" },
            { "255", "Cheque Compensado e Devolvido" },
            { "266", "Item Devolvido" },
            { "268", "Ajuste de Item Devolvido" },
            { "275", "Crédito ZBA" },
            { "277", "Transferência de Crédito CMA" },
            { "295", "Crédito de ATM" },
            { "308", "Crédito de Trust" },
            { "353", "Crédito de Centro de Caixa" },
            { "354", "Crédito de Juros" },
            { "357", "Ajuste de Crédito" },
            { "359", "Ajuste de Juros" },
            { "366", "Depósito de Moedas e Cédulas" },
            { "372", "Ajuste de Valor Retroativo" },
            { "394", "Créditos Acumulados" },
            { "395", "Estorno de Cheque" },
            { "397", "Ajuste de Float" },
            { "398", "Reembolso de Taxa Diversa" },
            { "399", "Crédito Diverso" },
            { "400", "Total de Débitos" },
            { "416", "Total de Débitos Lockbox" },
            { "446", "Total de Débitos de Financiamento ACH" },
            { "450", "Total de Débitos ACH" },
            { "467", "Débitos de Liquidação ACH" },
            { "470", "Total de Cheques Pagos" },
            { "480", "Total de Pagamentos de Empréstimos" },
            { "490", "Total de Transferências Emitidas" },
            { "510", "Total de Débitos Internacionais" },
            { "515", "Total de Cartas de Crédito" },
            { "530", "Total de Débitos de Títulos" },
            { "550", "Total de Itens Depositados Devolvidos" },
            { "551", "Total de Estornos de Crédito" },
            { "570", "Total de Débitos ZBA" },
            { "580", "Total de Apresentações" },
            { "583", "Total de Cheques de Desembolso Pagos – Valor Inicial (Interino)" },
            { "584", "Total de Cheques de Desembolso Pagos – Valor Final" },
            { "585", "Requisito de Financiamento de Desembolso" },
            { "587", "Débitos Tardios (Após Notificação)" },
            { "628", "Total de Débitos de Centro de Caixa" },
            { "630", "Total de Ajustes de Débito" },
            { "632", "Total de Débitos de Trust" },
            { "655", "Total de Débitos de Juros de Investimento" },
            { "670", "Total de Débitos Retroativos" },
            { "690", "Total de Débitos Diversos" },
            { "408", "Ajuste de Float" },
            { "415", "Débito de Caixa de Segurança" },
            { "455", "Débito ACH Não Autorizado" },
            { "466", "Liquidação ACH" },
            { "468", "Liquidação de Item Devolvido ou Ajuste ACH" },
            { "474", "Débito de Cheque Certificado" },
            { "475", "Cheque Pago" },
            { "481", "Pagamento de Empréstimo Individual" },
            { "487", "Débito de Carta de Crédito" },
            { "495", "Transferência de Dinheiro de Saída" },
            { "496", "Ajuste de Transferência de Dinheiro" },
            { "501", "Débito de Transferência Automática Individual" },
            { "512", "Débito de Carta de Crédito" },
            { "513", "Carta de Crédito" },
            { "514", "Débito de Câmbio Estrangeiro" },
            { "518", "Débito de Cobrança Estrangeira" },
            { "527", "Ordem Permanente" },
            { "529", "Débito Internacional Diversos" },
            { "549", "Débito de Garantia Diversos" },
            { "552", "Estorno de Crédito" },
            { "554", "Débito de Correção de Lançamento" },
            { "555", "Item Depositado Devolvido" },
            { "564", "Taxa de Cheque Especial" },
            { "567", "Taxa de Item Devolvido" },
            { "575", "Débito ZBA" },
            { "577", "Transferência de Débito ZBA" },
            { "595", "Débito de Caixa Eletrônico" },
            { "629", "Débito de Centro de Caixa" },
            { "631", "Ajuste de Débito" },
            { "633", "Débito de Trust" },
            { "654", "Débito de Juros" },
            { "659", "Débito de Ajuste de Juros" },
            { "666", "Moeda e Moedas Enviadas" },
            { "672", "Ajuste de Valor Retroativo" },
            { "694", "Estorno de Depósito" },
            { "695", "Débito de Correção de Depósito" },
            { "696", "Cobrança Regular" },
            { "697", "Débitos Cumulativos" },
            { "698", "Taxas Diversas" },
            { "699", "Débito Diversos" }
        };

      // The instance returned is new on each call. A caller may add, remove or rename entries
      // without affecting any later call.
      return categoria;
    }

    /// <summary>
    /// Returns a new dictionary that maps the same codes to an int taken from
    /// ExtratoTipoDebitoCreditoEnum through To&lt;int&gt;. The marker follows the code band
    /// exactly: every code below 100 gets NaoInformado, every code from 100 to 399 gets Credito,
    /// and every code from 400 to 699 gets Debito. For example, "45" gives NaoInformado, "166"
    /// gives Credito and "466" gives Debito. Balance codes are therefore not counted as money
    /// moving in or out. Because the values are plain ints, compare them with the enum members
    /// converted the same way and not with the enum values themselves.
    /// </summary>
    public Dictionary<string, int> ObterSituacaoDasCategorias()
    {
      // Keys appear in the same order as in ObterCategorias: 16 balance codes, 61 credit codes and
      // 65 debit codes, 142 in all. Any code added to or removed from one dictionary must be added
      // to or removed from the other with a marker that fits its band. The Add calls from the
      // initializer throw ArgumentException on a duplicate key here as well.
      Dictionary<string, int> dicDebitoCredito = new()
        {
            { "10",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "15",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "30",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "40",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "43",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "45",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "50",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "55",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "57",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "60",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "63",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "72",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "73",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "74",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "75",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "76",  ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>() },
            { "100",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "110",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "131",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "140",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "167",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "170",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "180",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "190",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "210",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "215",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "230",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "250",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "251",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "260",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "270",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "307",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "352",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "356",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "370",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "390",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "115",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "118",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "135",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "165",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "166",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "171",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "172",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "174",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "175",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "184",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "187",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "195",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "196",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "201",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "213",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "214",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "218",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "222",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "227",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "229",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "249",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "252",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "254",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "255",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "266",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "268",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "275",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "277",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "295",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "308",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "353",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "354",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "357",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "359",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "366",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "372",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "394",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "395",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "397",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "398",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "399",  ExtratoTipoDebitoCreditoEnum.Credito.To<int>() },
            { "400",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "416",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "446",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "450",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "467",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "470",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "480",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "490",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "510",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "515",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "530",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "550",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "551",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "570",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "580",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "583",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "584",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "585",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "587",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "628",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "630",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "632",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "655",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "670",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "690",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "408",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "415",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "455",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "466",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "468",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "474",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "475",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "481",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "487",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "495",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "496",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "501",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "512",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "513",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "514",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "518",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "527",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "529",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "549",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "552",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "554",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "555",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "564",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "567",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "575",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "577",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "595",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "629",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "631",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "633",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "654",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "659",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "666",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "672",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "694",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "695",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "696",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "697",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "698",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() },
            { "699",  ExtratoTipoDebitoCreditoEnum.Debito.To<int>() }
        };

      // Each call rebuilds all 142 entries and runs To<int> once per entry. A caller that
      // classifies many statement lines can keep one returned dictionary and look codes up in it
      // instead of calling this method for each line.
      return dicDebitoCredito;
    }

    #endregion

    #endregion
  }
}
