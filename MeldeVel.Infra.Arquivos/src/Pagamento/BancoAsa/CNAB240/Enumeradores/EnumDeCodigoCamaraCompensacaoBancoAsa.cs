namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Enumeradores
{
    /// <summary>
    /// Clearing house code of segment A: 000 for a credit in account, 700 for DOC, 018 for TED and
    /// 009 for Pix.
    /// </summary>
    public enum EnumDeCodigoCamaraCompensacaoBancoAsa
    {
        Cc = 0,
        Pix = 9,
        TedCip = 18,
        Doc = 700
    }
}
