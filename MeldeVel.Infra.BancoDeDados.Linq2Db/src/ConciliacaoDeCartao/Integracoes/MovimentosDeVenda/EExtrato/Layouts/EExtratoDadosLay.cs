using FileHelpers;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Layouts;

/// <summary>
/// One sale of the e-Extrato sales file, in the columns that EExtratoCabecalhoLay names.
/// </summary>
[DelimitedRecord(";")]
public class EExtratoDadosLay
{
    [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")]
    public DateTime Data;
    public string Nsu;
    public string Autorizacao;
    public string NsuTef;
    public string Tid;
    public string Valor;
    public string Plano;
    public int Parcela;
    public string Rede;
    public string Bandeira;
    public string Loja;
    public string Estabelacimento;
    public string Cliente;
    public string Caixa;
    public string Produto;
}
