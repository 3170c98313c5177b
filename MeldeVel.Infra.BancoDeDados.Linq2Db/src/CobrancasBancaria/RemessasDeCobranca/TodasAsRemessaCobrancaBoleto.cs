/*
 * Manages the links between remittances and slips in the add-on database. The two reads join the
 * link table to BoletoDeCobranca and RemessaCobranca, run the query, then copy the joined values
 * onto each link in memory, because that copying cannot be part of the query. Inserts and updates
 * take lists, and removal always goes by link Id or by remittance id.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;

/// <summary>
/// The slips sent in each billing remittance (IV_IB_RemittanceBillOfExchange).
/// </summary>
public class TodasAsRemessaCobrancaBoleto : Repositorio<RemessaCobrancaBoleto>, ITodasAsRemessaCobrancaBoleto
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodasAsRemessaCobrancaBoleto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    /// <summary>
    /// The remittance's slip links with the slip's data and the remittance's status filled (the
    /// due date is the link's own).
    /// </summary>
    public List<RemessaCobrancaBoleto> ObterPor(int remessaId)
    {
        // ToList inside the Executar delegate runs the query before Executar returns, so the
        // copying that follows works on loaded objects.
        return Executar(Banco, db =>
        {
            var boletos = ObterTabela<BoletoDeCobranca>(db);
            var remessas = ObterTabela<RemessaCobranca>(db);
            // Both joins are left joins (DefaultIfEmpty), so a link is kept even when its slip or
            // remittance row is missing.
            var consulta = from vinculo in ObterTabela(db).Where(b => b.RemessaId == remessaId)
                           from boleto in boletos.Where(b => b.Codigo == vinculo.BoletoId).DefaultIfEmpty()
                           from remessa in remessas.Where(r => r.Codigo == vinculo.RemessaId).DefaultIfEmpty()
                           select new { vinculo, boleto, RemessaStatus = (int?)remessa.Status };
            return consulta.ToList().Select(r =>
            {
                var vinculo = r.vinculo;
                // A link with no remittance row gets RemessaStatus 0 through the nullable cast and
                // ??.
                vinculo.RemessaStatus = r.RemessaStatus ?? 0;
                vinculo.DataVencimento = vinculo.BoletoVencimento;
                // When there is no slip row, the link comes back with only RemessaStatus and
                // DataVencimento set from here.
                if (r.boleto is null)
                    return vinculo;
                vinculo.BoletoStatus = r.boleto.Status;
                vinculo.Situacao = r.boleto.Situacao;
                vinculo.DataCriacao = r.boleto.DataGeracaoBoleto;
                vinculo.ValorParcela = r.boleto.ValorDaParcela;
                vinculo.NossoNumero = r.boleto.NossoNumero;
                vinculo.NumeroDeControle = r.boleto.NumeroDeControle;
                vinculo.DataDocumento = r.boleto.DataDocumento;
                vinculo.EmpresaId = r.boleto.EmpresaId;
                vinculo.TipoDeDocumento = r.boleto.TipoDeDocumento;
                vinculo.DocumentoId = r.boleto.DocumentoId;
                vinculo.SerialNota = r.boleto.SerialDaNf;
                vinculo.ParcelaId = r.boleto.ParcelaId;
                vinculo.ParceiroCodigo = r.boleto.ParceiroCodigo;
                vinculo.ParceiroNome = r.boleto.ParceiroNome;
                vinculo.LinhaDigitavel = r.boleto.LinhaDigitavel;
                vinculo.DataEnvio = r.boleto.DataDeEnvio;
                vinculo.ModalidadeId = r.boleto.ModalidadeId;
                vinculo.Uf = r.boleto.Uf;
                vinculo.ParcelasAgrupadas = r.boleto.ParcelasAgrupadas;
                return vinculo;
            }).ToList();
        });
    }

    /// <summary>
    /// The links of the slips given to remittances in the status given, with that status filled.
    /// </summary>
    public List<RemessaCobrancaBoleto> ObterPorRemessaAberta(List<int> boletosIds, int statusDaRemessa)
    {
        return Executar(Banco, db =>
        {
            // This is an inner join. Links whose remittance is missing or in another status are
            // dropped, and each returned link gets RemessaStatus equal to statusDaRemessa.
            var consulta = from boleto in ObterTabela(db)
                           join remessa in ObterTabela<RemessaCobranca>(db) on boleto.RemessaId equals remessa.Codigo
                           where boletosIds.Contains(boleto.BoletoId) && remessa.Status == statusDaRemessa
                           select new { boleto, remessa.Status };
            return consulta.ToList().Select(r =>
            {
                r.boleto.RemessaStatus = r.Status;
                return r.boleto;
            }).ToList();
        });
    }

    /// <summary>
    /// Passes all the links to the base Incluir as an array.
    /// </summary>
    public void Incluir(List<RemessaCobrancaBoleto> remessaBoletos) => Incluir(Banco, remessaBoletos.ToArray());

    public void Atualizar(List<RemessaCobrancaBoleto> remessaBoletos) => Atualizar(Banco, remessaBoletos.ToArray());

    /// <summary>
    /// Removes by the links' Id values through Remover(List&lt;int&gt;), not by entity.
    /// </summary>
    public void Remover(List<RemessaCobrancaBoleto> remessaBoletos) => Remover(remessaBoletos.Select(b => b.Id).ToList());

    /// <summary>
    /// Deletes every link of the remittance.
    /// </summary>
    public void Remover(int remessaId) => Remover(Banco, b => b.RemessaId == remessaId);

    /// <summary>
    /// Deletes the links whose Id is in the list. Ids that have no row match nothing.
    /// </summary>
    public void Remover(List<int> remessaBoletosIds) => Remover(Banco, b => remessaBoletosIds.Contains(b.Id));
}
