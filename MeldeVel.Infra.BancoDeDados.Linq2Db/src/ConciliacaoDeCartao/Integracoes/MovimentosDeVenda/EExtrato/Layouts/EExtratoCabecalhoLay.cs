using FileHelpers;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.Layouts;

/// <summary>
/// First line of the e-Extrato sales file: the column names, in the order of EExtratoDadosLay.
/// </summary>
[DelimitedRecord(";")]
public class EExtratoCabecalhoLay
{
    public string Data;
    public string Nsu;
    public string Autorizacao;
    public string NsuTef;
    public string Tid;
    public string Valor;
    public string Plano;
    public string Parcela;
    public string Rede;
    public string Bandeira;
    public string Loja;
    public string Estabelacimento;
    public string Cliente;
    public string Caixa;
    public string Produto;
}
