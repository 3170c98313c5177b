namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024
{
    /// <summary>
    /// TIPOS_DE_IMPOSTO_e_PAGAMENTO - Segundo a lista disponibilizada pelo banco.
    /// </summary>                                                                            
    public class TiposDeDocumentosCitiMexico
    {
        /// <summary>
        /// 05 – Sem imposto Nenhum Débito de TOPP
        /// </summary>                                                                        
        public static string SemImposto = "05";
        /// <summary>
        /// 06 – Com imposto Débito separado de TOPP (Débito de imposto exibido no registro de invoice)
        /// </summary>                                                                        
        public static string ComImposto = "06";
        /// <summary>
        /// 11 - Fornecedor
        /// </summary>                                                                        
        public static string Fornecedor = "11";
        /// <summary>
        /// 12 - Cliente
        /// </summary>                                                                        
        public static string Cliente = "12";
        /// <summary>
        /// 13 - Credor
        /// </summary>                                                                        
        public static string Credor = "13";
        /// <summary>
        /// 14 - Devedor
        /// </summary>                                                                        
        public static string Devedor = "14";
        /// <summary>
        /// 15 - Subsidiária
        /// </summary>                                                                        
        public static string Subsidiaria = "15";
        /// <summary>
        /// 16 - Matriz
        /// </summary>                                                                        
        public static string Matriz = "16";
        /// <summary>
        /// 17 - Outros
        /// </summary>                                                                        
        public static string Outros = "17";
    }
}
