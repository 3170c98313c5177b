namespace MeldeVel.Dominio.AnalisesFinanceiras.Categorias
{
    /// <summary>
    /// Names of the SAP user objects behind the financial categories: the user table (without its
    /// "@") and the partner field (OCRD.U_IB_Categ_Fin) that links a partner to a category.
    /// </summary>
    public static class TabelaDeCategoriaFinanceira
    {
        public const string NomeDaTabela = "IB_CATEG_FIN";
        public const string DescricaoDaTabela = "Categoria Financeira";
        public const string TabelaDoParceiro = "OCRD";
        public const string CampoDoParceiro = "IB_Categ_Fin";
        public const string DescricaoDoCampoDoParceiro = "Categoria financeira";
        public const short TamanhoDoCampoDoParceiro = 50;
    }
}
