using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Safra.Cnab400.Pagamentos.Registros
{
    /// <summary>
    /// Header do retorno de pagamentos a fornecedores do Safra em 400 posições: os campos do header da
    /// remessa, com "02" na coluna 1, serviço "11" nas colunas 10-11 e banco "422" nas colunas 77-79.
    /// </summary>
    [FixedLengthRecord]
    public class SafraPagamentosHeaderRetornoCnab400 : SafraPagamentosHeaderRemessaCnab400
    {
    }
}
