/*
 * Turns the slips and transfers of a payment order into stored payment rows, one per item, and
 * reads or removes those rows by order, transfer number or code. Each item kind has its own
 * mapper, which fills the shared row type with a payment-kind tag and its own identifiers. Every
 * mapped row then passes through CortarTextos, which strips the postal code to digits and cuts
 * each text listed in TamanhosDasColunas to its size before the insert. The size table joins the
 * sizes listed here with the migration's text columns; a column name present in both makes
 * ToDictionary throw when the type is first used.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento;

/// <summary>
/// The slips and transfers held by the payment orders (IV_IB_PagamentosDaOrdemDePagamento), in the
/// company database.
/// </summary>
public class TodosOsPagamentosDaOrdemDePagamento : Repositorio<PagamentoDaOrdemDePagamento>, ITodasOsPagamentosDaOrdemDePagamento
{
    /// <summary>
    /// The sizes of the text columns: those of the earlier migrations and those of 20261213180001.
    /// </summary>
    private static readonly Dictionary<string, int> TamanhosDasColunas =
        new Dictionary<string, int>
        {
            ["FavorecidoAgencia"] = 10,
            ["FavorecidoConta"] = 10,
            ["NomeDoTerceiro"] = 100,
            ["CnpjContribuinte"] = 20,
            ["SerieStr"] = 50,
            ["IdentificadorTedJudicial"] = 50,
            ["IBAN"] = 50
        }.Concat(_20261213180001_Criacao_Campos_Dos_Pagamentos_Na_Tabela_PagamentosDaOrdemDePagamento.ColunasDeTexto)
        .ToDictionary(c => c.Key, c => c.Value);

    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsPagamentosDaOrdemDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    /// <summary>
    /// No fluent mapping is added for the row type here.
    /// </summary>
    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<PagamentoDaOrdemDePagamento> ObterPor(int codigoDaOrdemDePagamento) =>
        ObterPor(_empresaLogada.CompanyDb, p => p.CodigoDaOrdemDePagamento == codigoDaOrdemDePagamento);

    /// <summary>
    /// An empty list makes the predicate false for every row.
    /// </summary>
    public List<PagamentoDaOrdemDePagamento> ObterPor(List<int> codigosDaOrdensDePagamentos) =>
        ObterPor(_empresaLogada.CompanyDb, p => codigosDaOrdensDePagamentos.Contains(p.CodigoDaOrdemDePagamento));

    /// <summary>
    /// Compared exactly with NrTransferencia, which only the two transfer mappers fill.
    /// </summary>
    public List<PagamentoDaOrdemDePagamento> ObterPorNumerosDeTransferencia(List<string> numerosDasTransferencias) =>
        ObterPor(_empresaLogada.CompanyDb, p => numerosDasTransferencias.Contains(p.NrTransferencia));

    /// <summary>
    /// Removes by the row's own Codigo, not by the payment's code.
    /// </summary>
    public void Remover(List<int> pagamentosIds) =>
        Remover(_empresaLogada.CompanyDb, p => pagamentosIds.Contains(p.Codigo));

    /// <summary>
    /// Rows come out slips first, then transfers between accounts, then transfers to customers,
    /// each list in its own order and all tagged with the order's code. None of the three lists may
    /// be null, since Select throws on a null source.
    /// </summary>
    public void Incluir(int codigoDaOrdem, List<Boleto> listaDePrevisoes, List<TransferenciaEntreConta> transferenciaEntreContas,
        List<TransferenciaParaCliente> transferenciaParaClientes)
    {
        var pagamentos = listaDePrevisoes.Select(b => DoBoleto(codigoDaOrdem, b))
            .Concat(transferenciaEntreContas.Select(t => DaTransferenciaEntreContas(codigoDaOrdem, t)))
            .Concat(transferenciaParaClientes.Select(t => DaTransferenciaParaCliente(codigoDaOrdem, t)))
            .ToArray();

        // When all three lists are empty the base insert is never reached.
        if (pagamentos.Length == 0) return;

        // One base call inserts every row of this order.
        Incluir(_empresaLogada.CompanyDb, pagamentos);
    }

    /// <summary>
    /// Example of the bank rule below: a slip whose TipoBoleto equals the collecting-slip number,
    /// as int.ToString writes it, gets bank 0 whatever its CodigoBanco holds. Any other slip gets
    /// CodigoDoBanco's parse, so "033" gives 33 and a null or non-numeric code gives 0. Because the
    /// test compares text, a TipoBoleto with leading zeros or spaces does not count as collecting.
    /// </summary>
    private static PagamentoDaOrdemDePagamento DoBoleto(int codigoDaOrdem, Boleto boleto)
    {
        // The slip's BoeKey fills both CodigoDoPagamento and ChaveBoleto, while TecId,
        // NrTransferencia and FavorecidoNome are left as the new row has them.
        var pagamento = new PagamentoDaOrdemDePagamento
        {
            CodigoDaOrdemDePagamento = codigoDaOrdem,
            CodigoDoPagamento = boleto.BoeKey,
            ChaveBoleto = boleto.BoeKey,
            TipoPagamentoDaPrevisaoEnum = StatusDaPrevisaoDeDocumentoEnum.Boleto,
            TipoMeioPagamento = boleto.TipoMeioPagamento,
            TipoDeTransferenciaEnum = boleto.TipoTransfEnum,
            FormaDePagamentoBanco = boleto.FormaDePagamentoBanco,
            SegmentoDoBoleto = boleto.SegmentoDoBoleto,
            CodigoDoParceiro = boleto.CardCode,
            NomeDoParceiro = boleto.CardName,
            NomeDoTerceiro = boleto.NomeDoTerceiro,
            InscricaoTerceiro = boleto.InscricaoTerceiro,
            TipoInscricaoTerceiro = boleto.TipoInscricaoTerceiro,
            CnpjContribuinte = boleto.CnpjContribuinte,
            DataDePagamento = boleto.DueDate,
            DataDeVencimento = boleto.DataVencimento,
            TotalDoPagamento = boleto.BoeSum,
            CodigoDeBarras = boleto.CodigoBarras,
            LinhaDigitavel = boleto.LinhaDigitavel,
            Finalidade = boleto.Finalidade,
            Observacoes = boleto.Observacao,
            PermitirRiscoSacado = boleto.PermitirRiscoSacado,
            NumeroDaNota = boleto.NumeroDaNota,
            SerieStr = boleto.SerieStr,
            IdentificadorTedJudicial = boleto.IdentificadorTedJudicial,
            IBAN = boleto.IBAN,
            CodigoSwiftContaParceiro = boleto.CodigoSwiftContaParceiro,
            TaxaAntecipacao = boleto.TaxaAntecipacao,
            // A collecting slip (utilities, taxes) is paid to no bank account of a payee.
            FavorecidoBanco = boleto.TipoBoleto == ((int)TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao).ToString()
                ? 0
                : CodigoDoBanco(boleto.CodigoBanco),
            FavorecidoAgencia = boleto.FavorecidoAgencia,
            FavorecidoConta = boleto.FavorecidoConta,
            FavorecidoInscricao = boleto.FavorecidoInscricao,
            FavorecidoTipoInscricao = boleto.FavorecidoTipoInscricao,
            FavorecidoEnderecoTipoLogradouro = boleto.FavorecidoEnderecoTipoLogradouro,
            FavorecidoEnderecoLogradouro = boleto.FavorecidoEnderecoLogradouro,
            FavorecidoEnderecoComplemento = boleto.FavorecidoEnderecoComplemento,
            FavorecidoEnderecoNumero = boleto.FavorecidoEnderecoNumero,
            FavorecidoEnderecoBairro = boleto.FavorecidoEnderecoBairro,
            FavorecidoEnderecoCep = boleto.FavorecidoEnderecoCep,
            FavorecidoEnderecoMunicipio = boleto.FavorecidoEnderecoMunicipio,
            FavorecidoEnderecoUf = boleto.FavorecidoEnderecoUf
        };
        return CortarTextos(pagamento);
    }

    /// <summary>
    /// Transfers between accounts keep the transfer Id in both CodigoDoPagamento and TecId, carry
    /// ContratoDestino, and use the transfer date as both payment and due date.
    /// </summary>
    private static PagamentoDaOrdemDePagamento DaTransferenciaEntreContas(int codigoDaOrdem, TransferenciaEntreConta transferencia)
    {
        var pagamento = new PagamentoDaOrdemDePagamento
        {
            CodigoDaOrdemDePagamento = codigoDaOrdem,
            CodigoDoPagamento = transferencia.Id,
            TecId = transferencia.Id,
            NrTransferencia = transferencia.NrTransferencia,
            TipoPagamentoDaPrevisaoEnum = StatusDaPrevisaoDeDocumentoEnum.TransReceb,
            TipoMeioPagamento = transferencia.MeioDePagamento,
            TipoDeTransferenciaEnum = transferencia.TiposDeTransferenciaEnum,
            FormaDePagamentoBanco = transferencia.FormaDePagamentoBanco,
            ContratoDestino = transferencia.ContratoDestino,
            DataDePagamento = transferencia.DataTransferencia,
            DataDeVencimento = transferencia.DataTransferencia,
            TotalDoPagamento = transferencia.ValorDaTransferencia,
            Finalidade = transferencia.Finalidade,
            Observacoes = transferencia.Observacao,
            FavorecidoBanco = CodigoDoBanco(transferencia.FavorecidoBanco),
            FavorecidoAgencia = transferencia.FavorecidoAgencia,
            FavorecidoConta = transferencia.FavorecidoConta,
            FavorecidoNome = transferencia.FavorecidoNome,
            FavorecidoInscricao = transferencia.FavorecidoInscricao,
            FavorecidoTipoInscricao = transferencia.FavorecidoTipoInscricao,
            FavorecidoEnderecoTipoLogradouro = transferencia.FavorecidoEnderecoTipoLogradouro,
            FavorecidoEnderecoLogradouro = transferencia.FavorecidoEnderecoLogradouro,
            FavorecidoEnderecoComplemento = transferencia.FavorecidoEnderecoComplemento,
            FavorecidoEnderecoNumero = transferencia.FavorecidoEnderecoNumero,
            FavorecidoEnderecoBairro = transferencia.FavorecidoEnderecoBairro,
            FavorecidoEnderecoCep = transferencia.FavorecidoEnderecoCep,
            FavorecidoEnderecoMunicipio = transferencia.FavorecidoEnderecoMunicipio,
            FavorecidoEnderecoUf = transferencia.FavorecidoEnderecoUf
        };
        return CortarTextos(pagamento);
    }

    /// <summary>
    /// Transfers to customers map like those between accounts, but carry the customer as partner,
    /// take no ContratoDestino and set no TipoMeioPagamento.
    /// </summary>
    private static PagamentoDaOrdemDePagamento DaTransferenciaParaCliente(int codigoDaOrdem, TransferenciaParaCliente transferencia)
    {
        var pagamento = new PagamentoDaOrdemDePagamento
        {
            CodigoDaOrdemDePagamento = codigoDaOrdem,
            CodigoDoPagamento = transferencia.Id,
            TecId = transferencia.Id,
            NrTransferencia = transferencia.NrTransferencia,
            TipoPagamentoDaPrevisaoEnum = StatusDaPrevisaoDeDocumentoEnum.TransCliente,
            TipoDeTransferenciaEnum = transferencia.TiposDeTransferenciaEnum,
            FormaDePagamentoBanco = transferencia.FormaDePagamentoBanco,
            CodigoDoParceiro = transferencia.CodigoCliente,
            NomeDoParceiro = transferencia.NomeCliente,
            DataDePagamento = transferencia.DataTransferencia,
            DataDeVencimento = transferencia.DataTransferencia,
            TotalDoPagamento = transferencia.ValorDaTransferencia,
            Finalidade = transferencia.Finalidade,
            Observacoes = transferencia.Observacao,
            FavorecidoBanco = CodigoDoBanco(transferencia.FavorecidoBanco),
            FavorecidoAgencia = transferencia.FavorecidoAgencia,
            FavorecidoConta = transferencia.FavorecidoConta,
            FavorecidoNome = transferencia.FavorecidoNome,
            FavorecidoInscricao = transferencia.FavorecidoInscricao,
            FavorecidoTipoInscricao = transferencia.FavorecidoTipoInscricao,
            FavorecidoEnderecoTipoLogradouro = transferencia.FavorecidoEnderecoTipoLogradouro,
            FavorecidoEnderecoLogradouro = transferencia.FavorecidoEnderecoLogradouro,
            FavorecidoEnderecoComplemento = transferencia.FavorecidoEnderecoComplemento,
            FavorecidoEnderecoNumero = transferencia.FavorecidoEnderecoNumero,
            FavorecidoEnderecoBairro = transferencia.FavorecidoEnderecoBairro,
            FavorecidoEnderecoCep = transferencia.FavorecidoEnderecoCep,
            FavorecidoEnderecoMunicipio = transferencia.FavorecidoEnderecoMunicipio,
            FavorecidoEnderecoUf = transferencia.FavorecidoEnderecoUf
        };
        return CortarTextos(pagamento);
    }

    /// <summary>
    /// The bank's number, or 0 when the code is empty or not a number.
    /// </summary>
    private static int CodigoDoBanco(string codigo) => int.TryParse(codigo, out var banco) ? banco : 0;

    /// <summary>
    /// Text longer than its column is cut to the column's size; the postal code keeps its digits
    /// only.
    /// </summary>
    private static PagamentoDaOrdemDePagamento CortarTextos(PagamentoDaOrdemDePagamento pagamento)
    {
        // The postal code is reduced to digits first, so any length limit applies to the digits:
        // "12345-678" becomes "12345678". A null code stays null.
        if (pagamento.FavorecidoEnderecoCep != null)
            pagamento.FavorecidoEnderecoCep = new string(pagamento.FavorecidoEnderecoCep.Where(char.IsDigit).ToArray());

        // Walks the public properties by reflection, so any string property whose name is a key of
        // TamanhosDasColunas is cut with no change to this method. Names must match exactly, as
        // the dictionary uses the default case-sensitive comparer.
        foreach (var propriedade in typeof(PagamentoDaOrdemDePagamento).GetProperties())
        {
            // Non-string properties, read-only properties and names with no size are skipped.
            if (propriedade.PropertyType != typeof(string) || !propriedade.CanWrite
                || !TamanhosDasColunas.TryGetValue(propriedade.Name, out var tamanho)) continue;

            // Null texts are left alone; a longer text keeps its first characters, so a
            // 120-character NomeDoTerceiro (size 100) keeps its first 100.
            if (propriedade.GetValue(pagamento) is string texto && texto.Length > tamanho)
                propriedade.SetValue(pagamento, texto.Substring(0, tamanho));
        }
        // The same instance, changed in place, is returned so each mapper can end with this call.
        return pagamento;
    }
}
