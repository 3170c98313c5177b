namespace TortaRia.Infra.Cobranca.Antigo.ServiceEnum
{
    /// <summary>
    /// Status of a background job; the summaries list the processes each status applies to.
    /// </summary>
    public enum StatusGenericServiceEnum
    {
        None = 0,

        /// <summary>
        /// Generate, Send Email, Print
        /// </summary>
        Pending = 1,

        /// <summary>
        /// Send Email, Print
        /// </summary>
        Send = 2,

        Error = 3,

        /// <summary>
        /// PrintDanfe
        /// </summary>
        NotGenerate = 4,
    }
}
